/*
 * Holds a report's output file name and error message, both starting as empty strings so they are
 * null only if a caller assigns null.
 */
using System;

internal class ReportInfo
{
    public ReportInfo()
    {
        this.m_outputFileName = String.Empty;
        this.m_errorMessage = String.Empty;
    }

    public string OutputFileName
    {
        get { return m_outputFileName; }
        set { m_outputFileName = value; }
    }

    public string ErrorMessage
    {
        get { return m_errorMessage; }
        set { m_errorMessage = value; }
    }

    private string m_outputFileName;
    private string m_errorMessage;
}
