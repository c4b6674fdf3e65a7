using System;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Office9.Interop.Excel;

/// <summary>
/// Base of the Excel helpers. The report processor hands each helper the output workbook, its part
/// and that part's sheet; the helper takes the part's data, then processes a range of the sheet.
/// The processor and its native entry points are not in this library's source.
/// </summary>
abstract class CExcelHelper : IDisposable
{
    protected CExcelHelper()
    {
    }

    public CExcelProcessor Processor
    {
        get { return m_processor; }
        set { m_processor = value; }
    }

    /// <summary>
    /// The output workbook; helpers cast it to _Workbook.
    /// </summary>
    public object OutputDoc
    {
        get { return m_outputDoc; }
        set { m_outputDoc = value; }
    }

    /// <summary>
    /// Takes the part's data into the helper's fields; the base takes none.
    /// </summary>
    protected virtual unsafe void GetPartData(bool checkOnly, void* p, ArgList* args, Value* rv, void* reserved)
    {
    }

    /// <summary>
    /// Processes the part at the location and returns the range where the next part goes on.
    /// </summary>
    protected abstract unsafe Range PerformProcessData(Range loc, void* p, ArgList* args, Value* rv, void* reserved);

    /// <summary>
    /// The part's own sheet.
    /// </summary>
    protected unsafe _Worksheet GetPartSheet(bool checkOnly, void* p, ArgList* args, Value* rv, void* reserved)
    {
        return GetPartSheet(m_sheetName, p, args, rv, reserved);
    }

    /// <summary>
    /// The sheet of the output workbook that has the name, or the active sheet when no name is given.
    /// </summary>
    protected unsafe _Worksheet GetPartSheet(string sheetName, void* p, ArgList* args, Value* rv, void* reserved)
    {
        _Workbook workbook = (_Workbook)OutputDoc;
        return (_Worksheet)(String.IsNullOrEmpty(sheetName) ? workbook.ActiveSheet : workbook.Worksheets[sheetName]);
    }

    /// <summary>
    /// The part's reference chain from the root, as text.
    /// </summary>
    protected unsafe string GetPartRefChain()
    {
        return lowapi.refChainFromWorld(m_part).AsString;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool b)
    {
    }

    private CExcelProcessor m_processor;
    private object m_outputDoc;
    // The part and its sheet, set by the processor.
    internal unsafe void* m_part;
    internal string m_sheetName;
}

/// <summary>
/// What the Excel report processor shares with its helpers: the report that collects their results.
/// </summary>
class CExcelProcessor
{
    private ExcelReportInfo m_reportInfo = new ExcelReportInfo();

    public ExcelReportInfo ReportInfo
    {
        get { return m_reportInfo; }
    }
}
