using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Office9.Interop.Excel;
using Autodesk.Intent.Office9.Interop.Word;
using Xunit;

namespace Intent.Tests
{
	/// <summary>The office report helpers' own rules, which run without an office program.</summary>
	public class OfficeTests
	{
		/// <summary>Sets each format name in turn and checks the save format it leaves.</summary>
		static void AssertSaveFormats<T>(object parameters, Action<string> setOutputFormat, Dictionary<string, T> formats)
		{
			FieldInfo saveFormat = parameters.GetType().GetField("m_saveFormat", BindingFlags.Instance | BindingFlags.NonPublic);
			foreach (var format in formats)
			{
				setOutputFormat(format.Key);
				Assert.Equal((object)format.Value, saveFormat.GetValue(parameters));
			}
		}

		[Fact]
		public void ExcelOutputFormatNamesGiveTheirFileFormats()
		{
			var parameters = new CExcelParameters();
			AssertSaveFormats(parameters, parameters.SetOutputFormat, new Dictionary<string, XlFileFormat>
			{
				{ "CSV", (XlFileFormat)6 },
				{ "Excel", XlFileFormat.xlWorkbookNormal },
				{ "Excel 2007", (XlFileFormat)51 },
				{ "HTML", (XlFileFormat)44 },
				{ "Template", (XlFileFormat)17 },
				{ "Template 2007", (XlFileFormat)54 },
				{ "Text", XlFileFormat.xlCurrentPlatformText },
				{ "DosText", (XlFileFormat)21 },
				{ "WindowsText", (XlFileFormat)20 },
				{ "DosCSV", (XlFileFormat)24 },
				{ "WindowsCSV", (XlFileFormat)23 },
				{ "Unicode", XlFileFormat.xlUnicodeText },
				{ "csv", XlFileFormat.xlWorkbookNormal },
			});
		}

		[Fact]
		public void WordOutputFormatNamesGiveTheirSaveFormats()
		{
			var parameters = new CWordParameters();
			AssertSaveFormats(parameters, parameters.SetOutputFormat, new Dictionary<string, WdSaveFormat>
			{
				{ "RTF", WdSaveFormat.wdFormatRTF },
				{ "Word", WdSaveFormat.wdFormatDocument },
				{ "Word 2007", WdSaveFormat.wdFormatXMLDocument },
				{ "DosText", WdSaveFormat.wdFormatDOSText },
				{ "DosTextLineBreaks", WdSaveFormat.wdFormatDOSTextLineBreaks },
				{ "EncodedText", WdSaveFormat.wdFormatEncodedText },
				{ "HTML", WdSaveFormat.wdFormatHTML },
				{ "Template", WdSaveFormat.wdFormatTemplate },
				{ "Template 2007", WdSaveFormat.wdFormatXMLTemplate },
				{ "Text", WdSaveFormat.wdFormatText },
				{ "TextLineBreaks", WdSaveFormat.wdFormatTextLineBreaks },
				{ "Unicode", WdSaveFormat.wdFormatUnicodeText },
				{ "PDF", WdSaveFormat.wdFormatDocument },
			});
		}

		[Fact]
		public void ChartTypeChoicesMapEachNameTokenToItsName()
		{
			// The names go into the process's token table, where the first spelling of a name stays;
			// a domain of their own keeps them from the spelling of the engine tests' rule names.
			AppDomain domain = AppDomain.CreateDomain("ChartTypeChoices", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				domain.DoCallBack(ChartTypeChoices);
				var choices = (string[])domain.GetData("choices");
				Assert.Equal(73, choices.Length);
				Assert.Equal(73, choices.Distinct().Count());
				Assert.Contains("ColumnClustered = ColumnClustered", choices);
				Assert.All(choices, choice => Assert.Equal(choice.Split('=')[0].Trim(), choice.Split('=')[1].Trim()));
				Assert.True((bool)domain.GetData("fresh"));
			}
			finally
			{
				AppDomain.Unload(domain);
			}
		}

		/// <summary>Each choice as "name of its key token = its name", and whether a second call makes a new map.</summary>
		static void ChartTypeChoices()
		{
			Dictionary<uint, string> choices = ExcelUtil.GetChartTypeChoices();
			AppDomain.CurrentDomain.SetData("choices", choices.Select(c => new TokenID((int)c.Key).AsString + " = " + c.Value).ToArray());
			AppDomain.CurrentDomain.SetData("fresh", !ReferenceEquals(choices, ExcelUtil.GetChartTypeChoices()));
		}
	}
}
