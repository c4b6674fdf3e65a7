namespace Autodesk.Intent.Common.UI {
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Windows.Forms;
	using Autodesk.Intent.Utils;

	/// <summary>
	/// Implements a non-modal window that is used to view (or otherwise display)
	/// the value of a particular rule.
	/// </summary>
	public class DataViewerDialog : CommonForm {
		/// <summary>
		/// Throws on any null argument. With reuseExistingWindow, an already open viewer for the
		/// same rule is brought to the front instead of opening another.
		/// </summary>
		public static void ShowViewer(RefChain partRefChain, string ruleName, Value value, bool reuseExistingWindow) {

			if (partRefChain == null) {
				throw new ArgumentNullException("partRefChain");
			}
			else if (ruleName == null) {
				throw new ArgumentNullException("ruleName");
			}
			else if (value == null) {
				throw new ArgumentNullException("value");
			}

			// reuse an existing viewer for this rule if requested
			RefChain ruleRefChain = partRefChain + ruleName;
			List<DataViewerDialog> viewers;
			if (reuseExistingWindow && ViewerDialogs.ContainsKey(ruleRefChain)) {
				viewers = ViewerDialogs[ruleRefChain];
				// Lists are never removed from the dictionary when their viewers close, so a key
				// can map to an empty list.
				if (viewers.Count > 0) {
					viewers[0].Activate();
					return;
				}
			}

			// create a new thread to show the viewer inside of (the approach recommended
			//   when creating modeless dialogs)
			ViewerData viewerData = new ViewerData(ruleRefChain, value);

			// let an external handler show the dialog if one is registered
			if (UISettings.ShowModelessDialogHandler == null) {
				CreateViewerThread().Start(viewerData);
			}
			else {
				// With a handler registered, the dialog is built on the calling thread and the
				// handler decides how to show it.
				DataViewerDialog dialog = CreateViewerDialog(viewerData);
				UISettings.ShowModelessDialog(dialog);
			}
		}
		
		public static void CloseAllViewers() {
			CloseAllViewers(null);
		}

		/// <summary>
		/// A null prefix closes every viewer. Otherwise a key matches when its first
		/// refPrefix.Count entries equal the prefix, so a part's chain also closes the viewers of
		/// rules below it.
		/// </summary>
		public static void CloseAllViewers(RefChain refPrefix) {
			// iterate through the dialogs
			List<DataViewerDialog> viewersToClose = new List<DataViewerDialog>();
			foreach (KeyValuePair<RefChain, List<DataViewerDialog>> kvp in ViewerDialogs) {
				// check to see if this is the prefix provided if it was provided
				if (refPrefix == null || kvp.Key.FirstN(refPrefix.Count) == refPrefix) {
					viewersToClose.AddRange(kvp.Value);
				}
			}

			// we copy the list of viewers to close above, because the underlying collections
			//   are manipulated on Close; we can't modify a collection during a foreach, so
			//   we just use a different collection instead
			foreach (DataViewerDialog viewerDialog in viewersToClose) {
				if (viewerDialog.InvokeRequired) {
					viewerDialog.BeginInvoke(new MethodInvoker(viewerDialog.Close));
				}
				else {
					viewerDialog.Close();
				}
			}
		}

		private static Thread CreateViewerThread() {
			Thread viewerThread = new Thread(new ParameterizedThreadStart(DataViewerDialog.ShowViewer));
			// A background thread does not keep the process alive after the main threads end.
			viewerThread.IsBackground = true;

			return viewerThread;
		}

		/// <summary>
		/// Runs on the viewer's own thread. Application.Run gives the form a message loop there and
		/// returns when it closes.
		/// </summary>
		private static void ShowViewer(object viewerDataObject) {
			ViewerData viewerData = viewerDataObject as ViewerData;

			// run the form's message loop on this thread
			DataViewerDialog viewerDialog = CreateViewerDialog(viewerData);
			// Null for values with no viewer type, in which case nothing is shown and the thread
			// ends.
			if (viewerDialog != null) {
				Application.Run(viewerDialog);
			}
		}

		private static DataViewerDialog CreateViewerDialog(ViewerData viewerData) {
			Type viewerType = GetDataViewerType(viewerData.Value);
			if (viewerType == null) {
				return null;
			}

			// pass in the ruleRefChain as the text for the viewer.
			DataViewerDialog viewerDialog = new DataViewerDialog(viewerType, viewerData.RuleRefChain);

			viewerDialog.ValueToDisplay = viewerData.Value;

			return viewerDialog;		}

		/// <summary>
		/// Gets a viewer type that can display the Value specified.
		/// </summary>
		public static Type GetDataViewerType(Value value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}

			// Only collections and strings have a viewer; every other type yields null.
			switch (value.DataType) {
				case DataType.List:
					return typeof(Autodesk.Intent.Common.UI.Controls.ListViewerControl);
				case DataType.String:
					return typeof(Autodesk.Intent.Common.UI.Controls.StringViewerControl);
			}

			return null;
		}

		/// <summary>
		/// Keyed by the full rule chain, the part chain plus the rule name. One rule can hold
		/// several windows when reuse is not requested.
		/// </summary>
		private static Dictionary<RefChain, List<DataViewerDialog>> ViewerDialogs =
			new Dictionary<RefChain, List<DataViewerDialog>>();

		#region privateclass ViewerData
		/// <summary>
		/// Defines the data needed to pass from one thread to another thread when
		/// displaying a viewer dialog in its own thread.
		/// </summary>
		private class ViewerData {
			public ViewerData(RefChain ruleRefChain, Value value) {
				m_ruleRefChain = ruleRefChain;
				m_value = value;
			}

			public RefChain RuleRefChain {
				get {
					return m_ruleRefChain;
				}
			}

			public Value Value {
				get {
					return m_value;
				}
			}

			readonly RefChain m_ruleRefChain;
			readonly Value m_value;
		}
		#endregion

		//Declared to stub out the designer, not intended for use by control consumers
		//  This constructor doesn't perform the appropriate window size setup
		public DataViewerDialog() {
			InitializeComponent();
		}
		
		// only called internally to setup a viewer
		// the text should be the entire RefChain of the rule
		private DataViewerDialog(Type viewerType, RefChain ruleRefChain) {
			InitializeComponent();

			// setup the window so that its size is preserved between invocations
			pws = new PersistWindowState(this);

			// Each viewer registers itself here and is removed again in OnClosed.
			if (viewerType != null) {
				SetupViewer(viewerType);

				// assign the text to read from the refChain
				this.Text = ruleRefChain.Last;

				// store the refChain to reference later
				m_ruleRefChain = ruleRefChain;

				List<DataViewerDialog> viewers;
				lock (ViewerDialogs) {
					if (!ViewerDialogs.TryGetValue(m_ruleRefChain, out viewers)) {
						viewers = new List<DataViewerDialog>();
						ViewerDialogs[m_ruleRefChain] = viewers;
					}
					viewers.Add(this);
				}

				// ButLast is the part chain, shown in the label; the title shows only the rule
				// name.
				partRefChainLabel.Text = m_ruleRefChain.ButLast.ToString();
				toolTip1.SetToolTip(partRefChainLabel, partRefChainLabel.Text);
			}
		}

		private void SetupViewer(Type viewerType) {
			// create the viewer instance
			m_viewerControl = (UserControl)Activator.CreateInstance(viewerType);

			// setup the display on the form
			viewerPanel.SuspendLayout();
			viewerPanel.Controls.Add(m_viewerControl);
			m_viewerControl.Dock = DockStyle.Fill;
			viewerPanel.ResumeLayout();
		}

		private Value ValueToDisplay {
			// Loads the value straight into the viewer control, so SetupViewer must already have
			// run.
			set {
				// store the value for later
				m_valueToDisplay = value;

				// do the binding if we have a viewer available
				LoadData();
			}
			get {
				return m_valueToDisplay;
			}
		}

		private void LoadData() {
			// A control that does not implement IValueViewer is left empty.
			IValueViewer iValueViewerControl = m_viewerControl as IValueViewer;
			if (iValueViewerControl == null) {
				return;
			}

			iValueViewerControl.LoadValue(m_valueToDisplay);
		}

		private void closeButton_Click(object sender, EventArgs e) {
			Close();
		}

		protected override void OnClosed(EventArgs e) {
			List<DataViewerDialog> viewers;
			// Viewers can close on their own threads, so removal is done under a lock on the
			// dictionary.
			lock (ViewerDialogs) {
				viewers = ViewerDialogs[m_ruleRefChain];
				viewers.Remove(this);
			}
			
			base.OnClosed(e);
		}

		private Value m_valueToDisplay;
		private UserControl m_viewerControl;

		private RefChain m_ruleRefChain;

		private PersistWindowState pws;

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.Panel viewerPanel;
		private System.Windows.Forms.Label partRefChainLabel;
		private System.Windows.Forms.ToolTip toolTip1;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataViewerDialog));
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.viewerPanel = new System.Windows.Forms.Panel();
			this.closeButton = new System.Windows.Forms.Button();
			this.partRefChainLabel = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.viewerPanel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.closeButton, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.partRefChainLabel, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.SetColumnSpan(this.viewerPanel, 2);
			// 
			// viewerPanel
			// 
			resources.ApplyResources(this.viewerPanel, "viewerPanel");
			this.viewerPanel.Name = "viewerPanel";
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.Name = "closeButton";
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// partRefChainLabel
			// 
			resources.ApplyResources(this.partRefChainLabel, "partRefChainLabel");
			this.partRefChainLabel.CausesValidation = false;
			this.partRefChainLabel.Name = "partRefChainLabel";
			// 
			// DataViewerDialog
			// 
			this.AcceptButton = this.closeButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.closeButton;
			this.Controls.Add(this.tableLayoutPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DataViewerDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	} /***END CLASS DATAVIEWERDIALOG***/
}
