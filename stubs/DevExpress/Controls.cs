// Stand-in for the DevExpress WinForms suite, written from this repo's callers: the editor settings
// types of DevExpress.XtraEditors.Controls (buttons, border and popup styles, event arguments).
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
	public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, OK, Plus, Minus, Redo, Undo, Delete, Ellipsis, Combo, DropDown }

	public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

	public enum PopupBorderStyles { Default, Simple, Flat, Style3D, NoBorder }

	public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

	/// <summary>A button at the right of a button editor, drawn by its kind or its image.</summary>
	public class EditorButton
	{
		public EditorButton() : this(ButtonPredefines.Ellipsis) { }
		public EditorButton(ButtonPredefines kind) { Kind = kind; }

		public ButtonPredefines Kind { get; set; }
		public Image Image { get; set; }
		public string ToolTip { get; set; }

		/// <summary>Whether the button can be clicked.</summary>
		public bool Enabled { get; set; } = true;
	}

	/// <summary>
	/// The buttons of a button editor. The editor starts with one default button; buttons added while
	/// the settings are being initialized (designer code between BeginInit and EndInit) replace it.
	/// </summary>
	public class EditorButtonCollection : Collection<EditorButton>
	{
		readonly RepositoryItem owner;
		internal bool HasDefault;

		internal EditorButtonCollection(RepositoryItem owner) { this.owner = owner; }

		public void AddRange(EditorButton[] buttons)
		{
			foreach (EditorButton button in buttons)
				Add(button);
		}

		protected override void InsertItem(int index, EditorButton item)
		{
			if (HasDefault && owner.IsLoading)
			{
				base.ClearItems();
				index = 0;
			}
			HasDefault = false;
			base.InsertItem(index, item);
			owner.OnPropertiesChanged();
		}

		protected override void RemoveItem(int index)
		{
			HasDefault = false;
			base.RemoveItem(index);
			owner.OnPropertiesChanged();
		}

		protected override void ClearItems()
		{
			HasDefault = false;
			base.ClearItems();
			owner.OnPropertiesChanged();
		}
	}

	/// <summary>The items of a combo box editor, shown in its drop-down list by ToString.</summary>
	public class ComboBoxItemCollection : Collection<object>
	{
		/// <summary>Adds the item last and returns its index.</summary>
		public new int Add(object item)
		{
			base.Add(item);
			return Count - 1;
		}
	}

	public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);

	public class ClosedEventArgs : EventArgs
	{
	}

	public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);

	/// <summary>A value being converted; a handler that converts it sets Value and Handled.</summary>
	public class ConvertEditValueEventArgs : EventArgs
	{
		public ConvertEditValueEventArgs(object value) { Value = value; }

		public object Value { get; set; }
		public bool Handled { get; set; }
	}

	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

	public class ButtonPressedEventArgs : EventArgs
	{
		public ButtonPressedEventArgs(EditorButton button) { Button = button; }

		public EditorButton Button { get; private set; }
	}
}
