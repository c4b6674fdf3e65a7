using System;
using System.Windows.Forms;

namespace Autodesk.Intent.Common.UI.Controls
{
	/// <summary>
	/// The file chosen with a BrowseForFileButton.
	/// </summary>
	public class FileSelectedEventArgs : EventArgs
	{
		public FileSelectedEventArgs(string fileName)
		{
			FileName = fileName;
		}

		public string FileName { get; private set; }
	}

	/// <summary>
	/// A small "..." button, put beside a box whose value it helps to choose.
	/// </summary>
	public class EllipsisButton : Button
	{
		public EllipsisButton()
		{
			Text = "...";
			Size = new System.Drawing.Size(30, 23);
			UseVisualStyleBackColor = true;
		}
	}

	/// <summary>
	/// An ellipsis button that opens a file dialog: BeforeShowDialog lets the owner set the
	/// dialog's title, filter and folder, and FileSelected reports the file chosen.
	/// </summary>
	public class BrowseForFileButton : EllipsisButton
	{
		public string DialogTitle { get; set; }
		public string FileFilter { get; set; }
		public int FilterIndex { get; set; }
		public string InitialDirectory { get; set; }
		/// <summary>
		/// Owner of the file dialog; null for the button's form.
		/// </summary>
		public IWin32Window ParentWindow { get; set; }

		public event EventHandler BeforeShowDialog;
		public event EventHandler<FileSelectedEventArgs> FileSelected;

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			Autodesk.Intent.Utils.EventUtil.RaiseEvent(BeforeShowDialog, this, EventArgs.Empty);
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Title = DialogTitle;
				if (!string.IsNullOrEmpty(FileFilter))
					dialog.Filter = FileFilter;
				if (FilterIndex > 0)
					dialog.FilterIndex = FilterIndex;
				dialog.InitialDirectory = InitialDirectory;
				if (dialog.ShowDialog(ParentWindow ?? FindForm()) == DialogResult.OK)
					Autodesk.Intent.Utils.EventUtil.RaiseEvent(FileSelected, this, new FileSelectedEventArgs(dialog.FileName));
			}
		}
	}
}
