/*
 * Declares enumerations that pair option names with explicit integer values, so callers pass these
 * fixed numbers for subtotal placement, column parsing, drawing display, query kind and web import
 * settings.
 */
namespace Autodesk.Intent.Office9.Interop.Excel
{
	public enum xLSubtototalLocationType
	{
		xlAtTop = 1,
		xlAtBottom = 2
	}
	
	public enum xlColumnDataType
	{
		xlGeneralFormat = 1,
		xlTextFormat = 2,
		xlMDYFormat = 3,
		xlDMYFormat = 4,
		xlYMDFormat = 5,
		xlMYDFormat = 6,
		xlDYMFormat = 7,
		xlYDMFormat = 8,
		xlSkipColumn = 9,
		xlEMDFormat = 10
	}
	
	public enum xlDisplayDrawingObjects
	{
		xlDisplayShapes = -4104,
		xlHide = 3,
		xlPlaceholders = 2
	}

	public enum xlQueryType
	{
		xlODBCQuery = 1,
		xlDAORecordSet = 2,
		/// <summary>
		/// Value 3 has no member, so casting 3 to this type yields an unnamed value.
		/// </summary>
		xlWebQuery = 4,
		xlOLEDBQuery = 5,
		xlTextImport = 6,
		xlADORecordset = 7,
	}
	
	
	public enum xlWebFormatting
	{
		xlWebFormattingAll = 1,
		xlWebFormattingRTF = 2,
		xlWebFormattingNone = 3,
	}

	public enum xlWebSelectionType
	{
		xlEntirePage = 1,
		xlAllTables = 2,
		xlSpecifiedTables = 3
	}
}
