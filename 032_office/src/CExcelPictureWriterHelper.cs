/*
 * Places a picture file on the part's sheet with its top-left corner at loc's top-left corner; the
 * cells themselves are left alone and loc is returned as given. Failures are rethrown as
 * ExcelProcessorException with the file path.
 */
using System;
using System.Reflection;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Office9;
using Autodesk.Intent.Office9.Interop.Excel;

internal class CExcelPictureWriterHelper : CExcelHelper
{
    protected override unsafe Range PerformProcessData(Range loc, void* p, ArgList* args, Value* rv, void* reserved)
    {
        Picture pic = null;
        _Worksheet sheet_ = null;
        Exception e;
        string err;
        Pictures pics = null;
        pic = null;
        err = null;
        e = null;
        try
        {
            sheet_ = GetPartSheet(false, p, args, rv, reserved);
            sheet_.Activate();
            // Missing.Value omits the index argument, so the whole Pictures collection is
            // returned.
            pics = (Pictures)sheet_.Pictures(Missing.Value);
            pic = pics.Insert(m_pictureFilepath, Missing.Value);
            // Left and Top are in points from the sheet's origin, the same units the range
            // reports.
            pic.Left = (double)loc.Left;
            pic.Top = (double)loc.Top;
        }
        catch (Exception e1)
        {
            e = e1;
            err = String.Format("Inserting the picture '{0}' in the Excel document failed: {1}", m_pictureFilepath, e.Message);
            throw new ExcelProcessorException(err);
        }
        return loc;
    }
    
    public CExcelPictureWriterHelper() : base() 
    { 
    }

    private string m_pictureFilepath;
}
