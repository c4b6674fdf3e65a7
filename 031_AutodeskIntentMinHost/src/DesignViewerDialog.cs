/*
 * Shows the source text of one Design in a syntax editor, read-only when the design is hidden or a
 * system design. Typing a name and pressing View looks that design up again through IntentAPI and
 * redisplays it. The Notepad button opens the design's load path in Notepad, waits for it to
 * close, and reloads the design if the file's last-write time changed. UpdateUI refreshes the
 * title, name box and editor from the current Design, on Load and after each successful lookup.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Autodesk.Intent.Common.UI.SyntaxEditor;

using Autodesk.Intent.MinHost.Properties;

namespace Autodesk.Intent.MinHost
{
	using Point = System.Drawing.Point;

	internal class DesignViewerDialog : Form
	{
		const string NOTEPAD_EXE = "Notepad.exe";

		private System.ComponentModel.IContainer components;
		private Label label1;
		private Button btnView;
		private GroupBox groupBox1;
		private SyntaxEditorControl syntaxEditorControl1;
		private Button btnNotepad;
		private ComboBox txtDesignName;

		private Design Design { get; set; }

		public DesignViewerDialog(Design des)
		{
			// Design is stored before InitializeComponent, and UpdateUI reads it on Load.
			Design = des;
			InitializeComponent();
		}

		private void DesignViewerDialog_Load(object sender, EventArgs e)
		{
			UpdateUI();
		}

		private void UpdateUI()
		{
			Text = String.Format(Resources.Design0Library1Path2, Design.Name, Design.Library.Name, Design.LoadPath);
			txtDesignName.Text = Design.Name;
			syntaxEditorControl1.Text = Design.Source.ToString();
			syntaxEditorControl1.ReadOnly = Design.IsHidden || Design.IsSystem;
		}

		private void btnView_Click(object sender, EventArgs e)
		{
			// The Design might have been loaded in the intermim so
			// go get it from the root again
			String n = txtDesignName.Text;
			// Trimming keeps stray spaces around the typed name from affecting the lookup.
			n = n.Trim();

			Design d = IntentAPI.Instance.GetDesign(n);
			// For an unknown name, a message is shown and the current Design and display stay as
			// they were.
			if(d == null) {
				IntentConnect.MsgBox(string.Format(CultureInfo.CurrentCulture, Resources.NoSuchDesign, n));
				return;
			}

			Design = d;
			UpdateUI();
		}

		private void btnNotepad_Click(object sender, EventArgs e)
		{
			String path = Design.LoadPath.ToString();
			FileInfo fi = new FileInfo(path);
			DateTime timeBefore = fi.LastWriteTime;

			Process p = Process.Start(NOTEPAD_EXE, "\"" + path + "\"");
			// This blocks the dialog's thread until Notepad exits.
			p.WaitForExit();

			FileInfo fi2 = new FileInfo(path);
			DateTime timeAfter = fi2.LastWriteTime;
			// Any change in the timestamp, earlier or later, counts as an edit.
			if(timeBefore != timeAfter) {
				Design.Reload();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			label1 = new Label();
			btnView = new Button();
			groupBox1 = new GroupBox();
			syntaxEditorControl1 = new SyntaxEditorControl();
			btnNotepad = new Button();
			txtDesignName = new ComboBox();
			groupBox1.SuspendLayout();
			SuspendLayout();
			//
			// label1
			//
			label1.AutoSize = true;
			label1.Location = new Point(9, 14);
			label1.Name = "label1";
			label1.Size = new Size(43, 13);
			label1.TabIndex = 0;
			label1.Text = "Design:";
			//
			// btnView
			//
			btnView.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnView.Location = new Point(478, 9);
			btnView.Name = "btnView";
			btnView.Size = new Size(78, 23);
			btnView.TabIndex = 2;
			btnView.Text = "View";
			btnView.UseVisualStyleBackColor = true;
			btnView.Click += new EventHandler(btnView_Click);
			//
			// groupBox1
			//
			groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			groupBox1.Controls.Add(syntaxEditorControl1);
			groupBox1.FlatStyle = FlatStyle.System;
			groupBox1.Location = new Point(1, 36);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new Size(647, 429);
			groupBox1.TabIndex = 3;
			groupBox1.TabStop = false;
			//
			// syntaxEditorControl1
			//
			syntaxEditorControl1.AutomaticOutlining = true;
			syntaxEditorControl1.Dock = DockStyle.Fill;
			syntaxEditorControl1.DocumentTitle = "Printed by Actipro Software SyntaxEditor";
			syntaxEditorControl1.Location = new Point(3, 16);
			syntaxEditorControl1.Modified = false;
			syntaxEditorControl1.Name = "syntaxEditorControl1";
			syntaxEditorControl1.PersistFont = true;
			syntaxEditorControl1.ReadOnly = false;
			syntaxEditorControl1.Size = new Size(641, 410);
			syntaxEditorControl1.TabIndex = 2;
			//
			// btnNotepad
			//
			btnNotepad.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnNotepad.Location = new Point(566, 9);
			btnNotepad.Name = "btnNotepad";
			btnNotepad.Size = new Size(78, 23);
			btnNotepad.TabIndex = 5;
			btnNotepad.Text = "Notepad";
			btnNotepad.UseVisualStyleBackColor = true;
			btnNotepad.Click += new EventHandler(btnNotepad_Click);
			//
			// txtDesignName
			//
			txtDesignName.FormattingEnabled = true;
			txtDesignName.Location = new Point(76, 11);
			txtDesignName.Name = "txtDesignName";
			txtDesignName.Size = new Size(384, 21);
			txtDesignName.TabIndex = 6;
			//
			// DesignViewerDialog
			//
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(649, 465);
			Controls.Add(txtDesignName);
			Controls.Add(btnNotepad);
			Controls.Add(groupBox1);
			Controls.Add(btnView);
			Controls.Add(label1);
			MinimizeBox = false;
			Name = "DesignViewerDialog";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "DesignViewerDialog";
			Load += new EventHandler(DesignViewerDialog_Load);
			groupBox1.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
