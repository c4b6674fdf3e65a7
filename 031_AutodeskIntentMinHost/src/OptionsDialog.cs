using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Autodesk.Intent.MinHost.Properties;

namespace Autodesk.Intent.MinHost {

	/// <summary>
	/// Edits the options: the folders of the search path and what the model tree shows. OK checks
	/// that the folders exist (offering to create a missing one), stores the options and applies
	/// the search path to the session.
	/// </summary>
	internal class OptionsDialog : Form {

		readonly Options options;
		readonly ListBox paths = new ListBox();
		readonly CheckBox[] flags;

		public OptionsDialog(Options options)
		{
			this.options = options;
			paths.Dock = DockStyle.Fill;
			paths.IntegralHeight = false;
			paths.Items.AddRange(options.SearchPath);

			Button browse = new Button();
			browse.Image = Resources.Ellipsis;
			browse.Text = "...";
			browse.Click += (s, e) => AddPath();
			Button remove = new Button();
			remove.Text = "Remove";
			remove.Click += (s, e) => { if (paths.SelectedIndex >= 0) paths.Items.RemoveAt(paths.SelectedIndex); };
			Button up = new Button();
			up.Text = "Up";
			up.Click += (s, e) => MovePath(-1);
			Button down = new Button();
			down.Text = "Down";
			down.Click += (s, e) => MovePath(1);
			FlowLayoutPanel pathButtons = Panel(FlowDirection.TopDown, DockStyle.Right, browse, remove, up, down);

			Label note = new Label();
			note.Text = Resources.CurrentModelPathIsAlwaysIncluded;
			note.Dock = DockStyle.Bottom;
			note.AutoSize = true;
			GroupBox pathGroup = new GroupBox();
			pathGroup.Text = "Search path";
			pathGroup.Dock = DockStyle.Fill;
			pathGroup.Controls.Add(paths);
			pathGroup.Controls.Add(pathButtons);
			pathGroup.Controls.Add(note);

			flags = new CheckBox[] {
				Flag("Show design names", options.ShowDesignNames),
				Flag("Show categories", options.ShowCategories),
				Flag("Show owner", options.ShowOwner),
				Flag("Show hidden", options.ShowHidden),
				Flag("Show children", options.ShowChildren),
				Flag("Show methods", options.ShowMethods),
				Flag("Show groups", options.ShowGroups) };
			GroupBox treeGroup = new GroupBox();
			treeGroup.Text = "Model tree";
			treeGroup.Dock = DockStyle.Bottom;
			treeGroup.AutoSize = true;
			treeGroup.Controls.Add(Panel(FlowDirection.TopDown, DockStyle.Fill, flags));

			Button ok = new Button();
			ok.Text = "OK";
			ok.Click += (s, e) => { if (Apply()) { DialogResult = DialogResult.OK; } };
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;

			Controls.Add(pathGroup);
			Controls.Add(treeGroup);
			Controls.Add(Panel(FlowDirection.RightToLeft, DockStyle.Bottom, cancel, ok));
			AcceptButton = ok;
			CancelButton = cancel;
			ClientSize = new Size(480, 460);
			MinimizeBox = false;
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Options";
		}

		static FlowLayoutPanel Panel(FlowDirection direction, DockStyle dock, params Control[] controls)
		{
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.FlowDirection = direction;
			panel.Dock = dock;
			panel.AutoSize = true;
			panel.Padding = new Padding(4);
			panel.Controls.AddRange(controls);
			return panel;
		}

		static CheckBox Flag(string text, bool value)
		{
			CheckBox box = new CheckBox();
			box.Text = text;
			box.Checked = value;
			box.AutoSize = true;
			return box;
		}

		void AddPath()
		{
			using (FolderBrowserDialog dlg = new FolderBrowserDialog()) {
				if (dlg.ShowDialog(this) == DialogResult.OK && !paths.Items.Contains(dlg.SelectedPath))
					paths.SelectedIndex = paths.Items.Add(dlg.SelectedPath);
			}
		}

		void MovePath(int offset)
		{
			int index = paths.SelectedIndex;
			if (index < 0 || index + offset < 0 || index + offset >= paths.Items.Count)
				return;
			object path = paths.Items[index];
			paths.Items.RemoveAt(index);
			paths.Items.Insert(index + offset, path);
			paths.SelectedIndex = index + offset;
		}

		/// <summary>
		/// False (the dialog stays open) when a folder is missing and the user does not create it.
		/// </summary>
		bool Apply()
		{
			List<string> list = new List<string>();
			foreach (string path in paths.Items) {
				if (!Directory.Exists(path)) {
					string question = string.Format(CultureInfo.CurrentCulture, Resources.Directory0DoesNotExist1, path, path);
					if (MessageBox.Show(this, question, Resources.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
						return false;
					try {
						Directory.CreateDirectory(path);
					} catch (Exception ex) {
						IntentConnect.MsgBox(string.Format(CultureInfo.CurrentCulture, Resources.LibraryLocationDoesNotExist, path) + "\n" + ex.Message);
						return false;
					}
				}
				list.Add(path);
			}
			options.SearchPath = list.ToArray();
			options.ShowDesignNames = flags[0].Checked;
			options.ShowCategories = flags[1].Checked;
			options.ShowOwner = flags[2].Checked;
			options.ShowHidden = flags[3].Checked;
			options.ShowChildren = flags[4].Checked;
			options.ShowMethods = flags[5].Checked;
			options.ShowGroups = flags[6].Checked;
			options.WriteOptions();
			if (IntentSession.Established)
				IntentConnect.UpdateSearchPath();
			return true;
		}
	}
}
