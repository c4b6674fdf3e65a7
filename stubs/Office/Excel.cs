// Stand-in for the spreadsheet program's interop types (Autodesk.Intent.Office9.Interop.Excel) that
// 032's report helpers call: declarations only, written from those callers. The spreadsheet program
// is a host that is not rebuilt, so nothing here implements them. 015 holds other enums of the same
// namespace.
using System.Collections;

namespace Autodesk.Intent.Office9.Interop.Excel
{
	public interface _Application
	{
		bool DisplayAlerts { get; set; }

		object Run(object Macro, object Arg1, object Arg2, object Arg3, object Arg4, object Arg5, object Arg6,
			object Arg7, object Arg8, object Arg9, object Arg10, object Arg11, object Arg12, object Arg13,
			object Arg14, object Arg15, object Arg16, object Arg17, object Arg18, object Arg19, object Arg20,
			object Arg21, object Arg22, object Arg23, object Arg24, object Arg25, object Arg26, object Arg27,
			object Arg28, object Arg29, object Arg30);
	}

	public interface _Workbook
	{
		_Application Application { get; }
		object ActiveSheet { get; }
		Sheets Worksheets { get; }
	}

	public interface Sheets : IEnumerable
	{
		object this[object Index] { get; }
	}

	public interface _Worksheet
	{
		void Activate();
		Range get_Range(object Cell1, object Cell2);
		object ChartObjects(object Index);
		object Pictures(object Index);
	}

	/// <summary>Enumerates its cells, or its rows or columns for the range that Rows or Columns gives.</summary>
	public interface Range : IEnumerable
	{
		object this[object RowIndex, object ColumnIndex] { get; }
		Range Cells { get; }
		Range Rows { get; }
		Range Columns { get; }
		int Count { get; }
		int Row { get; }
		int Column { get; }
		object Top { get; }
		object Left { get; }
		object Formula { get; set; }
		object NumberFormat { get; set; }
		object Value2 { get; set; }
		object get_Offset(object RowOffset, object ColumnOffset);
		object Insert(object Shift);
		object Select();
	}

	public interface ChartObjects
	{
		ChartObject Add(double Left, double Top, double Width, double Height);
	}

	public interface ChartObject
	{
		Chart Chart { get; }
		string Name { get; set; }
		double Top { get; set; }
		double Left { get; set; }
	}

	public interface Chart
	{
		XlChartType ChartType { get; set; }
		void SetSourceData(Range Source, object PlotBy);
		void ChartWizard(object Source, object Gallery, object Format, object PlotBy, object CategoryLabels,
			object SeriesLabels, object HasLegend, object Title, object CategoryTitle, object ValueTitle,
			object ExtraTitle);
		object SeriesCollection(object Index);
	}

	public interface SeriesCollection : IEnumerable
	{
	}

	public interface Series
	{
		string Name { get; set; }
	}

	public interface Pictures
	{
		Picture Insert(string Filename, object Converter);
	}

	public interface Picture
	{
		double Left { get; set; }
		double Top { get; set; }
	}

	/// <summary>No member is named by the callers; they keep a chart type in a field.</summary>
	public enum XlChartType
	{
	}

	/// <summary>No member is named by the callers; they keep a series direction in a field.</summary>
	public enum XlRowCol
	{
	}

	public enum XlFileFormat
	{
		xlUnicodeText = 42,
		xlWorkbookNormal = -4143,
		xlCurrentPlatformText = -4158
	}

	public enum XlInsertShiftDirection
	{
		xlShiftDown = -4121,
		xlShiftToRight = -4161
	}
}
