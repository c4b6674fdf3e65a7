// FormScan encodes the licence stamp that -s writes. The encoding is the program's own hidden one
// and is not rebuilt here: there is no encoder, and no plain text stands in its place. Any use of
// the stamp therefore fails with a clear message.
using System;

namespace Autodesk.Intent.XmlUpdater
{
	internal class FormScan
	{
		public FormScan(bool isAdn, DateTime when, string machine)
		{
		}

		public string CodeString
		{
			get { throw new NotSupportedException("The licence stamp (-s) cannot be written: its encoding is not part of this build."); }
		}
	}
}
