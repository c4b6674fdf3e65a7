// Stand-in for the DevExpress WinForms suite, written from this repo's callers: the editors' view
// infos (what is drawn where: DevExpress.XtraEditors.ViewInfo) and painters (how:
// DevExpress.XtraEditors.Drawing). An editor paints through the painter registered for its kind.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
	/// <summary>The bounds and background colour of an editor, worked out before each paint.</summary>
	public class BaseEditViewInfo
	{
		public BaseEditViewInfo(RepositoryItem item) { Item = item; }

		public RepositoryItem Item { get; private set; }
		public Rectangle Bounds { get; private set; }
		internal Color BackColor;

		internal virtual void Calc(BaseEdit edit)
		{
			Bounds = edit.ClientRectangle;
			BackColor = edit.PaintBackColor;
		}
	}

	public class ButtonEditViewInfo : BaseEditViewInfo
	{
		static readonly EditorButtonPainter buttonPainter = new EditorButtonPainter();
		readonly EditorButtonObjectCollection rightButtons = new EditorButtonObjectCollection();

		public ButtonEditViewInfo(RepositoryItem item) : base(item) { }

		public EditorButtonObjectCollection RightButtons { get { return rightButtons; } }

		public EditorButtonPainter GetButtonPainter(EditorButtonObjectInfoArgs e) { return buttonPainter; }

		internal override void Calc(BaseEdit edit)
		{
			base.Calc(edit);
			rightButtons.Clear();
			ButtonEdit buttonEdit = (ButtonEdit)edit;
			AppearanceObject back = new AppearanceObject();
			back.BackColor = SystemColors.Control;
			for (int i = 0; i < buttonEdit.Properties.Buttons.Count; i++)
			{
				EditorButtonObjectInfoArgs e = new EditorButtonObjectInfoArgs(buttonEdit.Properties.Buttons[i], back);
				e.Bounds = buttonEdit.GetButtonBounds(i);
				e.State = !edit.Enabled ? ObjectState.Disabled
					: buttonEdit.PressedButton == i && buttonEdit.HotButton == i ? ObjectState.Pressed
					: buttonEdit.HotButton == i ? ObjectState.Hot : ObjectState.Normal;
				rightButtons.Add(e);
			}
		}
	}

	public class PopupBaseEditViewInfo : ButtonEditViewInfo
	{
		public PopupBaseEditViewInfo(RepositoryItem item) : base(item) { }
	}

	public class EditorButtonObjectCollection : Collection<EditorButtonObjectInfoArgs>
	{
	}

	/// <summary>The view info of a text editor: that of any editor.</summary>
	public class TextEditViewInfo : BaseEditViewInfo
	{
		public TextEditViewInfo(RepositoryItem item) : base(item) { }
	}
}

namespace DevExpress.XtraEditors.Drawing
{
	using DevExpress.XtraEditors.ViewInfo;

	public class ControlGraphicsInfoArgs
	{
		public ControlGraphicsInfoArgs(BaseEditViewInfo viewInfo, GraphicsCache cache)
		{
			ViewInfo = viewInfo;
			Cache = cache;
		}

		public BaseEditViewInfo ViewInfo { get; private set; }
		public GraphicsCache Cache { get; private set; }
		public Graphics Graphics { get { return Cache.Graphics; } }
	}

	/// <summary>One editor button to draw: the button, its bounds, state and background.</summary>
	public class EditorButtonObjectInfoArgs : ObjectInfoArgs
	{
		public EditorButtonObjectInfoArgs(EditorButton button, AppearanceObject backAppearance)
		{
			Button = button;
			BackAppearance = backAppearance;
		}

		public EditorButton Button { get; private set; }
		public AppearanceObject BackAppearance { get; private set; }
	}

