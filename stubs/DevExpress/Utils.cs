// Stand-in for the DevExpress WinForms suite, written from this repo's callers: appearance settings,
// the drawing cache and object states, the serialization attribute (DevExpress.Utils*) and the
// look-and-feel settings (DevExpress.LookAndFeel).
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
	public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }

	public enum DefaultBoolean { True, False, Default }

	public class TextOptions
	{
		public Trimming Trimming { get; set; }
	}

	/// <summary>Which settings of an appearance apply; setting a colour turns its flag on.</summary>
	public class AppearanceOptions
	{
		public bool UseBackColor { get; set; }
		public bool UseBorderColor { get; set; }
		public bool UseForeColor { get; set; }
		public bool UseTextOptions { get; set; }
	}

	/// <summary>Colours and text options of one painted element.</summary>
	public class AppearanceObject
	{
		Color backColor, borderColor, foreColor;
		readonly AppearanceOptions options = new AppearanceOptions();
		readonly TextOptions textOptions = new TextOptions();

		public AppearanceOptions Options { get { return options; } }
		public TextOptions TextOptions { get { return textOptions; } }
		public Color BackColor { get { return backColor; } set { backColor = value; options.UseBackColor = true; } }
		public Color BackColor2 { get; set; }
		public Color BorderColor { get { return borderColor; } set { borderColor = value; options.UseBorderColor = true; } }
		public Color ForeColor { get { return foreColor; } set { foreColor = value; options.UseForeColor = true; } }

		public Brush GetBackBrush(GraphicsCache cache)
		{
			return cache.GetSolidBrush(options.UseBackColor ? backColor : SystemColors.Control);
		}
	}
}

namespace DevExpress.Utils.Drawing
{
	[Flags]
	public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }

	/// <summary>A Graphics with the brushes made while painting, freed together.</summary>
	public class GraphicsCache : IDisposable
	{
		readonly Dictionary<Color, SolidBrush> brushes = new Dictionary<Color, SolidBrush>();

		public GraphicsCache(Graphics graphics) { Graphics = graphics; }

		public Graphics Graphics { get; private set; }

		public Brush GetSolidBrush(Color color)
		{
			SolidBrush brush;
			if (!brushes.TryGetValue(color, out brush))
				brushes.Add(color, brush = new SolidBrush(color));
			return brush;
		}

		public void Dispose()
		{
			foreach (SolidBrush brush in brushes.Values)
				brush.Dispose();
			brushes.Clear();
		}
	}

	/// <summary>What a painter draws: bounds, state and the cache to draw with.</summary>
	public class ObjectInfoArgs
	{
		public Rectangle Bounds { get; set; }
		public ObjectState State { get; set; }
		public GraphicsCache Cache { get; set; }
		public Graphics Graphics { get { return Cache != null ? Cache.Graphics : null; } }
	}

	public abstract class ObjectPainter
	{
		public abstract void DrawObject(ObjectInfoArgs e);
	}
}

namespace DevExpress.Utils.Serializing
{
	/// <summary>Marks a property whose value the layout serializer saves and restores.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class XtraSerializablePropertyAttribute : Attribute
	{
		public XtraSerializablePropertyAttribute(bool visible, bool useCreateItem, bool useFindItem)
		{
			Visible = visible;
			UseCreateItem = useCreateItem;
			UseFindItem = useFindItem;
		}

		public bool Visible { get; private set; }
		public bool UseCreateItem { get; private set; }
		public bool UseFindItem { get; private set; }
	}
}

namespace DevExpress.LookAndFeel
{
	/// <summary>An editor's look-and-feel choice: the default one, or the Windows XP theme.</summary>
	public class UserLookAndFeel
	{
		public UserLookAndFeel() { UseDefaultLookAndFeel = true; }

		public bool UseDefaultLookAndFeel { get; set; }
		public bool UseWindowsXPTheme { get; set; }
	}
}
