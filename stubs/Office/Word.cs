// Stand-in for the word processor's interop types (Autodesk.Intent.Office9.Interop.Word) that 032's
// report helpers call: declarations only, written from those callers. The word processor is a host
// that is not rebuilt, so nothing here implements them.
namespace Autodesk.Intent.Office9.Interop.Word
{
	public interface _Application
	{
		object Run(string MacroName, object varg1, object varg2, object varg3, object varg4, object varg5,
			object varg6, object varg7, object varg8, object varg9, object varg10, object varg11, object varg12,
			object varg13, object varg14, object varg15, object varg16, object varg17, object varg18,
			object varg19, object varg20, object varg21, object varg22, object varg23, object varg24,
			object varg25, object varg26, object varg27, object varg28, object varg29, object varg30);
	}

	public interface _Document
	{
		_Application Application { get; }
		InlineShapes InlineShapes { get; }
		Tables Tables { get; }
	}

	public interface Range
	{
		string Text { get; set; }
		object Style { get; set; }
		void InsertBreak(object Type);
		void Select();
	}

	public interface InlineShapes
	{
		InlineShape AddPicture(string FileName, object LinkToFile, object SaveWithDocument, object Range);
	}

	public interface InlineShape
	{
		Range Range { get; }
	}

	public interface Tables
	{
		Table Add(Range Range, int NumRows, int NumColumns);
	}

	public interface Table
	{
		Range Range { get; }
		object Style { get; set; }
		Columns Columns { get; }
		Cell Cell(int Row, int Column);
	}

	public interface Cell
	{
		Range Range { get; }
	}

	public interface Columns
	{
		Column Item(int Index);
	}

	public interface Column
	{
		float Width { get; set; }
	}

	public enum WdBreakType
	{
		wdSectionBreakNextPage = 2,
		wdSectionBreakContinuous = 3,
		wdSectionBreakEvenPage = 4,
		wdSectionBreakOddPage = 5,
		wdLineBreak = 6,
		wdPageBreak = 7,
		wdColumnBreak = 8,
		wdLineBreakClearLeft = 9,
		wdLineBreakClearRight = 10,
		wdTextWrappingBreak = 11
	}

	public enum WdSaveFormat
	{
		wdFormatDocument = 0,
		wdFormatTemplate = 1,
		wdFormatText = 2,
		wdFormatTextLineBreaks = 3,
		wdFormatDOSText = 4,
		wdFormatDOSTextLineBreaks = 5,
		wdFormatRTF = 6,
		wdFormatUnicodeText = 7,
		wdFormatEncodedText = 7,
		wdFormatHTML = 8,
		wdFormatXMLDocument = 12,
		wdFormatXMLTemplate = 14
	}
}
