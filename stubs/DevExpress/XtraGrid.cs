// Stand-in for the DevExpress grid views (DevExpress.XtraGrid.Views.*), written from this repo's
// callers: the row model of a grid view. Its data rows (handles 0, 1, ...) come from a data source;
// grouped by one field they fall into group rows (handles -1, -2, ...) that expand and collapse.
// The view keeps the focused row and the top shown row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Base
{
	public abstract class BaseView : Component
	{
	}

	/// <summary>A view of rows: the focused row and the in-place editor.</summary>
	public abstract class ColumnView : BaseView
	{
		int focusedRowHandle;

		public virtual int FocusedRowHandle
		{
			get { return focusedRowHandle; }
			set { focusedRowHandle = value; IsEditing = false; }
		}

		public bool IsEditing { get; private set; }

		/// <summary>Opens the in-place editor of the focused row, when that is a data row.</summary>
		public void ShowEditor()
		{
			IsEditing = focusedRowHandle >= 0 && IsValidRowHandle(focusedRowHandle);
		}

		public abstract bool IsValidRowHandle(int rowHandle);
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	using DevExpress.XtraGrid.Views.Base;

	public class GridView : ColumnView
	{
		class GroupRow
		{
			public int FirstRow, RowCount;
			public bool Expanded;
		}

		readonly List<object> dataRows = new List<object>();
		readonly List<GroupRow> groups = new List<GroupRow>();
		object dataSource;
		string groupFieldName;
		int topRowIndex;

		/// <summary>The rows: a list, or a list source such as a DataTable.</summary>
		public object DataSource { get { return dataSource; } set { dataSource = value; Rebuild(); } }

		/// <summary>The field whose values group the rows, in the order they first appear; null for no groups.</summary>
		public string GroupFieldName { get { return groupFieldName; } set { groupFieldName = value; Rebuild(); } }

		void Rebuild()
		{
			dataRows.Clear();
			groups.Clear();
			IList list = dataSource == null ? null : ListBindingHelper.GetList(dataSource) as IList;
			if (list == null) return;
			PropertyDescriptor field = string.IsNullOrEmpty(groupFieldName) ? null : ListBindingHelper.GetListItemProperties(dataSource).Find(groupFieldName, true);
			if (field == null)
			{
				foreach (object row in list) dataRows.Add(row);
				return;
			}
			List<object> keys = new List<object>();
			List<List<object>> members = new List<List<object>>();
			foreach (object row in list)
			{
				object key = field.GetValue(row);
				int k = keys.FindIndex(x => Equals(x, key));
				if (k < 0) { keys.Add(key); members.Add(new List<object>()); k = keys.Count - 1; }
				members[k].Add(row);
			}
			foreach (List<object> group in members)
			{
				groups.Add(new GroupRow { FirstRow = dataRows.Count, RowCount = group.Count });
				dataRows.AddRange(group);
			}
		}

		/// <summary>Data rows are 0 to count-1; group rows are -1 to -(group count).</summary>
		public override bool IsValidRowHandle(int rowHandle)
		{
			return rowHandle >= 0 ? rowHandle < dataRows.Count : -rowHandle <= groups.Count;
		}

		GroupRow GroupOf(int rowHandle)
		{
			if (rowHandle < 0) return IsValidRowHandle(rowHandle) ? groups[-rowHandle - 1] : null;
			foreach (GroupRow group in groups)
				if (rowHandle >= group.FirstRow && rowHandle < group.FirstRow + group.RowCount) return group;
			return null;
		}

		/// <summary>Whether a group row is expanded; for a data row, whether its group is.</summary>
		public bool GetRowExpanded(int rowHandle)
		{
			if (!IsValidRowHandle(rowHandle)) return false;
			GroupRow group = GroupOf(rowHandle);
			return group == null || group.Expanded;
		}

		public void ExpandGroupRow(int rowHandle)
		{
			GroupRow group = rowHandle < 0 ? GroupOf(rowHandle) : null;
			if (group != null) group.Expanded = true;
		}

		public void CollapseAllGroups()
		{
			foreach (GroupRow group in groups)
				group.Expanded = false;
			TopRowIndex = topRowIndex;
		}

		int ShownRowCount
		{
			get
			{
				if (groups.Count == 0) return dataRows.Count;
				int count = groups.Count;
				foreach (GroupRow group in groups)
					if (group.Expanded) count += group.RowCount;
				return count;
			}
		}

		/// <summary>The index, among the shown rows, of the row at the top.</summary>
		public int TopRowIndex
		{
			get { return topRowIndex; }
			set { topRowIndex = Math.Max(0, Math.Min(value, ShownRowCount - 1)); }
		}

		/// <summary>The focused row; focusing a data row expands its group.</summary>
		public override int FocusedRowHandle
		{
			get { return base.FocusedRowHandle; }
			set
			{
				GroupRow group = value >= 0 ? GroupOf(value) : null;
				if (group != null) group.Expanded = true;
				base.FocusedRowHandle = value;
			}
		}
	}
}
