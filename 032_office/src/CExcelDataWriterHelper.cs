/*
 * Writes a grid of cell values into a worksheet, starting at the top-left cell of the given range.
 * Each value goes to the cell offset by its row and column index from that corner, so the data's
 * shape, not the range's size, decides how far writing reaches. When m_insertToFit is set, rows or
 * columns past the range's bounds get room by inserting cells and shifting their neighbours down
 * or right. Excel failures are rethrown as ExcelProcessorException with the cell position and
 * cause. On success, or when there is no data, the input range is returned unchanged.
 */
using System;
using System.Collections.Generic;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Office9;
using Autodesk.Intent.Office9.Interop.Excel;

internal class CExcelDataWriterHelper : CExcelHelper
{
    protected override unsafe Range PerformProcessData(Range loc, void* p, ArgList* args, Value* rv, void* reserved)
    {
        Range rangeToProcess;
        
        if (m_cellData == null)
        {
            return loc;
        }
        var topLeftRange_ = (Range)loc.Cells[1, 1]; 
        int numRows = loc.Rows.Count; 
        int numCols = loc.Columns.Count; 
        int i = 0;
        int numOldRows = m_cellData.Count;
        CellValue cellValue;
        Range currentCell_ = null;
        List<CellValue> rowValues = null;
        cellValue = null;
        rangeToProcess = null;
        foreach (var rowOfValues in m_cellData)
        {
            int numOldCols = rowOfValues.Count;
            int j = 0;
            foreach (var currentVal in rowOfValues)
            {
                currentCell_ = (Range)topLeftRange_.get_Offset(i, j);
                if (m_insertToFit)
                {
                    // Example: loc spans 2 rows and the data has 3; for i = 2 each cell of the
                    // third row is inserted, pushing existing cells down.
                    if (i > numRows - 1)
                    { 
                        try
                        {
                            currentCell_.Insert(XlInsertShiftDirection.xlShiftDown);
                            // The cell is re-read from the fixed corner so currentCell_ names
                            // whatever now sits at offset (i, j) after the shift.
                            currentCell_ = (Range)topLeftRange_.get_Offset(i, j);
                        }
                        catch (Exception e)
                        {
                            string msgerr = String.Format("Inserting the data in the Excel document failed: {0}", e.Message);
                            throw new ExcelProcessorException(msgerr);
                        }
                    }
                    // A cell past both the last row and the last column, such as offset (2, 3) in
                    // a 2x3 range, gets both inserts, down then right.
                    if (j > numCols - 1)
                    { 
                        try
                        {
                            currentCell_.Insert(XlInsertShiftDirection.xlShiftToRight);
                            currentCell_ = (Range)topLeftRange_.get_Offset(i, j);
                        }
                        catch (Exception e)
                        {
                            string msgerr = String.Format("Inserting the data in the Excel document failed: {0}", e.Message);
                            throw new ExcelProcessorException(msgerr);
                        }
                    }
                }
                // A null entry leaves the cell untouched but still advances j, so later values in
                // the row keep their columns.
                if (currentVal != null)
                {
                    try
                    {
                        // Assigning Formula takes either a constant or formula text, which Excel
                        // parses as if typed into the cell.
                        currentCell_.Formula = currentVal.Formula;
                    }
                    catch (Exception e)
                    {
                        string msgerr = String.Format("Inserting the data in the Excel cell (Row: {0}, Column: {1}) failed: {2}", currentCell_.Row, currentCell_.Column, e.Message);
                        throw new ExcelProcessorException(msgerr);
                    }
                    try
                    {
                        // Without a format the cell keeps whatever number format it already had.
                        if (currentVal.HasFormat)
                        {
                            currentCell_.NumberFormat = currentVal.Format;
                        }
                    }
                    catch (Exception e)
                    {
                        string msgerr = String.Format("Applying number format to the Excel cell (Row: {0}, Column: {1}) failed: {2}", currentCell_.Row, currentCell_.Column, e.Message);
                        throw new ExcelProcessorException(msgerr);
                    }
                }
                j++;
            }
            i++;
        }
        rangeToProcess = loc;
        return rangeToProcess;
    }
    
    public CExcelDataWriterHelper() : base()
    {            
        // While m_cellData is null, PerformProcessData writes nothing and returns loc at once.
        m_cellData = null;
    }

    private List<List<CellValue>> m_cellData;
    /// <summary>
    /// When false, values past loc's bounds are still written to the neighbouring cells,
    /// overwriting what is there.
    /// </summary>
    private bool m_insertToFit; 
}
