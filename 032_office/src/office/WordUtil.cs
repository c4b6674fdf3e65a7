using System;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Office9.Interop.Word;

namespace office
{
	/// <summary>
	/// Static helpers shared by the Word helpers.
	/// </summary>
	static class WordUtil
	{
		/// <summary>
		/// The break type that a name token gives: the type's name without its "wd" prefix, such as
		/// PageBreak or SectionBreakNextPage, in any case. An unknown name throws ArgumentException.
		/// </summary>
		public static WdBreakType GetWordBreakType(uint breakType)
		{
			return (WdBreakType)Enum.Parse(typeof(WdBreakType), "wd" + new TokenID((int)breakType).AsString, true);
		}
	}
}
