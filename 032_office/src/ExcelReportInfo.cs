/*
 * Extends the report result with the run's parameters and a map from each part reference to that
 * part's ReaderResult.
 */
using System.Collections.Generic;

// special Interop class derived from ReportInfo that returns the results of processing an excel template
class ExcelReportInfo : ReportInfo
{
    private CExcelParameters m_parameters;
    private Dictionary<string, ReaderResult> m_partResultMap;

    public ExcelReportInfo()
    {
    }

    public CExcelParameters Parameters
    {
        get { return m_parameters; }
        set { m_parameters = value; }
    }
    public void AddPartResult(string partRef, ReaderResult result)
    {
        // The map is created on first add; adding the same partRef again replaces the earlier
        // result.
        if (m_partResultMap == null)
            m_partResultMap = new Dictionary<string, ReaderResult>();
        m_partResultMap[partRef] = result;
    }

    public ReaderResult GetPartResult(string partRef)
    {
        // Before any add, a lookup returns null, the same as for an unknown partRef.
        if (m_partResultMap == null)
            return null;
        ReaderResult result = null;
        return (m_partResultMap.TryGetValue(partRef, out result)) ? result : null;
    }

    public void ClearResults()
    {
        if (m_partResultMap == null)
            return;
        m_partResultMap.Clear();
    }
}
