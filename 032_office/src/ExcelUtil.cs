/*
 * Two Excel helpers: a scope object that turns off the application's alert dialogs and puts the
 * earlier setting back when disposed, and a table from chart-type token ids to chart-type names.
 * AlertsDisabled fits a using block: its constructor saves DisplayAlerts and sets it false, and
 * Dispose writes the saved value back. GetChartTypeChoices rebuilds its table on each call from a
 * fixed list of 73 names, keying each by the TokenID made from that same name, then stores it in a
 * static field and returns it.
 */
using System;
using System.Collections.Generic;
using Autodesk.Intent.Office9.Interop.Excel;
using Autodesk.Intent.Kernel;

internal static class ExcelUtil
{   
    /// <summary>
    /// Scopes nest when disposed in reverse order: an inner scope saves false and restores false,
    /// and only the outer one brings back the original setting.
    /// </summary>
    internal sealed class AlertsDisabled : IDisposable
    {
        private _Application m_app;
        private bool savedSetting;

        internal AlertsDisabled( _Application app )
        {
            m_app = app;
            // The value is read before it is changed, so disposal restores whatever was set
            // before, which need not be true.
            savedSetting = m_app.DisplayAlerts;
            m_app.DisplayAlerts = false;
        }
        
        /// <summary>
        /// Only Dispose() calls this, always with true; with false it would do nothing. A second
        /// Dispose writes the same saved value again.
        /// </summary>
        protected void Dispose( bool b )
        {
            if ( b )
            {
                m_app.DisplayAlerts = savedSetting;
            }
        }
    
