using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Grid;
using Autodesk.Intent.DevXUtils;
using DevExpress.XtraGrid.Views.Base;

namespace Autodesk.Intent.UI.PartEditor
{
    /// <summary>
    /// Snapshot of a grid view's expanded groups, top row and focused row, taken at construction
    /// and reapplied by Restore.
    /// </summary>
    internal class GridState
    {
        private List<int> m_openGroupRows;
        private int m_topVisibleRow;
        private int m_focusedRow;
        
        /// <summary>
        /// Stores the grid state
        /// </summary>
        /// <param name="gridView"></param>
        public GridState(GridView gridView)
        {
            m_gridView = gridView;
            m_openGroupRows = new List<int>();

            int groupCount = GridUtil.GetGroupRowCount(m_gridView);
		    if (groupCount > 0)
		    {
                // Group row handles are negative, running from -1 down to -groupCount, so the loop
                // walks them in that order.
                for (int i = -1; i >= -groupCount; --i)
			    {
                    if (m_gridView.GetRowExpanded(i))
                    {
                        // Stores the group handle, because Restore expands by group handle.
                        m_openGroupRows.Add(i);
                    }
			    }
		    }

            m_topVisibleRow = m_gridView.TopRowIndex;
            m_focusedRow = m_gridView.FocusedRowHandle;
        }

        private GridView m_gridView;

        /// <summary>
        /// Restores the state with this object
        /// </summary>
        public void Restore()
        {
            // collapse all the groups
            m_gridView.CollapseAllGroups();

            // expand all the groups which were expanded once
            foreach(int openGroupRow in m_openGroupRows)
            {
                m_gridView.ExpandGroupRow(openGroupRow);
            }            

            // restore top visible row and focused row
            m_gridView.TopRowIndex = m_topVisibleRow;
            m_gridView.FocusedRowHandle = m_focusedRow;
            m_gridView.ShowEditor();
        }
    }
}