	/// <summary>Draws an editor button: a push button with its kind's arrow or sign, or its image.</summary>
	public class EditorButtonPainter : ObjectPainter
	{
		public override void DrawObject(ObjectInfoArgs e)
		{
			EditorButtonObjectInfoArgs b = (EditorButtonObjectInfoArgs)e;
			ButtonState state = (e.State & ObjectState.Disabled) != 0 ? ButtonState.Inactive
				: (e.State & ObjectState.Pressed) != 0 ? ButtonState.Pushed : ButtonState.Normal;
			Graphics g = e.Graphics;
			Rectangle r = e.Bounds;
			switch (b.Button.Kind)
			{
				case ButtonPredefines.Combo:
				case ButtonPredefines.DropDown: ControlPaint.DrawComboButton(g, r, state); return;
				case ButtonPredefines.Up: ControlPaint.DrawScrollButton(g, r, ScrollButton.Up, state); return;
				case ButtonPredefines.Down: ControlPaint.DrawScrollButton(g, r, ScrollButton.Down, state); return;
				case ButtonPredefines.Left: ControlPaint.DrawScrollButton(g, r, ScrollButton.Left, state); return;
				case ButtonPredefines.Right: ControlPaint.DrawScrollButton(g, r, ScrollButton.Right, state); return;
			}
			ControlPaint.DrawButton(g, r, state);
			Image image = b.Button.Image;
			if (image != null)
			{
				g.DrawImageUnscaled(image, r.X + (r.Width - image.Width) / 2, r.Y + (r.Height - image.Height) / 2);
				return;
			}
			string sign;
			switch (b.Button.Kind)
			{
				case ButtonPredefines.Ellipsis: sign = "..."; break;
				case ButtonPredefines.Close: sign = "×"; break;
				case ButtonPredefines.Plus: sign = "+"; break;
				case ButtonPredefines.Minus: sign = "-"; break;
				case ButtonPredefines.OK: sign = "✓"; break;
				case ButtonPredefines.Delete: sign = "✗"; break;
				case ButtonPredefines.Undo: sign = "↶"; break;
				case ButtonPredefines.Redo: sign = "↷"; break;
				default: return;
			}
			TextRenderer.DrawText(g, sign, SystemFonts.DefaultFont, r, state == ButtonState.Inactive ? SystemColors.GrayText : SystemColors.ControlText,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
		}
	}

	/// <summary>Draws an editor's background and border.</summary>
	public class BaseEditPainter
	{
		public virtual void Draw(ControlGraphicsInfoArgs info)
		{
			BaseEditViewInfo vi = info.ViewInfo;
			info.Graphics.FillRectangle(info.Cache.GetSolidBrush(vi.BackColor), vi.Bounds);
			switch (vi.Item.BorderStyle)
			{
				case BorderStyles.NoBorder: break;
				case BorderStyles.Style3D: ControlPaint.DrawBorder3D(info.Graphics, vi.Bounds, Border3DStyle.Sunken); break;
				default: ControlPaint.DrawBorder(info.Graphics, vi.Bounds, SystemColors.ControlDark, ButtonBorderStyle.Solid); break;
			}
		}
	}

	/// <summary>Draws a button editor: background, border, then its buttons, normal and disabled ones first.</summary>
	public class ButtonEditPainter : BaseEditPainter
	{
		public override void Draw(ControlGraphicsInfoArgs info)
		{
			base.Draw(info);
			ButtonEditViewInfo vi = (ButtonEditViewInfo)info.ViewInfo;
			DrawButtons(info, vi.RightButtons, true);
			DrawButtons(info, vi.RightButtons, false);
		}

		protected virtual void DrawButtons(ControlGraphicsInfoArgs info, EditorButtonObjectCollection collection, bool drawNormalDisabled)
		{
			ButtonEditViewInfo vi = (ButtonEditViewInfo)info.ViewInfo;
			foreach (EditorButtonObjectInfoArgs e in collection)
			{
				bool drawNormal = e.State == ObjectState.Normal || e.State == ObjectState.Disabled;
				if (drawNormal != drawNormalDisabled) continue;
				e.Cache = info.Cache;
				vi.GetButtonPainter(e).DrawObject(e);
				e.Cache = null;
			}
		}
	}

	/// <summary>Paints a text editor as any editor.</summary>
	public class TextEditPainter : BaseEditPainter
	{
	}
}
