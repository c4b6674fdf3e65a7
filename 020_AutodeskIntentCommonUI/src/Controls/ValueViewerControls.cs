using System.Globalization;
using System.Windows.Forms;

namespace Autodesk.Intent.Common.UI.Controls
{
	/// <summary>
	/// Shows the items of a list value, one row each: its (1-based) index and its formula.
	/// </summary>
	public class ListViewerControl : UserControl, IValueViewer
	{
		private readonly ListView listView = new ListView();

		public ListViewerControl()
		{
			listView.Name = "listView";
			listView.Dock = DockStyle.Fill;
			listView.View = View.Details;
			listView.FullRowSelect = true;
			listView.Columns.Add("#", 40);
			listView.Columns.Add("Value", 300);
			Controls.Add(listView);
			Name = "ListViewerControl";
		}

		public void LoadValue(Value value)
		{
			listView.BeginUpdate();
			listView.Items.Clear();
			Value[] items = value.ToList();
			for (int i = 0; i < items.Length; i++)
				listView.Items.Add(new ListViewItem(new string[] { (i + 1).ToString(CultureInfo.CurrentCulture), items[i].ToFormula() }));
			listView.EndUpdate();
		}
	}

	/// <summary>
	/// Shows the text of a string value, read-only, with its line breaks.
	/// </summary>
	public class StringViewerControl : UserControl, IValueViewer
	{
		private readonly TextBox textBox = new TextBox();

		public StringViewerControl()
		{
			textBox.Name = "textBox";
			textBox.Dock = DockStyle.Fill;
			textBox.Multiline = true;
			textBox.ReadOnly = true;
			textBox.ScrollBars = ScrollBars.Both;
			Controls.Add(textBox);
			Name = "StringViewerControl";
		}

		public void LoadValue(Value value)
		{
			textBox.Text = value.ToString();
		}
	}
}
