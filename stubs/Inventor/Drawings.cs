// Stand-in for the CAD host (see Host.cs): the sheets of a drawing, read from its file, and the
// base views added on them:
//   <Document><Sheet Name="Sheet:1" /><Sheet Name="Sheet:2" /></Document>
// A drawing with no sheet in its file has one, Sheet:1; the first sheet is the active one. The host
// draws nothing: a view keeps its model, position, scale and whether it shows the flat pattern.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Inventor
{
	public class StandInSheets : StandInList<Sheet>, Sheets { }

	public class StandInSheet : Sheet
	{
		private readonly StandInDrawingDocument drawing;

		internal StandInSheet(StandInDrawingDocument drawing, string name)
		{
			this.drawing = drawing;
			Name = name;
			AttributeSets = new StandInAttributeSets(drawing, this);
			DrawingViews = new StandInDrawingViews(this);
		}

		public string Name { get; private set; }
		public AttributeSets AttributeSets { get; private set; }
		public DrawingViews DrawingViews { get; private set; }
		public DrawingDimensions DrawingDimensions { get { return null; } }
		public object Parent { get { return drawing; } }
		internal StandInDrawingDocument Drawing { get { return drawing; } }

		public void Delete(bool RetainSketchesAndDimensions)
		{
			((StandInSheets)drawing.Sheets).RemoveUndoable(drawing, this, AttributeSets);
		}

		internal static void Read(StandInDrawingDocument drawing, XElement root)
		{
			IEnumerable<string> names = root.Elements("Sheet").Select(e => (string)e.Attribute("Name")).DefaultIfEmpty("Sheet:1");
			foreach (string name in names)
				((StandInSheets)drawing.Sheets).Add(new StandInSheet(drawing, name));
		}
	}

	/// <summary>The views of a sheet; new ones are base views, named VIEW1, VIEW2… in their drawing, which an abort or Undo takes back.</summary>
	public class StandInDrawingViews : StandInList<DrawingView>, DrawingViews
	{
		private readonly StandInSheet sheet;

		internal StandInDrawingViews(StandInSheet sheet)
		{
			this.sheet = sheet;
		}

		/// <summary>A view of a document at a position on the sheet and a scale; the option SheetMetalFoldedModel false shows its flat pattern.</summary>
		public DrawingView AddBaseView(object Model, Point2d Position, double Scale, ViewOrientationTypeEnum ViewOrientation, DrawingViewStyleEnum ViewStyle, string ModelViewName, object ArbitraryCamera, NameValueMap AdditionalOptions)
		{
			string name = StandInNames.Free("VIEW", sheet.Drawing.Sheets.Cast<Sheet>().SelectMany(s => s.DrawingViews.Cast<DrawingView>()).Select(v => v.Name));
			bool flat = AdditionalOptions != null && ((StandInObjects)AdditionalOptions).Items.Contains(new KeyValuePair<string, object>("SheetMetalFoldedModel", false));
			StandInDrawingView view = new StandInDrawingView(sheet, name, Model, Position, Scale, flat);
			return AddUndoable(sheet.Drawing, view, view.AttributeSets);
		}
	}

	public class StandInDrawingView : DrawingView
	{
		private readonly StandInSheet sheet;

		internal StandInDrawingView(StandInSheet sheet, string name, object model, Point2d center, double scale, bool flatPattern)
		{
			this.sheet = sheet;
			Name = name;
			Model = model;
			Center = center;
			Scale = scale;
			FlatPattern = flatPattern;
			AttributeSets = new StandInAttributeSets(sheet.Drawing, this);
		}

		public string Name { get; private set; }
		public AttributeSets AttributeSets { get; private set; }
		public object Model { get; private set; }
		public Point2d Center { get; private set; }
		public double Scale { get; private set; }
		public bool FlatPattern { get; private set; }
		public Sheet Parent { get { return sheet; } }
		/// <summary>A base view has no parent view, and the host draws no sketches in it.</summary>
		public DrawingView ParentView { get { return null; } }
		public DrawingSketches Sketches { get { return null; } }
		public double Height { get { return 0; } }
		public double Width { get { return 0; } }
		public void SetVisibility(object Object, bool Visibility) { }

		/// <summary>A front view: the model's x and y, scaled, from the view's centre.</summary>
		public Point2d ModelToDrawingViewSpace(Point ModelPoint)
		{
			return new StandInGeometry(Center.X + ModelPoint.X * Scale, Center.Y + ModelPoint.Y * Scale, 0);
		}

		public void Delete()
		{
			((StandInDrawingViews)sheet.DrawingViews).RemoveUndoable(sheet.Drawing, this, AttributeSets);
		}
	}
}
