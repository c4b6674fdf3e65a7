/*
 * Holds an XML node together with the member file it belongs to. Both are fixed at construction,
 * and ToString prefixes the member file to the type name, such as "part1.ipt:
 * Intent.Inventor.ivhostlib.CacheEntry".
 */
using System.Xml;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;

namespace Intent.Inventor.ivhostlib
{
	using global::ivhostlib;

	internal class CacheEntry
	{
		string m_memberFile;
		public string MemberFile
		{
			get { return m_memberFile; }
		}

		XmlNode m_XmlNode;
		public System.Xml.XmlNode XmlNode
		{
			get { return m_XmlNode; }
		}
	
		public CacheEntry(XmlNode node, string memberFile)
		{
			m_XmlNode = node;
			m_memberFile = memberFile;
		}
		
		public override string ToString() 
		{
			return MemberFile + ": " + base.ToString();
		}
	}
}
