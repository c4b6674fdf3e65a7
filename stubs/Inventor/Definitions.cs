// Stand-in for the CAD host (see Host.cs): the component definitions of parts and assemblies,
// with their parameters, work features and component occurrences.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Inventor
{
	public interface ComponentDefinition
	{
		object Document { get; }
	}

	public interface PartComponentDefinition : ComponentDefinition
	{
		Features Features { get; }
		iMateDefinitions iMateDefinitions { get; }
		Parameters Parameters { get; }
		ReferenceComponents ReferenceComponents { get; }
		PlanarSketches Sketches { get; }
		SurfaceBodies SurfaceBodies { get; }
		WorkAxes WorkAxes { get; }
		WorkPlanes WorkPlanes { get; }
		WorkPoints WorkPoints { get; }
	}

	public interface AssemblyComponentDefinition : ComponentDefinition
	{
		ComponentOccurrence ActiveOccurrence { get; }
		AssemblyConstraints Constraints { get; }
		Features Features { get; }
		iMateDefinitions iMateDefinitions { get; }
		iMateResults iMateResults { get; }
		OccurrencePatterns OccurrencePatterns { get; }
		ComponentOccurrences Occurrences { get; }
		RepresentationsManager RepresentationsManager { get; }
		PlanarSketches Sketches { get; }
		WorkAxes WorkAxes { get; }
		WorkPlanes WorkPlanes { get; }
		WorkPoints WorkPoints { get; }
	}

	/// <summary>
	/// What parts and assemblies both have: parameters, work features, iMates and sketches, read from
	/// the document's file, and features. Bodies are not modelled: they read as empty or null.
	/// </summary>
	public abstract class StandInDefinition : ComponentDefinition
	{
		internal readonly StandInDocument Doc;

		protected StandInDefinition(StandInDocument doc)
		{
			Doc = doc;
			Parameters = new StandInParameters();
			WorkPlanes = new StandInWorkPlanes();
			WorkAxes = new StandInWorkAxes();
			WorkPoints = new StandInWorkPoints();
			Sketches = new StandInSketches();
			Features = new StandInFeatures(this);
			// The origin work features, in their fixed order, with the definition types that mark them fixed.
			AddWorkFeature("WorkPoint", "Center Point", 12806, "0 0 0", null, null);
			AddWorkFeature("WorkAxis", "X Axis", 12551, "0 0 0", "1 0 0", null);
			AddWorkFeature("WorkAxis", "Y Axis", 12551, "0 0 0", "0 1 0", null);
			AddWorkFeature("WorkAxis", "Z Axis", 12551, "0 0 0", "0 0 1", null);
			AddWorkFeature("WorkPlane", "YZ Plane", 12041, "0 0 0", "0 1 0", "0 0 1");
			AddWorkFeature("WorkPlane", "XZ Plane", 12041, "0 0 0", "1 0 0", "0 0 1");
			AddWorkFeature("WorkPlane", "XY Plane", 12041, "0 0 0", "1 0 0", "0 1 0");
		}

		public object Document { get { return Doc; } }
		public Parameters Parameters { get; private set; }
		public WorkPlanes WorkPlanes { get; private set; }
		public WorkAxes WorkAxes { get; private set; }
		public WorkPoints WorkPoints { get; private set; }
		public iMateDefinitions iMateDefinitions { get; } = new StandIniMateDefinitions();
		public PlanarSketches Sketches { get; private set; }
		public Features Features { get; private set; }

		internal void Read(XElement root)
		{
			foreach (XElement element in root.Elements())
				Read(element.Name.LocalName, element);
		}

		protected virtual void Read(string kind, XElement element)
		{
			if (kind == "Parameter")
				((StandInParameters)Parameters).Add(new StandInParameter(Doc, (string)element.Attribute("Name"), (string)element.Attribute("Expression")));
			else if (kind == "Sketch")
				((StandInSketches)Sketches).Add(new StandInSketch(this, element));
			else if (kind.StartsWith("Work"))
			{
				StandInWorkFeature feature = AddWorkFeature(kind, (string)element.Attribute("Name"), 0, (string)element.Attribute("Origin") ?? "0 0 0",
					(string)element.Attribute("XAxis") ?? "1 0 0", (string)element.Attribute("YAxis") ?? "0 1 0");
				feature.Grounded = (bool?)element.Attribute("Grounded") ?? true;
				feature.Visible = (bool?)element.Attribute("Visible") ?? true;
			}
			else if (kind == "iMate")
				((StandIniMateDefinitions)iMateDefinitions).Add(new StandIniMateDefinition(this, element));
			else
				throw new FormatException(Doc.FullFileName + ": unknown element " + kind);
		}

		private StandInWorkFeature AddWorkFeature(string kind, string name, int definitionType, string origin, string xAxis, string yAxis)
		{
			IList list = kind == "WorkPlane" ? ((StandInWorkPlanes)WorkPlanes).Items
				: kind == "WorkAxis" ? ((StandInWorkAxes)WorkAxes).Items
				: kind == "WorkPoint" ? (IList)((StandInWorkPoints)WorkPoints).Items : null;
			if (list == null)
				throw new FormatException(Doc.FullFileName + ": unknown element " + kind);
			StandInWorkFeature feature = kind == "WorkPlane" ? new StandInWorkPlane() : kind == "WorkAxis" ? new StandInWorkAxis() : (StandInWorkFeature)new StandInWorkPoint();
			feature.Initialize(Doc, list, name, definitionType, Vector(origin), Vector(xAxis), Vector(yAxis));
			list.Add(feature);
			return feature;
		}

		internal static StandInGeometry Vector(string text)
		{
			if (text == null)
				return null;
			double[] xyz = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
			return new StandInGeometry(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0);
		}
	}

	public class StandInPartDefinition : StandInDefinition, PartComponentDefinition
	{
		public StandInPartDefinition(StandInDocument doc) : base(doc) { }

		public ReferenceComponents ReferenceComponents { get; } = new StandInReferenceComponents();
		public SurfaceBodies SurfaceBodies { get { return null; } }
	}

	/// <summary>An assembly's definition: its occurrences, constraints and iMate results; patterns are not modelled and stay empty.</summary>
	public class StandInAssemblyDefinition : StandInDefinition, AssemblyComponentDefinition
	{
		public StandInAssemblyDefinition(StandInDocument doc) : base(doc)
		{
			Occurrences = new StandInOccurrences();
			Constraints = new StandInConstraints(this);
			iMateResults = new StandIniMateResults(this);
			RepresentationsManager = new StandInRepresentations();
		}

		public ComponentOccurrences Occurrences { get; private set; }
		public AssemblyConstraints Constraints { get; private set; }
		public OccurrencePatterns OccurrencePatterns { get { return new StandInEmpty(); } }
		public iMateResults iMateResults { get; private set; }
		public RepresentationsManager RepresentationsManager { get; private set; }
		/// <summary>The occurrence being edited in place: none, since the host edits the assembly itself only.</summary>
		public ComponentOccurrence ActiveOccurrence { get { return null; } }

		protected override void Read(string kind, XElement element)
		{
			if (kind == "Constraint")
			{
				((StandInConstraints)Constraints).Add(StandInConstraint.Read(this, element));
				return;
			}
			if (kind != "Occurrence")
			{
				base.Read(kind, element);
				return;
			}
			StandInDocuments documents = (StandInDocuments)Doc.App.Documents;
			Document doc = documents.Open(documents.Resolve((string)element.Attribute("File"), Doc), false);
			string name = StandInNames.Free(System.IO.Path.GetFileNameWithoutExtension(doc.FullFileName) + ":", Occurrences.Cast<ComponentOccurrence>().Select(o => o.Name));
			((StandInOccurrences)Occurrences).Add(new StandInOccurrence(this, (string)element.Attribute("Name") ?? name, doc));
		}
	}

	/// <summary>The collections of the things that the host does not model: always empty.</summary>
	public class StandInEmpty : StandInList<object>, OccurrencePatterns, PlanarSketches
	{
		OccurrencePattern OccurrencePatterns.this[int Index] { get { return null; } }
	}

	public interface ComponentOccurrences : IEnumerable
	{
		int Count { get; }
		ComponentOccurrence this[int Index] { get; }
	}

	public class StandInOccurrences : StandInList<ComponentOccurrence>, ComponentOccurrences { }

	public interface ComponentOccurrence
	{
		BOMStructureEnum BOMStructure { get; set; }
		ComponentDefinition ContextDefinition { get; }
		ComponentDefinition Definition { get; }
		bool HasBodyOverride { get; }
		string Name { get; }
		ComponentOccurrencesEnumerator OccurrencePath { get; }
		OccurrencePatternElement PatternElement { get; }
		DocumentDescriptor ReferencedDocumentDescriptor { get; }
		SurfaceBodies SurfaceBodies { get; }
		ObjectTypeEnum Type { get; }
		void Delete();
		void SetDesignViewRepresentation(string Representation, string Reserved, bool Associative);
		void CreateGeometryProxy(object Geometry, out object Result);
	}

	public interface DocumentDescriptor
	{
		string FullDocumentName { get; }
		object ReferencedDocument { get; }
		FileDescriptor ReferencedFileDescriptor { get; }
		bool ReferenceMissing { get; }
		bool ReferenceSuppressed { get; }
	}

	public interface FileDescriptor
	{
		string FullFileName { get; }
	}

	/// <summary>A component of an assembly, placed once; it also describes the document it references.</summary>
	public class StandInOccurrence : ComponentOccurrence, DocumentDescriptor, FileDescriptor
	{
		private readonly StandInAssemblyDefinition parent;
		private readonly Document doc;

		public StandInOccurrence(StandInAssemblyDefinition parent, string name, Document doc)
		{
			this.parent = parent;
			this.doc = doc;
			Name = name;
			AttributeSets = new StandInAttributeSets(parent.Doc, this);
		}

		public string Name { get; private set; }
		public AttributeSets AttributeSets { get; private set; }
		public ObjectTypeEnum Type { get { return ObjectTypeEnum.kComponentOccurrenceObject; } }
		public BOMStructureEnum BOMStructure { get; set; }
		public ComponentDefinition ContextDefinition { get { return parent; } }
		public ComponentDefinition Definition { get { return doc is PartDocument ? (ComponentDefinition)((PartDocument)doc).ComponentDefinition : ((AssemblyDocument)doc).ComponentDefinition; } }
		public bool HasBodyOverride { get { return false; } }
		public DocumentDescriptor ReferencedDocumentDescriptor { get { return this; } }
		public string FullDocumentName { get { return doc.FullDocumentName; } }
		public string FullFileName { get { return doc.FullFileName; } }
		public object ReferencedDocument { get { return doc; } }
		public FileDescriptor ReferencedFileDescriptor { get { return this; } }
		public bool ReferenceMissing { get { return false; } }
		public bool ReferenceSuppressed { get { return false; } }
		public ComponentOccurrencesEnumerator OccurrencePath { get { return null; } }
		public OccurrencePatternElement PatternElement { get { return null; } }
		public SurfaceBodies SurfaceBodies { get { return null; } }
		public void SetDesignViewRepresentation(string Representation, string Reserved, bool Associative) { }

		/// <summary>An entity of the component's document seen from the assembly; the host has proxies of work planes and iMates only.</summary>
		public void CreateGeometryProxy(object Geometry, out object Result)
		{
			if (Geometry is StandIniMateDefinition)
				Result = new StandIniMateDefinitionProxy(this, (StandIniMateDefinition)Geometry);
			else if (Geometry is WorkPlane)
				Result = new StandInWorkPlaneProxy(this, (WorkPlane)Geometry);
			else
				throw new NotSupportedException("The stand-in host has proxies of work planes and iMates only.");
		}

		public void Delete()
		{
			var items = ((StandInOccurrences)parent.Occurrences).Items;
			int index = items.IndexOf(this);
			items.Remove(this);
			parent.Doc.Changed(() => items.Insert(index, this));
		}
	}

	public interface Parameters : IEnumerable
	{
		int Count { get; }
		Parameter this[int Index] { get; }
	}

	public class StandInParameters : StandInList<Parameter>, Parameters { }

	public interface Parameter
	{
		string Name { get; }
		string Units { get; }
		object Value { get; set; }
	}

	/// <summary>A model parameter: its value is held in database units, its units are those of its expression.</summary>
	public class StandInParameter : StandInValue, Parameter
	{
		public StandInParameter(StandInDocument doc, string name, string expression)
			: base(doc, ((StandInUnitsOfMeasure)doc.UnitsOfMeasure).Parse(expression, "ul", out int unit))
		{
			Name = name;
			Units = StandInUnitsOfMeasure.Names[unit];
		}

		public string Name { get; private set; }
		public string Units { get; private set; }

		/// <summary>A value given as a number in database units (cm, rad) or as an expression.</summary>
		internal static string Expression(object value, string unit)
		{
			return value is double ? ((double)value).ToString("R", CultureInfo.InvariantCulture) + " " + unit : (string)value;
		}
	}
}
