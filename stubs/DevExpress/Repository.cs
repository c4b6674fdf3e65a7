// Stand-in for the DevExpress WinForms suite, written from this repo's callers: repository items
// (the settings of an editor: DevExpress.XtraEditors.Repository) and the editor registry that maps an
// editor type name to its editor, settings, view-info and painter (DevExpress.XtraEditors.Registrator).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Repository
{
	/// <summary>The settings of an editor; the editor that owns it is redrawn when they change.</summary>
	public abstract class RepositoryItem : Component, ISupportInitialize
	{
		string name = string.Empty;
		bool autoHeight = true;
		BorderStyles borderStyle;
		readonly AppearanceObject appearance = new AppearanceObject();
		readonly AppearanceObject appearanceDisabled = new AppearanceObject();
		readonly UserLookAndFeel lookAndFeel = new UserLookAndFeel();
		internal BaseEdit OwnerEdit;
		internal bool IsLoading;

		public abstract string EditorTypeName { get; }

		public virtual string Name { get { return name; } set { name = value ?? string.Empty; } }

		/// <summary>Whether the editor sets its own height from its font.</summary>
		public virtual bool AutoHeight { get { return autoHeight; } set { autoHeight = value; OnPropertiesChanged(); } }

		public BorderStyles BorderStyle { get { return borderStyle; } set { borderStyle = value; OnPropertiesChanged(); } }

		public AppearanceObject Appearance { get { return appearance; } }
		public AppearanceObject AppearanceDisabled { get { return appearanceDisabled; } }
		public UserLookAndFeel LookAndFeel { get { return lookAndFeel; } }

		/// <summary>Converts what the user chose or typed into the edit value.</summary>
		public event ConvertEditValueEventHandler ParseEditValue;

		/// <summary>Converts the edit value into the text shown.</summary>
		public event ConvertEditValueEventHandler FormatEditValue;

		internal object Parse(object value)
		{
			ConvertEditValueEventArgs e = new ConvertEditValueEventArgs(value);
			if (ParseEditValue != null) ParseEditValue(this, e);
			return e.Value;
		}

		internal string Format(object value)
		{
			ConvertEditValueEventArgs e = new ConvertEditValueEventArgs(value);
			if (FormatEditValue != null) FormatEditValue(this, e);
			return e.Value == null || e.Value is DBNull ? NullText ?? string.Empty : e.Value.ToString();
		}

		public DefaultBoolean AllowNullInput { get; set; }

		/// <summary>The text shown for an empty edit value.</summary>
		public string NullText { get; set; }

		/// <summary>Raised, with the editor as sender, when the edit value of an editor of these settings changes.</summary>
		public event EventHandler EditValueChanged;

		/// <summary>Raised, with the editor as sender, when the focus leaves an editor of these settings.</summary>
		public event EventHandler Leave;

		internal void RaiseEditValueChanged(object editor)
		{
			if (EditValueChanged != null) EditValueChanged(editor, EventArgs.Empty);
		}

		internal void RaiseLeave(object editor)
		{
			if (Leave != null) Leave(editor, EventArgs.Empty);
		}

		/// <summary>A new editor with these settings, as a grid makes one for a cell.</summary>
		public BaseEdit CreateEditor()
		{
			BaseEdit editor = (BaseEdit)Activator.CreateInstance(EditorRegistrationInfo.Default.Editors[EditorTypeName].EditorType);
			editor.UseProperties(this);
			editor.PropertiesChanged();
			return editor;
		}

		public void BeginInit() { IsLoading = true; }

		public void EndInit()
		{
			IsLoading = false;
			OnPropertiesChanged();
		}

		internal void OnPropertiesChanged()
		{
			if (OwnerEdit != null && !IsLoading) OwnerEdit.PropertiesChanged();
		}
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
		int maxLength;

		public override string EditorTypeName { get { return "TextEdit"; } }

		/// <summary>The most characters that can be typed; 0 for no limit.</summary>
		public int MaxLength { get { return maxLength; } set { maxLength = value; OnPropertiesChanged(); } }
	}

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		readonly EditorButtonCollection buttons;
		TextEditStyles textEditStyle;

		public RepositoryItemButtonEdit()
		{
			buttons = new EditorButtonCollection(this);
			buttons.Add(new EditorButton(DefaultButtonKind));
			buttons.HasDefault = true;
		}

		public override string EditorTypeName { get { return "ButtonEdit"; } }

		internal virtual ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.Ellipsis; } }

		public EditorButtonCollection Buttons { get { return buttons; } }

		/// <summary>Whether the text can be typed (Standard), only chosen, or is hidden.</summary>
		public TextEditStyles TextEditStyle { get { return textEditStyle; } set { textEditStyle = value; OnPropertiesChanged(); } }

		/// <summary>Raised, with the editor as sender, when a button of an editor of these settings is clicked.</summary>
		public event ButtonPressedEventHandler ButtonClick;

		internal void RaiseButtonClick(object editor, ButtonPressedEventArgs e)
		{
			if (ButtonClick != null) ButtonClick(editor, e);
		}
	}

	public class RepositoryItemPopupBase : RepositoryItemButtonEdit
	{
		public override string EditorTypeName { get { return "PopupBaseEdit"; } }

		internal override ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.Combo; } }

		public PopupBorderStyles PopupBorderStyle { get; set; }
	}

	public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
	{
		PopupContainerControl popupControl;

		public RepositoryItemPopupContainerEdit() { ShowPopupCloseButton = true; }

		public override string EditorTypeName { get { return "PopupContainerEdit"; } }

		/// <summary>The control shown in the popup; it stays hidden where it was placed until then.</summary>
		public PopupContainerControl PopupControl
		{
			get { return popupControl; }
			set
			{
				popupControl = value;
				if (value != null && !DesignMode) value.Visible = false;
			}
		}

		public bool ShowPopupCloseButton { get; set; }

		/// <summary>Whether the popup can be resized; it keeps the size of its control.</summary>
		public bool PopupSizeable { get; set; }
	}

	public class RepositoryItemComboBox : RepositoryItemPopupBase
	{
		readonly ComboBoxItemCollection items = new ComboBoxItemCollection();

		public override string EditorTypeName { get { return "ComboBoxEdit"; } }

		public ComboBoxItemCollection Items { get { return items; } }
	}

	public class RepositoryItemMRUEdit : RepositoryItemComboBox
	{
		public override string EditorTypeName { get { return "MRUEdit"; } }
	}
}

