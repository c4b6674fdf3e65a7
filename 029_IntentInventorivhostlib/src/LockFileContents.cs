/*
 * Records who holds a lock: the root element IntentLock carries the machine, the user and the
 * creation time. XmlSerializer can write and read it through the public parameterless constructor
 * and the get/set properties.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;

namespace Intent.Inventor.ivhostlib
{
	using Properties = global::ivhostlib.Properties;

	[XmlRootAttribute("IntentLock", Namespace="", IsNullable=false)]
	public class LockFileContents
	{
		private string _MachineName;
		public string MachineName
		{
			get { return _MachineName; }
			set { _MachineName = value; }
		}

		private string _UserName;
		public string UserName
		{
			get { return _UserName; }
			set { _UserName = value; }
		}
		
		private DateTime _Created;
		public DateTime Created
		{
			get { return _Created; }
			set { _Created = value; }
		}
 
		/// <summary>
		/// Defaults come from the current process and the local clock. When deserializing,
		/// XmlSerializer runs this constructor first, and the setters then replace these values.
		/// </summary>
		public LockFileContents()
		{
			_MachineName = Environment.MachineName;
			_UserName = Environment.UserName;
			_Created = DateTime.Now;
		}

		public override string ToString()
		{
			// Produces three lines, each formatted from a resource pattern in the current culture.
			return string.Format(CultureInfo.CurrentCulture, Properties.Resources.CreatedOn0,  _Created) + Environment.NewLine +
				string.Format(CultureInfo.CurrentCulture, Properties.Resources.MachineName0, _MachineName) + Environment.NewLine +
				string.Format(CultureInfo.CurrentCulture, Properties.Resources.UserName0, _UserName);
		}
	}
}