        public void Dispose() 
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Each call builds a new table and replaces m_choicesDictionary; a dictionary returned by an
    /// earlier call is left as it was and is no longer the one in the field.
    /// </summary>
    public static Dictionary<uint, string> GetChartTypeChoices()
    {
        // A fresh dictionary per call means no keys from a previous call remain for Add to collide
        // with.
        m_choicesDictionary = new Dictionary<uint, string>();
            // Each key is the token's int value reinterpreted as uint; in the default unchecked
            // context a negative id wraps, e.g. -1 becomes 4294967295. Add throws
            // ArgumentException if two names yield the same key, so a new entry needs a name whose
            // token is not already listed.
            m_choicesDictionary.Add((uint)(int)new TokenID("Area3D"), "Area3D");
            m_choicesDictionary.Add((uint)(int)new TokenID("AreaStacked3D"), "AreaStacked3D");
            m_choicesDictionary.Add((uint)(int)new TokenID("AreaStacked3D100"), "AreaStacked3D100");
            m_choicesDictionary.Add((uint)(int)new TokenID("BarClustered3D"), "BarClustered3D");
            m_choicesDictionary.Add((uint)(int)new TokenID("BarStacked3D"), "BarStacked3D");
            m_choicesDictionary.Add((uint)(int)new TokenID("BarStacked3D100"), "BarStacked3D100");
            m_choicesDictionary.Add((uint)(int)new TokenID("Column3D"), "Column3D");
            m_choicesDictionary.Add((uint)(int)new TokenID("ColumnClustered3D"), "ColumnClustered3D");
            m_choicesDictionary.Add((uint)(int)new TokenID("ColumnStacked3D"), "ColumnStacked3D");
            m_choicesDictionary.Add((uint)(int)new TokenID("ColumnStacked3D100"), "ColumnStacked3D100");
            m_choicesDictionary.Add((uint)(int)new TokenID("Line3D"), "Line3D");
            m_choicesDictionary.Add((uint)(int)new TokenID("Pie3D"), "Pie3D");
            m_choicesDictionary.Add((uint)(int)new TokenID("PieExploded3D"), "PieExploded3D");
            // From here the names run alphabetically; Bubble3D sits in this group rather than
            // among the 3D entries above.
            m_choicesDictionary.Add((uint)(int)new TokenID("Area"), "Area");
            m_choicesDictionary.Add((uint)(int)new TokenID("AreaStacked"), "AreaStacked");
            m_choicesDictionary.Add((uint)(int)new TokenID("AreaStacked100"), "AreaStacked100");
            m_choicesDictionary.Add((uint)(int)new TokenID("BarClustered"), "BarClustered");
            m_choicesDictionary.Add((uint)(int)new TokenID("BarOfPie"), "BarOfPie");
            m_choicesDictionary.Add((uint)(int)new TokenID("BarStacked"), "BarStacked");
            m_choicesDictionary.Add((uint)(int)new TokenID("BarStacked100"), "BarStacked100");
            m_choicesDictionary.Add((uint)(int)new TokenID("Bubble"), "Bubble");
            m_choicesDictionary.Add((uint)(int)new TokenID("Bubble3D"), "Bubble3D");
            m_choicesDictionary.Add((uint)(int)new TokenID("ColumnClustered"), "ColumnClustered");
            m_choicesDictionary.Add((uint)(int)new TokenID("ColumnStacked"), "ColumnStacked");
            m_choicesDictionary.Add((uint)(int)new TokenID("ColumnStacked100"), "ColumnStacked100");
            m_choicesDictionary.Add((uint)(int)new TokenID("ConeBarClustered"), "ConeBarClustered");
            m_choicesDictionary.Add((uint)(int)new TokenID("ConeBarStacked"), "ConeBarStacked");
            m_choicesDictionary.Add((uint)(int)new TokenID("ConeBarStacked100"), "ConeBarStacked100");
            m_choicesDictionary.Add((uint)(int)new TokenID("ConeColumn"), "ConeColumn");
            m_choicesDictionary.Add((uint)(int)new TokenID("ConeColumnClustered"), "ConeColumnClustered");
            m_choicesDictionary.Add((uint)(int)new TokenID("ConeColumnStacked"), "ConeColumnStacked");
            m_choicesDictionary.Add((uint)(int)new TokenID("ConeColumnStacked100"), "ConeColumnStacked100");
            m_choicesDictionary.Add((uint)(int)new TokenID("CylinderBarClustered"), "CylinderBarClustered");
            m_choicesDictionary.Add((uint)(int)new TokenID("CylinderBarStacked"), "CylinderBarStacked");
            m_choicesDictionary.Add((uint)(int)new TokenID("CylinderBarStacked100"), "CylinderBarStacked100");
            m_choicesDictionary.Add((uint)(int)new TokenID("CylinderColumn"), "CylinderColumn");
            m_choicesDictionary.Add((uint)(int)new TokenID("CylinderColumnClustered"), "CylinderColumnClustered");
            m_choicesDictionary.Add((uint)(int)new TokenID("CylinderColumnStacked"), "CylinderColumnStacked");
            m_choicesDictionary.Add((uint)(int)new TokenID("CylinderColumnStacked100"), "CylinderColumnStacked100");
            m_choicesDictionary.Add((uint)(int)new TokenID("Doughnut"), "Doughnut");
            m_choicesDictionary.Add((uint)(int)new TokenID("DoughnutExploded"), "DoughnutExploded");
            m_choicesDictionary.Add((uint)(int)new TokenID("Line"), "Line");
            m_choicesDictionary.Add((uint)(int)new TokenID("LineMarkers"), "LineMarkers");
            m_choicesDictionary.Add((uint)(int)new TokenID("LineMarkersStacked"), "LineMarkersStacked");
            m_choicesDictionary.Add((uint)(int)new TokenID("LineMarkersStacked100"), "LineMarkersStacked100");
            m_choicesDictionary.Add((uint)(int)new TokenID("LineStacked"), "LineStacked");
            m_choicesDictionary.Add((uint)(int)new TokenID("LineStacked100"), "LineStacked100");
            m_choicesDictionary.Add((uint)(int)new TokenID("Pie"), "Pie");
            m_choicesDictionary.Add((uint)(int)new TokenID("PieExploded"), "PieExploded");
            m_choicesDictionary.Add((uint)(int)new TokenID("PieOfPie"), "PieOfPie");
            m_choicesDictionary.Add((uint)(int)new TokenID("PyramidBarClustered"), "PyramidBarClustered");
            m_choicesDictionary.Add((uint)(int)new TokenID("PyramidBarStacked"), "PyramidBarStacked");
            m_choicesDictionary.Add((uint)(int)new TokenID("PyramidBarStacked100"), "PyramidBarStacked100");
            m_choicesDictionary.Add((uint)(int)new TokenID("PyramidColumn"), "PyramidColumn");
            m_choicesDictionary.Add((uint)(int)new TokenID("PyramidColumnClustered"), "PyramidColumnClustered");
            m_choicesDictionary.Add((uint)(int)new TokenID("PyramidColumnStacked"), "PyramidColumnStacked");
            m_choicesDictionary.Add((uint)(int)new TokenID("PyramidColumnStacked100"), "PyramidColumnStacked100");
            m_choicesDictionary.Add((uint)(int)new TokenID("Radar"), "Radar");
            m_choicesDictionary.Add((uint)(int)new TokenID("RadarFilled"), "RadarFilled");
            m_choicesDictionary.Add((uint)(int)new TokenID("RadarMarkers"), "RadarMarkers");
            // Every value equals the string its key's TokenID was made from, so a lookup turns an
            // id back into its name.
            m_choicesDictionary.Add((uint)(int)new TokenID("StockHLC"), "StockHLC");
            m_choicesDictionary.Add((uint)(int)new TokenID("StockOHLC"), "StockOHLC");
            m_choicesDictionary.Add((uint)(int)new TokenID("StockVHLC"), "StockVHLC");
            m_choicesDictionary.Add((uint)(int)new TokenID("StockVOHLC"), "StockVOHLC");
            m_choicesDictionary.Add((uint)(int)new TokenID("Surface"), "Surface");
            m_choicesDictionary.Add((uint)(int)new TokenID("SurfaceTopView"), "SurfaceTopView");
            m_choicesDictionary.Add((uint)(int)new TokenID("SurfaceTopViewWireframe"), "SurfaceTopViewWireframe");
            m_choicesDictionary.Add((uint)(int)new TokenID("SurfaceWireframe"), "SurfaceWireframe");
            m_choicesDictionary.Add((uint)(int)new TokenID("XYScatter"), "XYScatter");
            m_choicesDictionary.Add((uint)(int)new TokenID("XYScatterLines"), "XYScatterLines");
            m_choicesDictionary.Add((uint)(int)new TokenID("XYScatterLinesNoMarkers"), "XYScatterLinesNoMarkers");
            m_choicesDictionary.Add((uint)(int)new TokenID("XYScatterSmooth"), "XYScatterSmooth");
            // When adding a type, write the same name on both sides of the pair so key and value
            // stay matched.
            m_choicesDictionary.Add((uint)(int)new TokenID("XYScatterSmoothNoMarkers"), "XYScatterSmoothNoMarkers"); 
        // The returned object is the one now in the static field, so edits by one caller are seen
        // by any other caller who got it from this same call.
        return m_choicesDictionary;
    }

    /// <summary>
    /// Null until GetChartTypeChoices first runs; nothing else in ExcelUtil reads it.
    /// </summary>
    private static Dictionary<uint, string> m_choicesDictionary; 
}
