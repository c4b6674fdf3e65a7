/*
 * Runs a named macro of the output workbook on the current part, with the part's sheet active and
 * loc selected so the macro can work on the selection. The first thirty entries of m_macroArgs go
 * to Application.Run by position; a list shorter than thirty, or a null list, makes the call fail.
 * Any failure is rethrown as ExcelProcessorException naming the macro.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Autodesk.Intent.Configuration;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Office9.Interop.Excel;

internal class CExcelMacroRunnerHelper : CExcelHelper
{
    protected override unsafe Range PerformProcessData(Range loc, void* p, ArgList* args, Value* rv, void* reserved)
    {
        Exception e;   
        string err;
        _Worksheet sheet_ = null;
        _Application app = null;
        err = null;
        e = null;
        try
        {
            sheet_ = GetPartSheet(false, p, args, rv, reserved);
            // Select on a range fails unless its sheet is active, so activation must come first.
            sheet_.Activate();
            loc.Select();
            app = ( (_Workbook) OutputDoc ).Application;
            app.Run(m_macroName, m_macroArgs[0], m_macroArgs[1], m_macroArgs[2], 
                m_macroArgs[3], m_macroArgs[4], m_macroArgs[5], m_macroArgs[6], 
                m_macroArgs[7], m_macroArgs[8], m_macroArgs[9], m_macroArgs[10], 
                m_macroArgs[11], m_macroArgs[12], m_macroArgs[13], m_macroArgs[14], 
                m_macroArgs[15], m_macroArgs[16], m_macroArgs[17], m_macroArgs[18], 
                m_macroArgs[19], m_macroArgs[20], m_macroArgs[21], m_macroArgs[22], 
                m_macroArgs[23], m_macroArgs[24], m_macroArgs[25], m_macroArgs[26], 
                m_macroArgs[27], m_macroArgs[28], m_macroArgs[29]);
        }
        catch (Exception e1)
        {
            e = e1;
            err = String.Format("Running the macro '{0}' in the Excel document failed: {1}", m_macroName, e.Message);
            throw new ExcelProcessorException(err);
        }
        return loc;
    }

    public CExcelMacroRunnerHelper() : base()
    {
        m_macroArgs = null;
    }

    private string m_macroName;
    private List<Object> m_macroArgs;
    
}
