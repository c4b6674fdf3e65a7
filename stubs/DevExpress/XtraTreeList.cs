// Stand-in for the DevExpress tree list (DevExpress.XtraTreeList*), written from this repo's callers:
// a custom-drawn WinForms control that builds its nodes from a data source (rows keyed by "ID", their
// parent by "ParentID"; a row whose parent is not found is a root), filters them through FilterNode,
// shows, expands (+/- box, double-click, arrow keys), focuses (mouse, keys, FocusedNode) and draws
// them with their select image and cells, and raises the node events its callers handle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
	public delegate void NodeEventHandler(object sender, NodeEventArgs e);

	public class NodeEventArgs : EventArgs
	{
		public NodeEventArgs(TreeListNode node) { Node = node; }

		public TreeListNode Node { get; private set; }
	}

	public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

	public class FocusedNodeChangedEventArgs : NodeEventArgs
	{
		public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }

		public TreeListNode OldNode { get; private set; }
	}

	public delegate void BeforeFocusNodeEventHandler(object sender, BeforeFocusNodeEventArgs e);

	/// <summary>Asks whether a node may take the focus; CanFocus false keeps the focus where it is.</summary>
	public class BeforeFocusNodeEventArgs : NodeEventArgs
	{
		public BeforeFocusNodeEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; CanFocus = true; }

		public TreeListNode OldNode { get; private set; }
		public bool CanFocus { get; set; }
	}

	public delegate void CustomDrawNodeImagesEventHandler(object sender, CustomDrawNodeImagesEventArgs e);

	/// <summary>Lets a handler draw a node's image in SelectRect; Handled skips the default image.</summary>
	public class CustomDrawNodeImagesEventArgs : NodeEventArgs
	{
		public CustomDrawNodeImagesEventArgs(TreeListNode node, GraphicsCache cache, Rectangle selectRect, int selectImageIndex)
			: base(node)
		{
			Cache = cache;
			SelectRect = selectRect;
			SelectImageIndex = selectImageIndex;
		}

		public GraphicsCache Cache { get; private set; }
		public Graphics Graphics { get { return Cache.Graphics; } }
		public Rectangle SelectRect { get; private set; }
		public int SelectImageIndex { get; set; }
		public bool Handled { get; set; }
	}

	public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);

	/// <summary>Lets a handler change the colours of one cell before it is drawn.</summary>
	public class GetCustomNodeCellStyleEventArgs : NodeEventArgs
	{
		public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance)
			: base(node)
		{
			Column = column;
			Appearance = appearance;
		}

		public TreeListColumn Column { get; private set; }
		public AppearanceObject Appearance { get; private set; }
	}

	public delegate void GetSelectImageEventHandler(object sender, GetSelectImageEventArgs e);

	/// <summary>Asks which SelectImageList image a node shows; -1 shows none.</summary>
	public class GetSelectImageEventArgs : NodeEventArgs
	{
		public GetSelectImageEventArgs(TreeListNode node, int nodeImageIndex) : base(node) { NodeImageIndex = nodeImageIndex; }

		public int NodeImageIndex { get; set; }
	}

	public delegate void FilterNodeEventHandler(object sender, FilterNodeEventArgs e);

	/// <summary>Raised for each node after loading when filtering is on; a handler sets Node.Visible and Handled.</summary>
	public class FilterNodeEventArgs : NodeEventArgs
	{
		public FilterNodeEventArgs(TreeListNode node) : base(node) { }

		public bool Handled { get; set; }
	}

	public enum HitInfoType { None, Row, Button, SelectImage, Cell }

	/// <summary>What is under a point: the node, and the column when it is a cell.</summary>
	public class TreeListHitInfo
	{
		public HitInfoType HitInfoType { get; internal set; }
		public TreeListNode Node { get; internal set; }
		public TreeListColumn Column { get; internal set; }
	}

	public class TreeListOptionsBehavior
	{
		public bool EnableFiltering { get; set; }
	}

	/// <summary>Menu settings; this tree list has no column or footer menus.</summary>
	public class TreeListOptionsMenu
	{
		public TreeListOptionsMenu() { EnableColumnMenu = EnableFooterMenu = true; }

		public bool EnableColumnMenu { get; set; }
		public bool EnableFooterMenu { get; set; }
	}

	/// <summary>Whether the focused cell and row get their own appearance; the focused row is drawn with SelectedRow.</summary>
	public class TreeListOptionsSelection
	{
		public TreeListOptionsSelection() { EnableAppearanceFocusedCell = EnableAppearanceFocusedRow = true; }

		public bool EnableAppearanceFocusedCell { get; set; }
		public bool EnableAppearanceFocusedRow { get; set; }
	}

	public class TreeListOptionsView
	{
		public TreeListOptionsView() { ShowColumns = ShowHorzLines = ShowIndicator = ShowVertLines = true; }

		public bool ShowColumns { get; set; }
		public bool ShowHorzLines { get; set; }
		public bool ShowIndicator { get; set; }
		public bool ShowVertLines { get; set; }
	}

	public class TreeListAppearanceCollection
	{
		readonly AppearanceObject fixedLine = new AppearanceObject(), selectedRow = new AppearanceObject();

		public AppearanceObject FixedLine { get { return fixedLine; } }
		public AppearanceObject SelectedRow { get { return selectedRow; } }
	}

	public class TreeList : ScrollableControl, ISupportInitialize
	{
		const string KeyField = "ID", ParentField = "ParentID";
		const int Indent = 16;
		readonly TreeListNodes nodes = new TreeListNodes();
		readonly List<TreeListNode> allNodes = new List<TreeListNode>();
		readonly List<TreeListNode> rows = new List<TreeListNode>();
		readonly TreeListColumnCollection columns;
		readonly TreeListAppearanceCollection appearance = new TreeListAppearanceCollection();
		readonly TreeListOptionsBehavior optionsBehavior = new TreeListOptionsBehavior();
		readonly TreeListOptionsMenu optionsMenu = new TreeListOptionsMenu();
		readonly TreeListOptionsSelection optionsSelection = new TreeListOptionsSelection();
		readonly TreeListOptionsView optionsView = new TreeListOptionsView();
		object dataSource, selectImageList;
		TreeListNode focusedNode;
		int initCount;
		bool loading;

		public TreeList()
		{
			columns = new TreeListColumnCollection(this);
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
				| ControlStyles.Selectable | ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);
			BackColor = SystemColors.Window;
			AutoScroll = true;
		}

		public TreeListColumnCollection Columns { get { return columns; } }
		public TreeListNodes Nodes { get { return nodes; } }
		public TreeListAppearanceCollection Appearance { get { return appearance; } }
		public TreeListOptionsBehavior OptionsBehavior { get { return optionsBehavior; } }
		public TreeListOptionsMenu OptionsMenu { get { return optionsMenu; } }
		public TreeListOptionsSelection OptionsSelection { get { return optionsSelection; } }
		public TreeListOptionsView OptionsView { get { return optionsView; } }

		/// <summary>The ImageList whose images the nodes show before their cells.</summary>
		public object SelectImageList { get { return selectImageList; } set { selectImageList = value; UpdateRows(); } }

		public int AllNodesCount { get { return allNodes.Count; } }

		/// <summary>The node made from the id-th row of the data source, or null.</summary>
		public TreeListNode FindNodeByID(int id)
		{
			return id >= 0 && id < allNodes.Count ? allNodes[id] : null;
		}

		public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
		public event EventHandler NodesReloaded;
		public event BeforeFocusNodeEventHandler BeforeFocusNode;
		public event FocusedNodeChangedEventHandler FocusedNodeChanged;
		public event NodeEventHandler AfterFocusNode;
		public event GetSelectImageEventHandler GetSelectImage;
		public event CustomDrawNodeImagesEventHandler CustomDrawNodeImages;
		public event FilterNodeEventHandler FilterNode;

		[DefaultValue(null), AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			get { return dataSource; }
			set
			{
				dataSource = value;
				if (initCount == 0) LoadNodes();
			}
		}

		public void BeginInit() { initCount++; }

		public void EndInit()
		{
			if (initCount > 0 && --initCount == 0) LoadNodes();
		}

		void LoadNodes()
		{
			TreeListNode oldFocus = focusedNode;
			focusedNode = null;
			nodes.List.Clear();
			allNodes.Clear();
			loading = true;
			try
			{
				IList list = dataSource == null ? null : ListBindingHelper.GetList(dataSource) as IList;
				if (list != null)
				{
					PropertyDescriptorCollection props = ListBindingHelper.GetListItemProperties(dataSource);
					PropertyDescriptor key = props.Find(KeyField, true), parent = props.Find(ParentField, true);
					Dictionary<object, TreeListNode> byKey = new Dictionary<object, TreeListNode>();
					foreach (object row in list)
					{
						TreeListNode node = new TreeListNode(this, allNodes.Count, row, props);
						allNodes.Add(node);
						object k = key != null ? key.GetValue(row) : null;
						if (k != null && !(k is DBNull) && !byKey.ContainsKey(k)) byKey.Add(k, node);
					}
					foreach (TreeListNode node in allNodes)
					{
						object p = parent != null ? parent.GetValue(node.Row) : null;
						TreeListNode parentNode;
						if (p != null && byKey.TryGetValue(p, out parentNode) && parentNode != node)
						{
							node.ParentNode = parentNode;
							parentNode.Nodes.List.Add(node);
						}
						else
							nodes.List.Add(node);
					}
					if (optionsBehavior.EnableFiltering && FilterNode != null)
						foreach (TreeListNode node in allNodes)
							FilterNode(this, new FilterNodeEventArgs(node));
				}
			}
			finally { loading = false; }
			UpdateRows();
			if (NodesReloaded != null) NodesReloaded(this, EventArgs.Empty);
			if (oldFocus != null && FocusedNodeChanged != null) FocusedNodeChanged(this, new FocusedNodeChangedEventArgs(oldFocus, null));
		}

		/// <summary>Rebuilds the list of shown rows after nodes were expanded, collapsed, shown or hidden.</summary>
		internal void UpdateRows()
		{
			if (loading) return;
			rows.Clear();
			AddRows(nodes);
			AutoScrollMinSize = new Size(0, HeaderHeight + rows.Count * RowHeight);
			Invalidate();
		}

		void AddRows(TreeListNodes list)
		{
			foreach (TreeListNode node in list)
			{
				if (!node.Visible) continue;
				rows.Add(node);
				if (node.Expanded) AddRows(node.Nodes);
			}
		}

		internal void OnNodeCollapsed(TreeListNode node)
		{
			for (TreeListNode n = focusedNode != null ? focusedNode.ParentNode : null; n != null; n = n.ParentNode)
				if (n == node) { FocusedNode = node; break; }
		}

		/// <summary>
		/// The focused node. Setting it asks BeforeFocusNode, then expands its parents, scrolls it into
		/// view and raises FocusedNodeChanged and AfterFocusNode.
		/// </summary>
		[Browsable(false)]
		public TreeListNode FocusedNode
		{
			get { return focusedNode; }
			set
			{
				if (value == focusedNode || (value != null && value.TreeList != this)) return;
				TreeListNode old = focusedNode;
				if (value != null)
				{
					BeforeFocusNodeEventArgs e = new BeforeFocusNodeEventArgs(old, value);
					if (BeforeFocusNode != null) BeforeFocusNode(this, e);
					if (!e.CanFocus) return;
				}
				focusedNode = value;
				if (value != null) MakeVisible(value);
				Invalidate();
				if (FocusedNodeChanged != null) FocusedNodeChanged(this, new FocusedNodeChangedEventArgs(old, value));
				if (value != null && AfterFocusNode != null) AfterFocusNode(this, new NodeEventArgs(value));
			}
		}

		void MakeVisible(TreeListNode node)
		{
			for (TreeListNode p = node.ParentNode; p != null; p = p.ParentNode)
				p.SetExpanded(true);
			UpdateRows();
			int i = rows.IndexOf(node);
			if (i < 0) return;
			int top = i * RowHeight, scroll = -AutoScrollPosition.Y, view = ClientSize.Height - HeaderHeight;
			if (top < scroll) AutoScrollPosition = new Point(0, top);
			else if (top + RowHeight > scroll + view) AutoScrollPosition = new Point(0, top + RowHeight - view);
		}

		public void InvalidateNode(TreeListNode node)
		{
			int i = rows.IndexOf(node);
			if (i >= 0) Invalidate(RowBounds(i));
		}

		#region Layout

		Size ImageSize
		{
			get
			{
				ImageList images = selectImageList as ImageList;
				return images != null ? images.ImageSize : Size.Empty;
			}
		}

		int RowHeight { get { return Math.Max(Font.Height + 4, ImageSize.Height + 2); } }
		int HeaderHeight { get { return optionsView.ShowColumns ? Font.Height + 6 : 0; } }
		int IndicatorWidth { get { return optionsView.ShowIndicator ? 14 : 0; } }

		Rectangle RowBounds(int index)
		{
			return new Rectangle(0, HeaderHeight + index * RowHeight + AutoScrollPosition.Y, ClientSize.Width, RowHeight);
		}

		int RowAt(int y)
		{
			if (y < HeaderHeight) return -1;
			int i = (y - HeaderHeight - AutoScrollPosition.Y) / RowHeight;
			return i >= 0 && i < rows.Count ? i : -1;
		}

		Rectangle ColumnBounds(int index)
		{
			int width = (ClientSize.Width - IndicatorWidth) / Math.Max(1, columns.Count);
			return new Rectangle(IndicatorWidth + index * width, 0, width, 0);
		}

		/// <summary>The expand button, image and cell start of a shown row.</summary>
		void GetRowParts(int index, out Rectangle button, out Rectangle image, out int cellLeft)
		{
			Rectangle row = RowBounds(index);
			button = new Rectangle(IndicatorWidth + rows[index].Level * Indent, row.Top, Indent, row.Height);
			Size size = ImageSize;
			image = new Rectangle(button.Right, row.Top + (row.Height - size.Height) / 2, size.Width, size.Height);
			cellLeft = image.Right + (size.Width > 0 ? 2 : 0);
		}

		public TreeListHitInfo CalcHitInfo(Point pt)
		{
			TreeListHitInfo hi = new TreeListHitInfo();
			int i = RowAt(pt.Y);
			if (i < 0 || pt.X < 0 || pt.X >= ClientSize.Width) return hi;
			hi.Node = rows[i];
			Rectangle button, image;
			int cellLeft;
			GetRowParts(i, out button, out image, out cellLeft);
			if (button.Contains(pt) && hi.Node.HasShownChildren) hi.HitInfoType = HitInfoType.Button;
			else if (image.Width > 0 && pt.X >= image.Left && pt.X < image.Right) hi.HitInfoType = HitInfoType.SelectImage;
			else if (pt.X >= cellLeft)
			{
				for (int c = 0; c < columns.Count; c++)
				{
					Rectangle col = ColumnBounds(c);
					if (pt.X >= col.Left && pt.X < col.Right) hi.Column = columns[c];
				}
				hi.HitInfoType = hi.Column != null ? HitInfoType.Cell : HitInfoType.Row;
			}
			else hi.HitInfoType = HitInfoType.Row;
			return hi;
		}

		#endregion
		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			using (GraphicsCache cache = new GraphicsCache(g))
			{
				for (int i = Math.Max(0, RowAt(Math.Max(e.ClipRectangle.Top, HeaderHeight))); i < rows.Count; i++)
				{
					Rectangle row = RowBounds(i);
					if (row.Top > e.ClipRectangle.Bottom) break;
					if (row.Bottom >= HeaderHeight) DrawRow(g, cache, i, row);
				}
				if (optionsView.ShowColumns)
				{
					for (int c = 0; c < columns.Count; c++)
					{
						Rectangle col = ColumnBounds(c);
						Rectangle header = new Rectangle(col.Left, 0, col.Width, HeaderHeight);
						ControlPaint.DrawButton(g, header, ButtonState.Normal);
						TextRenderer.DrawText(g, columns[c].Caption.Length > 0 ? columns[c].Caption : columns[c].FieldName, Font, header, ForeColor,
							TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
					}
				}
			}
		}

		void DrawRow(Graphics g, GraphicsCache cache, int index, Rectangle row)
		{
			TreeListNode node = rows[index];
			bool focused = node == focusedNode;
			Rectangle button, image;
			int cellLeft;
			GetRowParts(index, out button, out image, out cellLeft);

			if (optionsView.ShowIndicator)
			{
				Rectangle indicator = new Rectangle(0, row.Top, IndicatorWidth, row.Height);
				g.FillRectangle(cache.GetSolidBrush(SystemColors.Control), indicator);
				if (focused)
				{
					int cy = row.Top + row.Height / 2;
					g.FillPolygon(cache.GetSolidBrush(SystemColors.ControlText), new Point[] { new Point(4, cy - 4), new Point(8, cy), new Point(4, cy + 4) });
				}
			}

			if (node.HasShownChildren)
			{
				Rectangle box = new Rectangle(button.Left + (button.Width - 9) / 2, button.Top + (button.Height - 9) / 2, 8, 8);
				g.FillRectangle(cache.GetSolidBrush(SystemColors.Window), box);
				g.DrawRectangle(SystemPens.ControlDark, box);
				g.DrawLine(SystemPens.ControlText, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
				if (!node.Expanded) g.DrawLine(SystemPens.ControlText, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
			}

			if (image.Width > 0)
			{
				GetSelectImageEventArgs si = new GetSelectImageEventArgs(node, -1);
				if (GetSelectImage != null) GetSelectImage(this, si);
				CustomDrawNodeImagesEventArgs cd = new CustomDrawNodeImagesEventArgs(node, cache, image, si.NodeImageIndex);
				if (CustomDrawNodeImages != null) CustomDrawNodeImages(this, cd);
				ImageList images = (ImageList)selectImageList;
				if (!cd.Handled && cd.SelectImageIndex >= 0 && cd.SelectImageIndex < images.Images.Count)
					images.Draw(g, image.Location, cd.SelectImageIndex);
			}

			for (int c = 0; c < columns.Count; c++)
			{
				Rectangle col = ColumnBounds(c);
				int left = c == 0 ? Math.Max(col.Left, cellLeft) : col.Left;
				Rectangle cell = new Rectangle(left, row.Top, Math.Max(0, col.Right - left), row.Height);
				AppearanceObject a = new AppearanceObject();
				if (focused)
				{
					AppearanceObject selected = appearance.SelectedRow;
					a.BackColor = selected.Options.UseBackColor ? selected.BackColor : SystemColors.Highlight;
					a.ForeColor = selected.Options.UseForeColor ? selected.ForeColor : SystemColors.HighlightText;
				}
				GetCustomNodeCellStyleEventArgs cs = new GetCustomNodeCellStyleEventArgs(node, columns[c], a);
				if (NodeCellStyle != null) NodeCellStyle(this, cs);
				if (a.Options.UseBackColor) g.FillRectangle(cache.GetSolidBrush(a.BackColor), cell);
				object value = node.GetValue(columns[c].FieldName);
				TextRenderer.DrawText(g, value == null || value is DBNull ? string.Empty : value.ToString(), Font, cell,
					a.Options.UseForeColor ? a.ForeColor : ForeColor,
					TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
				if (optionsView.ShowVertLines) g.DrawLine(SystemPens.ControlLight, col.Right - 1, row.Top, col.Right - 1, row.Bottom - 1);
			}
			if (optionsView.ShowHorzLines) g.DrawLine(SystemPens.ControlLight, IndicatorWidth, row.Bottom - 1, row.Right, row.Bottom - 1);
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			Invalidate();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			Invalidate();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			UpdateRows();
		}

		#endregion
		#region Mouse and keys

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (!Focused) Focus();
			TreeListHitInfo hi = CalcHitInfo(e.Location);
			if (hi.Node == null) return;
			if (hi.HitInfoType == HitInfoType.Button) hi.Node.Expanded = !hi.Node.Expanded;
			else FocusedNode = hi.Node;
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			TreeListHitInfo hi = CalcHitInfo(PointToClient(MousePosition));
			if (hi.Node != null && hi.HitInfoType != HitInfoType.Button && hi.Node.HasShownChildren)
				hi.Node.Expanded = !hi.Node.Expanded;
			base.OnDoubleClick(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.Home: case Keys.End: return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			int i = focusedNode != null ? rows.IndexOf(focusedNode) : -1;
			switch (e.KeyCode)
			{
				case Keys.Down: MoveFocus(i + 1, 1); break;
				case Keys.Up: MoveFocus(i < 0 ? 0 : i - 1, -1); break;
				case Keys.Home: MoveFocus(0, 1); break;
				case Keys.End: MoveFocus(rows.Count - 1, -1); break;
				case Keys.Right:
				case Keys.Add:
					if (focusedNode != null) focusedNode.Expanded = true;
					break;
				case Keys.Left:
				case Keys.Subtract:
					if (focusedNode == null) break;
					if (focusedNode.Expanded && focusedNode.HasShownChildren) focusedNode.Expanded = false;
					else if (e.KeyCode == Keys.Left && focusedNode.ParentNode != null) FocusedNode = focusedNode.ParentNode;
					break;
			}
		}

		/// <summary>Focuses the first row from index on, going by step, that may take the focus.</summary>
		void MoveFocus(int index, int step)
		{
			for (; index >= 0 && index < rows.Count; index += step)
			{
				FocusedNode = rows[index];
				if (focusedNode == rows[index]) return;
			}
		}

		#endregion
	}
}

namespace DevExpress.XtraTreeList.Nodes
{
	/// <summary>A node made from one data source row.</summary>
	public class TreeListNode
	{
		readonly PropertyDescriptorCollection props;
		readonly TreeListNodes nodes = new TreeListNodes();
		bool expanded, visible = true;

		internal TreeListNode(TreeList treeList, int id, object row, PropertyDescriptorCollection props)
		{
			TreeList = treeList;
			Id = id;
			Row = row;
			this.props = props;
		}

		/// <summary>The index of the node's row in the data source.</summary>
		public int Id { get; private set; }

		internal TreeList TreeList { get; private set; }
		internal object Row { get; private set; }
		internal TreeListNode ParentNode { get; set; }
		internal TreeListNodes Nodes { get { return nodes; } }

		internal int Level
		{
			get
			{
				int level = 0;
				for (TreeListNode p = ParentNode; p != null; p = p.ParentNode) level++;
				return level;
			}
		}

		public bool HasChildren { get { return nodes.List.Count > 0; } }

		internal bool HasShownChildren { get { return nodes.List.Exists(n => n.Visible); } }

		internal bool Expanded
		{
			get { return expanded; }
			set
			{
				if (!SetExpanded(value)) return;
				if (!value) TreeList.OnNodeCollapsed(this);
				TreeList.UpdateRows();
			}
		}

		internal bool SetExpanded(bool value)
		{
			if (expanded == value || (value && !HasChildren)) return false;
			expanded = value;
			return true;
		}

		/// <summary>Whether the node is shown; a filter hides a node, and its children with it, by clearing it.</summary>
		public bool Visible
		{
			get { return visible; }
			set
			{
				if (visible == value) return;
				visible = value;
				TreeList.UpdateRows();
			}
		}

		/// <summary>Expands the node and all the nodes under it.</summary>
		public void ExpandAll()
		{
			ExpandTree(this);
			TreeList.UpdateRows();
		}

		static void ExpandTree(TreeListNode node)
		{
			node.SetExpanded(true);
			foreach (TreeListNode child in node.nodes)
				ExpandTree(child);
		}

		/// <summary>The value of a field (a field name or a TreeListColumn) in the node's row; null when there is no such field.</summary>
		public object GetValue(object column)
		{
			TreeListColumn treeColumn = column as TreeListColumn;
			string field = treeColumn != null ? treeColumn.FieldName : column as string;
			PropertyDescriptor prop = field != null ? props.Find(field, true) : null;
			return prop != null ? prop.GetValue(Row) : null;
		}
	}

	/// <summary>The child nodes of a node, or the root nodes of a tree list.</summary>
	public class TreeListNodes : IEnumerable<TreeListNode>
	{
		internal readonly List<TreeListNode> List = new List<TreeListNode>();

		public IEnumerator<TreeListNode> GetEnumerator() { return List.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }
	}
}

namespace DevExpress.XtraTreeList.Columns
{
	/// <summary>A column: the field its cells show.</summary>
	public class TreeListColumn
	{
		readonly OptionsColumn optionsColumn = new OptionsColumn();
		string fieldName = string.Empty, caption = string.Empty;

		public string FieldName { get { return fieldName; } set { fieldName = value ?? string.Empty; } }
		public string Name { get; set; }
		public string Caption { get { return caption; } set { caption = value ?? string.Empty; } }
		public OptionsColumn OptionsColumn { get { return optionsColumn; } }
	}

	/// <summary>A column's permissions; this tree list neither edits, sorts nor moves columns.</summary>
	public class OptionsColumn
	{
		public OptionsColumn() { AllowEdit = AllowMove = AllowMoveToCustomizationForm = AllowSort = ShowInCustomizationForm = true; }

		public bool AllowEdit { get; set; }
		public bool AllowMove { get; set; }
		public bool AllowMoveToCustomizationForm { get; set; }
		public bool AllowSort { get; set; }
		public bool ReadOnly { get; set; }
		public bool ShowInCustomizationForm { get; set; }
	}

	public class TreeListColumnCollection : Collection<TreeListColumn>
	{
		readonly TreeList treeList;

		internal TreeListColumnCollection(TreeList treeList) { this.treeList = treeList; }

		public void AddRange(TreeListColumn[] columns)
		{
			foreach (TreeListColumn column in columns)
				Add(column);
		}

		protected override void InsertItem(int index, TreeListColumn item)
		{
			base.InsertItem(index, item);
			treeList.Invalidate();
		}
	}
}

namespace DevExpress.XtraTreeList.StyleFormatConditions
{
	/// <summary>Conditional cell formatting; no caller sets a condition, so it holds none.</summary>
	internal class StyleFormatConditionCollection
	{
	}
}
