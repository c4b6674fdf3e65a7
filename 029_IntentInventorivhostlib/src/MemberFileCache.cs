/*
 * Stores the cache directory path given at construction and exposes it read-only.
 */
using System.Xml.Serialization;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;

namespace Intent.Inventor.ivhostlib
{
	internal class MemberFileCache
	{
		string _DirectoryName;
		public string DirectoryName
		{
			get { return _DirectoryName; }
		}

		public MemberFileCache(string cacheDirectory)
		{
			_DirectoryName = cacheDirectory;
		}
	}
}
