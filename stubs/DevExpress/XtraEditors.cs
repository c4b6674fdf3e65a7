// Stand-in for the DevExpress WinForms suite, written from this repo's callers: the editors of
// DevExpress.XtraEditors. An editor is a Control with a repository item (its settings) found by its
// EditorTypeName in the editor registry, an edit value, a text box, buttons drawn by the registered
// painter, and (popup editors) a drop-down form.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
	/// <summary>Base of the editors: settings, edit value, border and painting.</summary>
	public abstract class BaseEdit : Control
	{
		RepositoryItem properties;
		readonly BaseEditPainter painter;
		BaseEditViewInfo viewInfo;
		object editValue;

		protected BaseEdit()
		{
			EditorClassInfo info = EditorRegistrationInfo.Default.Editors[EditorTypeName];
			painter = info.Painter;
			UseProperties((RepositoryItem)Activator.CreateInstance(info.RepositoryType));
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		public abstract string EditorTypeName { get; }

		/// <summary>Takes the settings, whose events the editor then raises.</summary>
		internal void UseProperties(RepositoryItem item)
		{
			properties = item;
			properties.OwnerEdit = this;
			viewInfo = (BaseEditViewInfo)Activator.CreateInstance(EditorRegistrationInfo.Default.Editors[EditorTypeName].ViewInfoType, item);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RepositoryItem Properties { get { return properties; } }

		public event EventHandler EditValueChanged;

		/// <summary>Why the edit value is not valid; empty when it is.</summary>
		public string ErrorText { get; set; }

		public virtual object EditValue
		{
			get { return editValue; }
			set
			{
				if (Equals(editValue, value)) return;
				editValue = value;
				OnEditValueChanged();
			}
		}

		protected virtual void OnEditValueChanged()
		{
			if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
			properties.RaiseEditValueChanged(this);
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			properties.RaiseLeave(this);
		}

		internal int BorderWidth
		{
			get
			{
				if (properties == null) return 1;
				return properties.BorderStyle == BorderStyles.NoBorder ? 0 : properties.BorderStyle == BorderStyles.Style3D ? 2 : 1;
			}
		}

		/// <summary>The appearance in force: the disabled one while the editor is disabled.</summary>
		internal AppearanceObject PaintAppearance { get { return Enabled ? properties.Appearance : properties.AppearanceDisabled; } }

		internal Color PaintBackColor
		{
			get { return PaintAppearance.Options.UseBackColor ? PaintAppearance.BackColor : Enabled ? SystemColors.Window : SystemColors.Control; }
		}

		internal virtual void PropertiesChanged()
		{
			PerformLayout();
			Invalidate();
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			PropertiesChanged();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			viewInfo.Calc(this);
			using (GraphicsCache cache = new GraphicsCache(e.Graphics))
				painter.Draw(new ControlGraphicsInfoArgs(viewInfo, cache));
			base.OnPaint(e);
		}
	}

	/// <summary>A one-line text editor: a borderless TextBox inside the editor's border.</summary>
	public class TextEdit : BaseEdit
	{
		internal readonly TextBox Box = new TextBox();
		bool fromBox, settingBox;

		public TextEdit()
		{
			Box.BorderStyle = System.Windows.Forms.BorderStyle.None;
			Box.TextChanged += Box_TextChanged;
			Box.KeyDown += delegate(object sender, KeyEventArgs e) { OnKeyDown(e); };
			Controls.Add(Box);
			SetStyle(ControlStyles.Selectable, false);
			PropertiesChanged();
		}

		public override string EditorTypeName { get { return "TextEdit"; } }

		public new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)base.Properties; } }

		/// <summary>The text shown: the formatted edit value, or what the user typed.</summary>
		public override string Text
		{
			get { return Box.Text; }
			set { Box.Text = value; }
		}

		/// <summary>Focuses the text box.</summary>
		public new bool Focus() { return Box.Focus(); }

		public void SelectAll() { Box.SelectAll(); }

		internal virtual int ButtonsWidth { get { return 0; } }

		void Box_TextChanged(object sender, EventArgs e)
		{
			if (settingBox) return;
			fromBox = true;
			try { EditValue = base.Properties.Parse(Box.Text); }
			finally { fromBox = false; }
		}

		protected override void OnEditValueChanged()
		{
			if (!fromBox)
			{
				settingBox = true;
				try { Box.Text = base.Properties.Format(EditValue); }
				finally { settingBox = false; }
			}
			base.OnEditValueChanged();
			base.OnTextChanged(EventArgs.Empty);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Box.Focus();
		}

		protected override void Select(bool directed, bool forward)
		{
			Box.Select();
		}

		internal override void PropertiesChanged()
		{
			Box.BackColor = PaintBackColor;
			AppearanceObject a = PaintAppearance;
			Box.ForeColor = a.Options.UseForeColor ? a.ForeColor : ForeColor;
			Box.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
			if (base.Properties.AutoHeight) Height = 0;
			base.PropertiesChanged();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			PropertiesChanged();
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			PropertiesChanged();
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			if (base.Properties != null && base.Properties.AutoHeight)
				height = Box.PreferredHeight + 2 * BorderWidth + 4;
			base.SetBoundsCore(x, y, width, height, specified);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			int b = BorderWidth;
			Box.SetBounds(b + 2, Math.Max(b, (Height - Box.PreferredHeight) / 2), Math.Max(0, Width - 2 * b - 3 - ButtonsWidth), Box.PreferredHeight);
		}
	}

	/// <summary>A text editor with buttons at its right that raise ButtonPressed and ButtonClick.</summary>
	public class ButtonEdit : TextEdit
	{
		const int ButtonWidth = 17;
		internal int HotButton = -1, PressedButton = -1;

		public override string EditorTypeName { get { return "ButtonEdit"; } }

		public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }

		public event ButtonPressedEventHandler ButtonPressed;
		public event ButtonPressedEventHandler ButtonClick;

		internal override int ButtonsWidth { get { return base.Properties == null ? 0 : Properties.Buttons.Count * ButtonWidth; } }

		internal Rectangle GetButtonBounds(int index)
		{
			int b = BorderWidth;
			return new Rectangle(Width - b - (Properties.Buttons.Count - index) * ButtonWidth, b, ButtonWidth, Height - 2 * b);
		}

		int ButtonAt(Point p)
		{
			for (int i = 0; i < Properties.Buttons.Count; i++)
				if (GetButtonBounds(i).Contains(p)) return i;
			return -1;
		}

		internal override void PropertiesChanged()
		{
			Box.ReadOnly = Properties.TextEditStyle != TextEditStyles.Standard;
			Box.Visible = Properties.TextEditStyle != TextEditStyles.HideTextEditor;
			base.PropertiesChanged();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int hot = ButtonAt(e.Location);
			if (hot != HotButton) { HotButton = hot; Invalidate(); }
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			HotButton = -1;
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			int i = ButtonAt(e.Location);
			if (e.Button != MouseButtons.Left || i < 0) return;
			Focus();
			PressedButton = i;
			Invalidate();
			if (ButtonPressed != null) ButtonPressed(this, new ButtonPressedEventArgs(Properties.Buttons[i]));
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			int i = PressedButton;
			PressedButton = -1;
			Invalidate();
			if (i >= 0 && i < Properties.Buttons.Count && ButtonAt(e.Location) == i)
				OnClickButton(Properties.Buttons[i]);
		}

		protected virtual void OnClickButton(EditorButton button)
		{
			if (!button.Enabled) return;
			ButtonPressedEventArgs e = new ButtonPressedEventArgs(button);
			if (ButtonClick != null) ButtonClick(this, e);
			Properties.RaiseButtonClick(this, e);
		}
	}

	/// <summary>
	/// A button editor with a drop-down form, opened by its first button (or F4, Alt+Down, or a click
	/// on text that cannot be typed). ClosePopup asks QueryCloseUp and takes the form's result as the
	/// edit value; Escape or CancelPopup closes without asking and keeps the value; leaving the form
	/// closes it the first way, or the second when QueryCloseUp refuses. Closed follows every close.
	/// </summary>
	public class PopupBaseEdit : ButtonEdit
	{
		PopupBaseForm popupForm;
		int closedTick;
		bool reopenBlocked, closing;

		public PopupBaseEdit()
		{
			Box.MouseDown += delegate(object sender, MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Left && Properties.TextEditStyle != TextEditStyles.Standard && !ClosedJustNow)
					ShowPopup();
			};
		}

		public override string EditorTypeName { get { return "PopupBaseEdit"; } }

		public new RepositoryItemPopupBase Properties { get { return (RepositoryItemPopupBase)base.Properties; } }

		public event CancelEventHandler QueryCloseUp;
		public event ClosedEventHandler Closed;

		[Browsable(false)]
		public bool IsPopupOpen { get { return popupForm != null && popupForm.Visible; } }

		bool ClosedJustNow { get { return unchecked(Environment.TickCount - closedTick) < 300; } }

		protected virtual PopupBaseForm CreatePopupForm()
		{
			return new PopupBaseSizeableForm(this);
		}

		public void ShowPopup()
		{
			if (IsPopupOpen || !Enabled) return;
			if (popupForm == null || popupForm.IsDisposed) popupForm = CreatePopupForm();
			popupForm.ShowPopupForm();
		}

		public void ClosePopup() { ClosePopup(true); }

		public void CancelPopup() { ClosePopup(false); }

		internal bool ClosePopup(bool accept)
		{
			if (!IsPopupOpen || closing) return true;
			if (accept)
			{
				CancelEventArgs e = new CancelEventArgs();
				if (QueryCloseUp != null) QueryCloseUp(this, e);
				if (e.Cancel) return false;
			}
			closing = true;
			try
			{
				object result = popupForm.ResultValue;
				bool hadFocus = popupForm.ContainsFocus;
				popupForm.Hide();
				closedTick = Environment.TickCount;
				if (hadFocus)
				{
					// The keyboard goes back to the editor.
					Form form = FindForm();
					if (form != null) form.Activate();
					Focus();
				}
				if (accept) EditValue = result;
			}
			finally { closing = false; }
			if (Closed != null) Closed(this, new ClosedEventArgs());
			return true;
		}

		internal void OnPopupDeactivated()
		{
			if (!ClosePopup(true)) ClosePopup(false);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A click on the button that made the popup lose focus has closed it already; the
			// click must not open it again.
			reopenBlocked = ClosedJustNow;
			base.OnMouseDown(e);
		}

		protected override void OnClickButton(EditorButton button)
		{
			if (Properties.Buttons.IndexOf(button) != 0)
				base.OnClickButton(button);
			else if (IsPopupOpen)
				ClosePopup();
			else if (!reopenBlocked)
				ShowPopup();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.F4 || (e.KeyCode == Keys.Down && e.Alt))
			{
				ShowPopup();
				e.Handled = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && popupForm != null) popupForm.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>A popup editor whose drop-down shows its PopupControl.</summary>
	public class PopupContainerEdit : PopupBaseEdit
	{
		public override string EditorTypeName { get { return "PopupContainerEdit"; } }

		public new RepositoryItemPopupContainerEdit Properties { get { return (RepositoryItemPopupContainerEdit)base.Properties; } }

		protected override PopupBaseForm CreatePopupForm()
		{
			return new PopupContainerForm(this);
		}
	}

	/// <summary>The panel a PopupContainerEdit shows in its drop-down.</summary>
	public class PopupContainerControl : Panel, ISupportInitialize
	{
		public void BeginInit() { SuspendLayout(); }
		public void EndInit() { ResumeLayout(); }
	}

	/// <summary>A popup editor whose drop-down lists its Items; the chosen item is parsed into the edit value.</summary>
	public class ComboBoxEdit : PopupBaseEdit
	{
		public override string EditorTypeName { get { return "ComboBoxEdit"; } }

		public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }

		int selectedIndex = -1;

		public event EventHandler SelectedIndexChanged;

		/// <summary>The index of the edit value among the items; -1 when it is none of them.</summary>
		public int SelectedIndex
		{
			get { return selectedIndex; }
			set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null; }
		}

		protected override void OnEditValueChanged()
		{
			base.OnEditValueChanged();
			int index = Properties.Items.IndexOf(EditValue);
			if (index == selectedIndex) return;
			selectedIndex = index;
			if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
		}

		protected override PopupBaseForm CreatePopupForm()
		{
			return new PopupListBoxForm(this);
		}
	}

	/// <summary>A combo box that keeps the texts entered in it, the latest first, as its items.</summary>
	public class MRUEdit : ComboBoxEdit
	{
		const int MaxItems = 10;

		public override string EditorTypeName { get { return "MRUEdit"; } }

		public new RepositoryItemMRUEdit Properties { get { return (RepositoryItemMRUEdit)base.Properties; } }

		void AddText()
		{
			string text = Text;
			if (text.Length == 0) return;
			Properties.Items.Remove(text);
			Properties.Items.Insert(0, text);
			while (Properties.Items.Count > MaxItems)
				Properties.Items.RemoveAt(Properties.Items.Count - 1);
		}

		protected override void OnLeave(EventArgs e)
		{
			AddText();
			base.OnLeave(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter) AddText();
			base.OnKeyDown(e);
		}
	}

	/// <summary>A text label that takes the size of its text.</summary>
	public class LabelControl : Label
	{
		public LabelControl() { AutoSize = true; }
	}
}