namespace DevExpress.XtraEditors.Registrator
{
	using DevExpress.XtraEditors.Repository;

	/// <summary>An editor kind: its name, editor, settings and view-info types, and its painter.</summary>
	public class EditorClassInfo
	{
		public EditorClassInfo(string name, Type editorType, Type repositoryType, Type viewInfoType, BaseEditPainter painter, bool designTimeVisible)
		{
			Name = name;
			EditorType = editorType;
			RepositoryType = repositoryType;
			ViewInfoType = viewInfoType;
			Painter = painter;
			DesignTimeVisible = designTimeVisible;
		}

		public string Name { get; private set; }
		public Type EditorType { get; private set; }
		public Type RepositoryType { get; private set; }
		public Type ViewInfoType { get; private set; }
		public BaseEditPainter Painter { get; private set; }
		public bool DesignTimeVisible { get; private set; }
	}

	public class EditorClassInfoCollection : Collection<EditorClassInfo>
	{
		/// <summary>The editor kind registered last under this name, or null.</summary>
		public EditorClassInfo this[string name]
		{
			get
			{
				for (int i = Count - 1; i >= 0; i--)
					if (this[i].Name == name) return this[i];
				return null;
			}
		}
	}

	/// <summary>The registry of editor kinds; an editor finds its settings and painter here by name.</summary>
	public class EditorRegistrationInfo
	{
		static readonly EditorRegistrationInfo defaultInfo = new EditorRegistrationInfo();
		readonly EditorClassInfoCollection editors = new EditorClassInfoCollection();

		EditorRegistrationInfo()
		{
			editors.Add(new EditorClassInfo("TextEdit", typeof(TextEdit), typeof(RepositoryItemTextEdit), typeof(BaseEditViewInfo), new BaseEditPainter(), true));
			editors.Add(new EditorClassInfo("ButtonEdit", typeof(ButtonEdit), typeof(RepositoryItemButtonEdit), typeof(ButtonEditViewInfo), new ButtonEditPainter(), true));
			editors.Add(new EditorClassInfo("PopupBaseEdit", typeof(PopupBaseEdit), typeof(RepositoryItemPopupBase), typeof(PopupBaseEditViewInfo), new ButtonEditPainter(), true));
			editors.Add(new EditorClassInfo("PopupContainerEdit", typeof(PopupContainerEdit), typeof(RepositoryItemPopupContainerEdit), typeof(PopupBaseEditViewInfo), new ButtonEditPainter(), true));
			editors.Add(new EditorClassInfo("ComboBoxEdit", typeof(ComboBoxEdit), typeof(RepositoryItemComboBox), typeof(PopupBaseEditViewInfo), new ButtonEditPainter(), true));
			editors.Add(new EditorClassInfo("MRUEdit", typeof(MRUEdit), typeof(RepositoryItemMRUEdit), typeof(PopupBaseEditViewInfo), new ButtonEditPainter(), true));
		}

		public static EditorRegistrationInfo Default { get { return defaultInfo; } }

		public EditorClassInfoCollection Editors { get { return editors; } }
	}

	/// <summary>Names the static method that registers a custom repository item's editor kind.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class UserRepositoryItemAttribute : Attribute
	{
		public UserRepositoryItemAttribute(string registerUserItemMethodName) { RegisterUserItemMethodName = registerUserItemMethodName; }

		public string RegisterUserItemMethodName { get; private set; }
	}
}
