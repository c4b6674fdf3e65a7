/*
 * Builds an embedded Excel chart from a cell range and moves it to a target cell.
 * PerformProcessData takes the source range from one sheet obtained through GetPartSheet and adds
 * the chart to the part's own sheet. It then applies source data, chart type, title and series
 * names in that order, and positions the chart last. Each of these steps rethrows any failure as
 * an ExcelProcessorException whose message names the step.
 */
using System;
using System.Collections.Generic;
using Autodesk.Intent.Office9.Interop.Excel;
using System.Reflection;
using System.Collections;

/// <summary>
/// Handle the chart writing part writing the Excel chart.
/// </summary>
class CExcelChartWriterHelper : CExcelHelper
{
    public CExcelChartWriterHelper()
    {
        // ok stays false unless the body completes, so the finally block can tell a failed
        // construction apart and call Dispose(true) before the exception propagates.
        bool ok = false;

        try
        {
            m_seriesLabels = null;

            ok = true;
        }
        finally
        {
            if (!ok)
            {
                Dispose(true);
            }
        }
    }

    protected override unsafe Range PerformProcessData(Range loc,
                                                       void* p,
                                                       ArgList* args,
                                                       Value* rv,
                                                       void* reserved)
    {
        ChartObject chartObject = null;
        Series series;
        int seriesDataIndex;
        IEnumerator en;

        SeriesCollection seriesCollection = null;

        // Get our source range of cells to populate the chart
        _Worksheet dataSheet = GetPartSheet(m_dataSeriesSheet, p, args, rv, reserved);

        Range dataSeries = dataSheet.get_Range(m_dataSeries, Missing.Value);

        // Get our document, worksheet and OLE objects
        _Worksheet worksheet = GetPartSheet(false, p, args, rv, reserved);

        ChartObjects charts = (ChartObjects)worksheet.ChartObjects(Missing.Value);

        // Adds the chart at left 300, top 100, width 400, height 250; only the size lasts, because
        // Top and Left are overwritten from loc at the end.
        chartObject = charts.Add(300.0, 100.0, 400.0, 250.0);

        try
        {
            // Source data must come first, since the type, title and series steps all act on the
            // chart it fills in; m_plotBy picks rows or columns as series.
            chartObject.Chart.SetSourceData(dataSeries, m_plotBy);
        }
        catch(Exception ex)
        {
            string message = String.Format("Setting the source data for the chart in the Excel document failed: {0}",
                ex.Message);
            throw new ExcelProcessorException(message);
        }



        try
        {
            chartObject.Chart.ChartType = m_chartType;
        }
        catch(Exception ex)
        {
            string message = String.Format("Setting the chart type failed: {0}", ex.Message);
            throw new ExcelProcessorException(message);
        }

        // It seems like SetSourceData fills in the chart title if it is missing, thus
        // overriding setting it here 
        try
        {
            // Only the title is passed; every other ChartWizard argument is Missing.Value, so the
            // earlier settings stay as they are.
            chartObject.Chart.ChartWizard(Missing.Value,    //source
                                          Missing.Value,    //charttype
                                          Missing.Value,   //formatname
                                          Missing.Value,    //plotby
                                          Missing.Value,    // categorylabels
                                          Missing.Value,    // serieslabels
                                          Missing.Value,    // haslegend
                                          m_chartTitle,    // title
                                          Missing.Value,    // xttitle
                                          Missing.Value,    // ytitle
                                          Missing.Value);   // ztitle
        }
        catch (Exception ex)
        {
            string message = String.Format("Setting the chart title failed: {0}", ex.Message);
            throw new ExcelProcessorException(message);
        }

        try
        {
            // A null or empty label list skips naming, leaving the series names Excel generated.
            if (m_seriesLabels != null && m_seriesLabels.Count > 0)
            {
                seriesCollection = (SeriesCollection)chartObject.Chart.SeriesCollection(Missing.Value);
                int seriesDataCountMax;

                // Try and match the series labels to any generated series objects     
                seriesDataCountMax = m_seriesLabels.Count;
                seriesDataIndex = 0;

                en = ((IEnumerable)seriesCollection).GetEnumerator();
                try
                {
                    while (en.MoveNext())
                    {
                        series = (Series)en.Current;

                        // Labels are matched by position: with 3 labels and 5 series, series 1 to
                        // 3 are named and the loop stops; with 5 labels and 3 series, the
                        // enumerator ends after 3 and labels 4 and 5 go unused.
                        series.Name = m_seriesLabels[seriesDataIndex];

                        seriesDataIndex++;    // if there are extra labels we don't use them
                        if (seriesDataIndex == seriesDataCountMax)
                            break;   // no more labels, no matter how many series
                    }
                }
                finally
                {
                    // Disposing in finally runs even when a Name assignment throws.
                    IDisposable disposable = en as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }
            }
        }
        catch (Exception ex)
        {
            string message = String.Format("Setting the series labels in the chart failed: {0}", ex.Message);
            throw new ExcelProcessorException(message);
        }

        // We create the chart, now we position it.
        chartObject.Name = "NewChartObject";
        // loc is returned unchanged, with the chart's top-left corner now at its position.
        chartObject.Top = (double)loc.Top;
        chartObject.Left = (double)loc.Left;

        return loc;
    }

    private string m_dataSeries;
    private string m_dataSeriesSheet;
    private string m_chartTitle;
    private List<string> m_seriesLabels;
    private XlChartType m_chartType;
    private XlRowCol m_plotBy;
}
