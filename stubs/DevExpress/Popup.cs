// Stand-in for the DevExpress WinForms suite, written from this repo's callers: the drop-down forms
// of the popup editors (DevExpress.XtraEditors.Popup).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Popup
{
	/// <summary>
	/// A borderless form owned by the editor's form, shown under the editor (above it when there is no
	/// room), with the embedded control filling it. Escape cancels it; a click outside it, or losing
	/// activation, closes it.
	/// </summary>
	public class PopupBaseForm : Form
	{
		readonly PopupBaseEdit ownerEdit;
		readonly OutsideClickFilter outsideClickFilter;

		public PopupBaseForm(PopupBaseEdit ownerEdit)
		{
			this.ownerEdit = ownerEdit;
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;
			ControlBox = false;
			KeyPreview = true;
			outsideClickFilter = new OutsideClickFilter(this);
		}

		/// <summary>Closes the popup when a mouse button goes down on a window that is not in it.</summary>
		sealed class OutsideClickFilter : IMessageFilter
		{
			readonly PopupBaseForm form;

			public OutsideClickFilter(PopupBaseForm form) { this.form = form; }

			public bool PreFilterMessage(ref Message m)
			{
				const int WM_NCLBUTTONDOWN = 0xA1, WM_NCRBUTTONDOWN = 0xA4, WM_LBUTTONDOWN = 0x201, WM_RBUTTONDOWN = 0x204, WM_MBUTTONDOWN = 0x207;
				if (m.Msg != WM_LBUTTONDOWN && m.Msg != WM_RBUTTONDOWN && m.Msg != WM_MBUTTONDOWN && m.Msg != WM_NCLBUTTONDOWN && m.Msg != WM_NCRBUTTONDOWN)
					return false;
				Control target = Control.FromChildHandle(m.HWnd);
				if (form.Visible && (target == null || target.FindForm() != form))
					form.ownerEdit.OnPopupDeactivated();
				return false;
			}
		}

		[Browsable(false)]
		public PopupBaseEdit OwnerEdit { get { return ownerEdit; } }

		protected virtual Control EmbeddedControl { get { return null; } }

		/// <summary>The value the editor takes when the popup closes normally.</summary>
		public virtual object ResultValue { get { return ownerEdit.EditValue; } }

		internal virtual Size CalcFormSize()
		{
			return new Size(Math.Max(ownerEdit.Width, 200), 150);
		}

		public virtual void ShowPopupForm()
		{
			Padding = new Padding(ownerEdit.Properties.PopupBorderStyle == PopupBorderStyles.NoBorder ? 0 : 1);
			Control control = EmbeddedControl;
			if (control != null)
			{
				if (control.Parent != this) Controls.Add(control);
				control.Dock = DockStyle.Fill;
				control.Visible = true;
				control.BringToFront();
			}
			Size = CalcFormSize();
			Rectangle area = Screen.FromControl(ownerEdit).WorkingArea;
			Point p = ownerEdit.PointToScreen(new Point(0, ownerEdit.Height));
			if (p.Y + Height > area.Bottom) p.Y = Math.Max(area.Top, p.Y - ownerEdit.Height - Height);
			p.X = Math.Max(area.Left, Math.Min(p.X, area.Right - Width));
			Location = p;
			Owner = ownerEdit.FindForm();
			Show();
			FocusFormControl(control);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (Padding.Left > 0) ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
		}

		protected void FocusFormControl(Control control)
		{
			Activate();
			if (control == null) return;
			if (control.CanSelect) control.Focus();
			else control.SelectNextControl(null, true, true, true, false);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			if (Visible) Application.AddMessageFilter(outsideClickFilter);
			else Application.RemoveMessageFilter(outsideClickFilter);
			base.OnVisibleChanged(e);
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			if (Visible) ownerEdit.OnPopupDeactivated();
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Escape)
			{
				ownerEdit.CancelPopup();
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.CloseReason != CloseReason.UserClosing) return;
			e.Cancel = true;
			ownerEdit.CancelPopup();
		}
	}

	/// <summary>A popup form with a bar at its bottom whose grip resizes it; the size is kept.</summary>
	public class PopupBaseSizeableForm : PopupBaseForm
	{
		const int GripSize = 16;
		internal readonly Panel Bar = new Panel();
		Point dragStart;
		Size dragSize, userSize;

		public PopupBaseSizeableForm(PopupBaseEdit ownerEdit)
			: base(ownerEdit)
		{
			Bar.Dock = DockStyle.Bottom;
			Bar.Height = GripSize;
			Bar.BackColor = SystemColors.Control;
			Bar.Paint += delegate(object sender, PaintEventArgs e) { ControlPaint.DrawSizeGrip(e.Graphics, Bar.BackColor, GripBounds); };
			Bar.MouseDown += delegate(object sender, MouseEventArgs e)
			{
				if (e.Button != MouseButtons.Left || !GripBounds.Contains(e.Location)) return;
				dragStart = Cursor.Position;
				dragSize = Size;
			};
			Bar.MouseMove += delegate(object sender, MouseEventArgs e)
			{
				Bar.Cursor = GripBounds.Contains(e.Location) || !dragSize.IsEmpty ? Cursors.SizeNWSE : Cursors.Default;
				if (dragSize.IsEmpty || e.Button != MouseButtons.Left) return;
				userSize = new Size(Math.Max(60, dragSize.Width + Cursor.Position.X - dragStart.X), Math.Max(40, dragSize.Height + Cursor.Position.Y - dragStart.Y));
				Size = userSize;
			};
			Bar.MouseUp += delegate(object sender, MouseEventArgs e) { dragSize = Size.Empty; };
			Controls.Add(Bar);
		}

		Rectangle GripBounds { get { return new Rectangle(Bar.Width - GripSize, 0, GripSize, Bar.Height); } }

		internal override Size CalcFormSize()
		{
			return userSize.IsEmpty ? base.CalcFormSize() : userSize;
		}
	}

	/// <summary>The popup of a PopupContainerEdit: its PopupControl, at that control's size.</summary>
	internal class PopupContainerForm : PopupBaseSizeableForm
	{
		readonly Button closeButton = new Button();

		public PopupContainerForm(PopupContainerEdit ownerEdit)
			: base(ownerEdit)
		{
			closeButton.Text = "×";
			closeButton.FlatStyle = FlatStyle.Flat;
			closeButton.FlatAppearance.BorderSize = 0;
			closeButton.Dock = DockStyle.Left;
			closeButton.Width = Bar.Height;
			closeButton.TabStop = false;
			closeButton.Click += delegate { OwnerEdit.ClosePopup(); };
			Bar.Controls.Add(closeButton);
		}

		new PopupContainerEdit OwnerEdit { get { return (PopupContainerEdit)base.OwnerEdit; } }

		protected override Control EmbeddedControl { get { return OwnerEdit.Properties.PopupControl; } }

		public override void ShowPopupForm()
		{
			closeButton.Visible = OwnerEdit.Properties.ShowPopupCloseButton;
			base.ShowPopupForm();
		}

		internal override Size CalcFormSize()
		{
			Control control = EmbeddedControl;
			if (control == null) return base.CalcFormSize();
			return new Size(control.Width + Padding.Horizontal, control.Height + Bar.Height + Padding.Vertical);
		}
	}

	/// <summary>The popup of a ComboBoxEdit: a list of its items; a click or Enter picks one.</summary>
	internal class PopupListBoxForm : PopupBaseForm
	{
		readonly ListBox list = new ListBox();

		public PopupListBoxForm(ComboBoxEdit ownerEdit)
			: base(ownerEdit)
		{
			list.BorderStyle = BorderStyle.None;
			list.BackColor = SystemColors.Window;
			list.IntegralHeight = false;
			list.MouseClick += delegate { if (list.SelectedIndex >= 0) OwnerEdit.ClosePopup(); };
			list.KeyDown += delegate(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) OwnerEdit.ClosePopup(); };
			Controls.Add(list);
		}

		new ComboBoxEdit OwnerEdit { get { return (ComboBoxEdit)base.OwnerEdit; } }

		protected override Control EmbeddedControl { get { return list; } }

		public override object ResultValue
		{
			get { return list.SelectedIndex >= 0 ? OwnerEdit.Properties.Parse(list.SelectedItem) : OwnerEdit.EditValue; }
		}

		public override void ShowPopupForm()
		{
			list.Font = OwnerEdit.Font;
			list.Items.Clear();
			foreach (object item in OwnerEdit.Properties.Items)
				list.Items.Add(item);
			list.SelectedIndex = -1;
			for (int i = 0; i < list.Items.Count; i++)
				if (Convert.ToString(list.Items[i]) == OwnerEdit.Text) list.SelectedIndex = i;
			base.ShowPopupForm();
		}

		internal override Size CalcFormSize()
		{
			return new Size(OwnerEdit.Width, Math.Max(1, Math.Min(list.Items.Count, 8)) * list.ItemHeight + Padding.Vertical);
		}
	}
}
