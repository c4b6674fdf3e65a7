/*
 * Shows a tree of designs and reports which design the user picks. Populate collects project
 * designs through the static filter and library getter and binds the resulting table as the
 * DataSource. Each node's "Design" field decides how it behaves: only nodes holding a Design can
 * take focus, be hot-tracked or fire NodeDoubleClick, and they are drawn with that design's icon.
 * A focus change stores the node's design in _selectedDesign, raises DesignSelected when it is
 * non-null, and then forwards the tree's own event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.StyleFormatConditions;
using Autodesk.Intent;
using Autodesk.Intent.Utils;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.DevXUtils;
using Autodesk.Intent.Common.UI.Config;
using Autodesk.Intent.Common.UI.Dialogs;
using System.Runtime.CompilerServices;

namespace Autodesk.Intent.Common.UI.Controls
{
	public class TreeDesigns : UserControl, ISupportInitialize
	{
		public TreeDesigns() { InitializeComponent(); }

		#region AfterFocusNode

		[Category("Nodes"), Description("Fires in response to focus being moved between nodes.")]
		public event NodeEventHandler AfterFocusNode;
		private void treeDesigns_AfterFocusNode(object sender, NodeEventArgs e)
		{
			NodeEventHandler handler = AfterFocusNode;
			if (handler != null) handler(sender, e);
		}

		#endregion
		#region FocusedNodeChanged

		[Category("Property Changed"), Description("Fires immediately after changing the focused node.")]
		public event FocusedNodeChangedEventHandler FocusedNodeChanged;
		private void treeDesigns_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			// Reads the design from the new node; a node without one sets _selectedDesign to null,
			// and then DesignSelected is not raised.
			_selectedDesign = GetNodeDesign(((NodeEventArgs)e).Node);

			if (this._selectedDesign != null)
			{
				this.OnDesignSelected();
			}

			FocusedNodeChangedEventHandler handler = FocusedNodeChanged;
			if (handler != null) handler(sender, e);
		}

		#endregion
		#region DataSource

		[Category("Data"), DefaultValue(""), Description("Gets or sets the object used as the data source for the current TreeList control."), AttributeProvider(typeof(IListSource))]
		public object DataSource { get { return this.treeList1.DataSource; } set { this.treeList1.DataSource = value; } }

		#endregion
		#region NodeDoubleClick

		public event NodeEventHandler NodeDoubleClick;
		/// <summary>
		/// Uses the focused node, not the node under the pointer, so a double-click acts on
		/// whatever node last took focus.
		/// </summary>
		private void treeList1_DoubleClick(object sender, EventArgs e)
		{
			TreeListNode node = treeList1.FocusedNode;
			if (GetNodeDesign(node) == null)
				return;

			NodeEventHandler handler = NodeDoubleClick;
			if (handler != null) handler(sender, new NodeEventArgs(node));
		}

		#endregion
		#region Columns

		[DevExpress.Utils.Serializing.XtraSerializableProperty(true, true, true), Browsable(false)]
		public TreeListColumnCollection Columns { get { return this.treeList1.Columns; } }

		#endregion

		#region Helper Methods

		/// <summary>
		/// Returns null for a null node or when the node's "Design" value is missing or not a
		/// Design.
		/// </summary>
		static Design GetNodeDesign(TreeListNode node)
		{
			if (node == null)
				return null;

			return node.GetValue("Design") as Design;
		}

		#endregion

		#region Node Image Handling

		/// <summary>
		/// Draws a custom node image.
		/// </summary>
		private void treeDesigns_CustomDrawNodeImages(object sender, CustomDrawNodeImagesEventArgs e)
		{
			Design design = GetNodeDesign(e.Node);
			Icon icon = design != null ? design.Icon : null;

			// A null icon is passed on for non-design nodes, and setting Handled stops the tree
			// list from drawing its default image.
			TreeListUtil.DrawCustomNodeImage(icon, e);
			e.Handled = true;
		}

		#endregion
		#region NodesReloaded -> ExpandAll

		private void treeDesigns_NodesReloaded(object sender, EventArgs e)
		{
			// Only root nodes are visited, but ExpandAll opens each root's whole subtree, so every
			// level is open after each reload.
			foreach (TreeListNode node in this.treeList1.Nodes)
			{
				if (node.HasChildren)
					node.ExpandAll();
			}
		}

		#endregion
		#region BeforeFocusNode -> CanFocus

		private void treeDesigns_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
		{
			// Vetoes focus on nodes with no design, so keyboard and mouse focus can only land on
			// design nodes.
			e.CanFocus = GetNodeDesign(e.Node) != null;
		}

		#endregion
		#region Hot Track

		static bool ShouldHotTrackNode(TreeListNode node)
		{
			return GetNodeDesign(node) != null;
		}

		/// <summary>
		/// Node painted with the hot-track colours, or null when none is; NodeCellStyle reads it on
		/// each repaint.
		/// </summary>
		TreeListNode hotTrackNode = null;
		private void treeList1_MouseMove(object sender, MouseEventArgs e)
		{
			TreeList list = sender as TreeList;
			TreeListHitInfo hi = list.CalcHitInfo(e.Location);

			// Moving onto a cell of a different design node repaints both the old and the new
			// node. A cell of a non-design node matches neither branch, so the previous highlight
			// stays.
			if (hi.HitInfoType == HitInfoType.Cell && hi.Node != hotTrackNode && ShouldHotTrackNode(hi.Node))
			{
				if (hotTrackNode != null) list.InvalidateNode(hotTrackNode);
				hotTrackNode = hi.Node;
				list.InvalidateNode(hotTrackNode);
			}
			else if (hi.HitInfoType != HitInfoType.Cell && hotTrackNode != null)
			{
				// Clears the field before invalidating so the repaint of that node no longer sees
				// it as hot.
				TreeListNode node = hotTrackNode;
				hotTrackNode = null;
				list.InvalidateNode(node);
			}
		}
		private void treeList1_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
		{
			if (e.Node == hotTrackNode)
			{
				e.Appearance.BackColor = SystemColors.Highlight;
				e.Appearance.ForeColor = SystemColors.HighlightText;
			}
		}

		#endregion

		#region DesignSelected

		public event EventHandler<DesignSelectedEventArgs> DesignSelected;
		private void OnDesignSelected()
		{
			// The event arguments carry the design stored at the moment of raising.
			EventUtil.RaiseEvent<TreeDesigns, DesignSelectedEventArgs>(DesignSelected, this, new DesignSelectedEventArgs(this._selectedDesign));
		}

		#endregion

		/// <summary>
		/// Unlike setting SelectedDesign directly, this also raises DesignSelected, even for null,
		/// and it does not move focus in the tree.
		/// </summary>
		public void SelectDesign(Design design)
		{
			this.SelectedDesign = design;
			this.OnDesignSelected();
		}

		/// <summary>
		/// Populates this control.
		/// </summary>
		/// <remarks>
		/// The <see cref="PopulateDesignFilter"/> and <see cref="ProjectLibraries"/> static properties must be set prior to calling this method.
		/// </remarks>
		public void Populate()
		{
			// Both statics are shared by every instance, so they must be set before any control is
			// populated.
			if (TreeDesigns.PopulateDesignFilter == null || TreeDesigns.ProjectLibraries == null)
			{
				throw new InvalidOperationException("The TreeDesigns control was improperly initialized during initialization.");
			}

			LibraryDataTable table = null;

			try
			{
				// ProjectLibraries is invoked here, so the libraries are read at each Populate
				// call.
				ProjectDesignsFunctionsCollection designFunctions = ProjectDesignsFunctionsCollection.Collect(
					true,
					TreeDesigns.PopulateDesignFilter,
					null,
					TreeDesigns.ProjectLibraries()
				);

				table = ProjectDesignsTable.GetDataTable(designFunctions);
			}
			catch (IntentException ex)
			{
				CADHost.EPrintf(ex.Message);
				SystemMessagesForm.ShowForm(true);
			}

			this.DataSource = table;
		}

		/// <summary>
		/// Setting this only stores the value; use SelectDesign to also notify listeners.
		/// </summary>
		public Design SelectedDesign
		{
			get { return this._selectedDesign; }
			set { this._selectedDesign = value; }
		}
		private Design _selectedDesign;

		public static Predicate<Design> PopulateDesignFilter { get; set; }
		public static LibraryDefinitionCollectionGetter ProjectLibraries { get; set; }

		#region ISupportInitialize Members

		/// <summary>
		/// Forwards to the inner tree list so batched designer initialisation applies to it.
		/// </summary>
		public void BeginInit() { this.treeList1.BeginInit(); }
		public void EndInit() { this.treeList1.EndInit(); }

		#endregion

		#region Designer

		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraTreeList.Columns.TreeListColumn SystemDesignColumn;
		private System.Windows.Forms.ImageList imageList1;
		private DevExpress.XtraTreeList.TreeList treeList1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Binds the single column to "DisplayName", hides headers, grid lines and the indicator,
		/// and attaches every handler in this class.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeDesigns));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
			this.SystemDesignColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.imageList1, "imageList1");
			this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// treeList1
			// 
			this.treeList1.Appearance.FixedLine.BackColor = System.Drawing.Color.Transparent;
			this.treeList1.Appearance.FixedLine.BackColor2 = System.Drawing.Color.Transparent;
			this.treeList1.Appearance.FixedLine.BorderColor = System.Drawing.Color.Transparent;
			this.treeList1.Appearance.FixedLine.Options.UseBackColor = true;
			this.treeList1.Appearance.FixedLine.Options.UseBorderColor = true;
			this.treeList1.Appearance.SelectedRow.BackColor = System.Drawing.SystemColors.Highlight;
			this.treeList1.Appearance.SelectedRow.BorderColor = System.Drawing.SystemColors.HighlightText;
			this.treeList1.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.treeList1.Appearance.SelectedRow.Options.UseBackColor = true;
			this.treeList1.Appearance.SelectedRow.Options.UseBorderColor = true;
			this.treeList1.Appearance.SelectedRow.Options.UseForeColor = true;
			this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			this.SystemDesignColumn});
			resources.ApplyResources(this.treeList1, "treeList1");
			this.treeList1.Name = "treeList1";
			this.treeList1.OptionsBehavior.EnableFiltering = true;
			this.treeList1.OptionsMenu.EnableColumnMenu = false;
			this.treeList1.OptionsMenu.EnableFooterMenu = false;
			this.treeList1.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.treeList1.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.treeList1.OptionsView.ShowColumns = false;
			this.treeList1.OptionsView.ShowHorzLines = false;
			this.treeList1.OptionsView.ShowIndicator = false;
			this.treeList1.OptionsView.ShowVertLines = false;
			this.treeList1.SelectImageList = this.imageList1;
			this.treeList1.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.treeList1_NodeCellStyle);
			this.treeList1.NodesReloaded += new System.EventHandler(this.treeDesigns_NodesReloaded);
			this.treeList1.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this.treeDesigns_AfterFocusNode);
			this.treeList1.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeDesigns_FocusedNodeChanged);
			this.treeList1.CustomDrawNodeImages += new DevExpress.XtraTreeList.CustomDrawNodeImagesEventHandler(this.treeDesigns_CustomDrawNodeImages);
			this.treeList1.BeforeFocusNode += new DevExpress.XtraTreeList.BeforeFocusNodeEventHandler(this.treeDesigns_BeforeFocusNode);
			this.treeList1.DoubleClick += new System.EventHandler(this.treeList1_DoubleClick);
			this.treeList1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeList1_MouseMove);
			// 
			// SystemDesignColumn
			// 
			this.SystemDesignColumn.FieldName = "DisplayName";
			this.SystemDesignColumn.Name = "SystemDesignColumn";
			this.SystemDesignColumn.OptionsColumn.AllowEdit = false;
			this.SystemDesignColumn.OptionsColumn.AllowMove = false;
			this.SystemDesignColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.SystemDesignColumn.OptionsColumn.AllowSort = false;
			this.SystemDesignColumn.OptionsColumn.ReadOnly = true;
			this.SystemDesignColumn.OptionsColumn.ShowInCustomizationForm = false;
			resources.ApplyResources(this.SystemDesignColumn, "SystemDesignColumn");
			// 
			// TreeDesigns
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.treeList1);
			this.Name = "TreeDesigns";
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
		#endregion
	}
}
