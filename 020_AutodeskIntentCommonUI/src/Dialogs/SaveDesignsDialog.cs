using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Intent.Common.UI.Config;

namespace Autodesk.Intent.Common.UI.Dialogs
{
	/// <summary>
	/// Lists the changed designs and functions, all checked; on OK the checked ones are to be
	/// saved and the others ignored (DesignsToSave / DesignsToIgnore, FunctionsToSave /
	/// FunctionsToIgnore).
	/// </summary>
	public class SaveDesignsDialog : CommonModalDialog
	{
		private Label promptLabel;
		private CheckedListBox itemsListBox;

		public SaveDesignsDialog(ProjectDesignsFunctionsCollection collection)
		{
			if (collection == null)
				throw new ArgumentNullException("collection");
			InitializeComponent();
			foreach (Design design in collection.Designs)
				itemsListBox.Items.Add(design, true);
			foreach (Function function in collection.Functions)
				itemsListBox.Items.Add(function, true);
		}

		public IList<Design> DesignsToSave { get { return GetItems<Design>(true); } }
		public IList<Design> DesignsToIgnore { get { return GetItems<Design>(false); } }
		public IList<Function> FunctionsToSave { get { return GetItems<Function>(true); } }
		public IList<Function> FunctionsToIgnore { get { return GetItems<Function>(false); } }

		private IList<T> GetItems<T>(bool isChecked) where T : class
		{
			List<T> items = new List<T>();
			for (int i = 0; i < itemsListBox.Items.Count; i++)
			{
				T item = itemsListBox.Items[i] as T;
				if (item != null && itemsListBox.GetItemChecked(i) == isChecked)
					items.Add(item);
			}
			return items;
		}

		private void InitializeComponent()
		{
			promptLabel = new Label();
			itemsListBox = new CheckedListBox();
			SuspendLayout();

			promptLabel.Name = "promptLabel";
			promptLabel.Location = new System.Drawing.Point(12, 9);
			promptLabel.Size = new Size(376, 32);
			promptLabel.Text = "These designs and functions have changed. Save the checked ones?";
			itemsListBox.Name = "itemsListBox";
			itemsListBox.CheckOnClick = true;
			itemsListBox.IntegralHeight = false;
			itemsListBox.Location = new System.Drawing.Point(12, 44);
			itemsListBox.Size = new Size(376, 170);

			ClientSize = new Size(400, 260);
			Controls.Add(itemsListBox);
			Controls.Add(promptLabel);
			Name = "SaveDesignsDialog";
			Text = "Save Designs";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
