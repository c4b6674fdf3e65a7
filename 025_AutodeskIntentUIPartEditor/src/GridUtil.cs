using DevExpress.XtraGrid.Views.Grid;

namespace Autodesk.Intent.DevXUtils
{
    internal static class GridUtil
    {
        /// <summary>
        /// The number of group rows of a grid view (their handles run from -1 down).
        /// </summary>
        public static int GetGroupRowCount(GridView gridView)
        {
            int count = 0;
            while (gridView.IsValidRowHandle(-(count + 1)))
                count++;
            return count;
        }
    }
}
