using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Autodesk.Intent.Common.UI
{
	/// <summary>
	/// Opens the product's help file (Settings.HelpFilePath), at its start or at a topic.
	/// </summary>
	public static class IntentHelp
	{
		public static void ShowDefaultHelp()
		{
			string helpFile = HelpFile;
			if (helpFile != null)
				Help.ShowHelp(null, helpFile);
		}

		public static void ShowHelpTopic(string topic)
		{
			string helpFile = HelpFile;
			if (helpFile != null)
				Help.ShowHelp(null, helpFile, HelpNavigator.KeywordIndex, topic);
		}

		/// <summary>
		/// The help file, or null (after telling the user) when it is not installed.
		/// </summary>
		private static string HelpFile
		{
			get
			{
				string helpFile = Settings.HelpFilePath;
				if (File.Exists(helpFile))
					return helpFile;
				MsgBox.Show(string.Format(CultureInfo.CurrentCulture, "The help file {0} was not found.", helpFile), MessageBoxButtons.OK, MessageBoxIcon.Information);
				return null;
			}
		}
	}
}
