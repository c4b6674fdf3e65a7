/*
 * Reads a block of Excel cells into row lists and files the result in the processor's report under
 * the current part. PerformProcessData builds a CellDataReaderResult from the range, fetches the
 * part's reference chain and adds the pair to ReportInfo, then returns the range unchanged. The
 * result copies every cell value when it is built and hands the rows back as a boxed Intent value
 * on request.
 */
using System;
using System.Collections.Generic;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Office9;
using Autodesk.Intent.Office9.Interop.Excel;

internal class CExcelDataReaderHelper : CExcelHelper
{
    protected override unsafe void GetPartData(bool checkOnly, void* p, ArgList* args, Value* rv, void* reserved)
    {
    }
        
    protected override unsafe Range PerformProcessData(Range loc, void* p, ArgList* args, Value* rv, void* reserved)
    {
        string partRefChain = null;
        ReaderResult result = null;
        partRefChain = null;
        // The cell values are copied here, at processing time, so later edits to the sheet do not
        // change what the report holds.
        result = PrepareResults(loc, p, args, rv, reserved);
        partRefChain = GetPartRefChain();
        Processor.ReportInfo.AddPartResult(partRefChain, result);
        return loc;
    }
    
    private unsafe ReaderResult PrepareResults(Range dataRange, void* p, ArgList* args, Value* rv, void* reserved)
    {
        return new CellDataReaderResult(dataRange, p, args, rv, reserved);
    }
    
    public CExcelDataReaderHelper() : base() 
    { 
    } 

    private Range m_resultRange; 
}

internal class CellDataReaderResult : ReaderResult
{
    public unsafe CellDataReaderResult( Range dataRange, void * p, ArgList * args, Value * rv, void * reserved)
    {
        m_results = new List<List<object>>(dataRange.Rows.Count);
        foreach (Range r in dataRange.Rows)
        {
            List<object> result = new List<object>(r.Cells.Count);
            foreach (Range c in r.Cells)
            {
                // Value2 gives the raw cell value without Currency or Date conversion; an empty
                // cell comes back as null.
                object cellValue = c.Value2;
                result.Add(cellValue);
            }
            m_results.Add(result);
        }
    }

    /// <summary>
    /// Returns the rows as a list of lists; an empty cell is NoValue.
    /// </summary>
    public override unsafe void GetIntentValue(void* p, ArgList* args, Value* rv, void* reserved)
    {
        *(IntPtr*)rv = Handles.New(new ValueBox(m_results.ConvertAll<object>(row => row)), 16);
    }
    
    private List<List<object>> m_results;
}
