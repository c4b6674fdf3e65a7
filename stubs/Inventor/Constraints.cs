// Stand-in for the CAD host (see Host.cs): the constraints of an assembly, read from its file:
//   <Constraint Kind="Mate" Name="Mate:1" One="Bolt:1/XY Plane" Two="Mid" Offset="5 mm" />
// Each side names a work plane: of a component ("occurrence/plane", seen through a proxy) or of
// the assembly itself ("plane"). Mate constraints are modelled; a constraint of any other kind has
// only what every constraint has. Parts have no reference components: the collection stays empty.
using System;
using System.Linq;
using System.Xml.Linq;

namespace Inventor
{
	/// <summary>The constraints of an assembly; new ones are mates, which an abort or Undo takes back.</summary>
	public class StandInConstraints : StandInList<AssemblyConstraint>, AssemblyConstraints
	{
		private readonly StandInAssemblyDefinition parent;

		public StandInConstraints(StandInAssemblyDefinition parent)
		{
			this.parent = parent;
		}

		/// <summary>A mate of two work planes at an offset: a number in cm or an expression.</summary>
		public MateConstraint AddMateConstraint(object EntityOne, object EntityTwo, object Offset, InferredTypeEnum EntityOneInferenceType, InferredTypeEnum EntityTwoInferenceType, object BiasPointOne, object BiasPointTwo)
		{
			int number = 1;
			while (Items.Any(c => c.Name == "Mate:" + number))
				number++;
			string name = "Mate:" + number;
			string offset = Offset is double ? ((double)Offset).ToString("R", System.Globalization.CultureInfo.InvariantCulture) + " cm" : (string)Offset;
			StandInMateConstraint mate = new StandInMateConstraint(parent, name, EntityOne, EntityTwo, new StandInParameter(parent.Doc, name + ".Offset", offset));
			Add(mate);
			parent.Doc.Changed(() =>
			{
				Items.Remove(mate);
				parent.Doc.Attributed.Remove((StandInAttributeSets)mate.AttributeSets);
			});
			return mate;
		}

		public FlushConstraint AddFlushConstraint(object EntityOne, object EntityTwo, object Offset, object BiasPointOne, object BiasPointTwo) { throw NotModelled(); }
		public AngleConstraint AddAngleConstraint(object EntityOne, object EntityTwo, object Angle, object BiasPointOne, object BiasPointTwo) { throw NotModelled(); }
		public InsertConstraint AddInsertConstraint(object EntityOne, object EntityTwo, bool AxesOpposed, object Distance, object BiasPointOne, object BiasPointTwo) { throw NotModelled(); }
		public TangentConstraint AddTangentConstraint(object EntityOne, object EntityTwo, bool InsideTangency, object Offset, object BiasPointOne, object BiasPointTwo) { throw NotModelled(); }

		private static Exception NotModelled()
		{
			return new NotSupportedException("The stand-in host models mate constraints only.");
		}
	}

	/// <summary>The design view representations of an assembly: Master, active at first, and those added.</summary>
	public class StandInRepresentations : StandInList<DesignViewRepresentation>, RepresentationsManager, DesignViewRepresentations
	{
		public StandInRepresentations()
		{
			ActiveDesignViewRepresentation = Add(new StandInDesignView(this, "Master", DesignViewTypeEnum.kMasterDesignViewType));
		}

		public DesignViewRepresentations DesignViewRepresentations { get { return this; } }
		public PositionalRepresentations PositionalRepresentations { get { return null; } }
		public DesignViewRepresentation ActiveDesignViewRepresentation { get; internal set; }

		public DesignViewRepresentation this[object Index]
		{
			get { return Index is int ? this[(int)Index] : Items.FirstOrDefault(r => r.Name == (string)Index); }
		}

		public DesignViewRepresentation Add(string Name, bool Private)
		{
			return Add(new StandInDesignView(this, Name, 0));
		}
	}

	public class StandInDesignView : DesignViewRepresentation
	{
		private readonly StandInRepresentations owner;

		internal StandInDesignView(StandInRepresentations owner, string name, DesignViewTypeEnum type)
		{
			this.owner = owner;
			Name = name;
			DesignViewType = type;
		}

		public string Name { get; private set; }
		public DesignViewTypeEnum DesignViewType { get; private set; }
		public void Activate() { owner.ActiveDesignViewRepresentation = this; }
	}

	/// <summary>A constraint between two work planes; it places nothing, since the host has no geometry to move.</summary>
	public class StandInConstraint : AssemblyConstraint
	{
		private readonly StandInAssemblyDefinition parent;

		internal StandInConstraint(StandInAssemblyDefinition parent, string name, object one, object two)
		{
			this.parent = parent;
			Name = name;
			EntityOne = one;
			EntityTwo = two;
			AttributeSets = new StandInAttributeSets(parent.Doc, this);
		}

		/// <summary>A constraint element of the assembly's file; its sides name work planes that are there already.</summary>
		internal static StandInConstraint Read(StandInAssemblyDefinition parent, XElement element)
		{
			string name = (string)element.Attribute("Name");
			object one = Plane(parent, (string)element.Attribute("One")), two = Plane(parent, (string)element.Attribute("Two"));
			if ((string)element.Attribute("Kind") != "Mate")
				return new StandInConstraint(parent, name, one, two);
			return new StandInMateConstraint(parent, name, one, two, new StandInParameter(parent.Doc, name + ".Offset", (string)element.Attribute("Offset") ?? "0"));
		}

		private static object Plane(StandInAssemblyDefinition parent, string path)
		{
			string[] parts = (path ?? string.Empty).Split('/');
			ComponentOccurrence occurrence = parts.Length > 1 ? parent.Occurrences.Cast<ComponentOccurrence>().FirstOrDefault(o => o.Name == parts[0]) : null;
			WorkPlanes planes = occurrence == null ? parent.WorkPlanes : ((StandInDefinition)occurrence.Definition).WorkPlanes;
			WorkPlane plane = planes.Cast<WorkPlane>().FirstOrDefault(p => p.Name == parts[parts.Length - 1]);
			if (plane == null || (parts.Length > 1 && occurrence == null))
				throw new FormatException(parent.Doc.FullFileName + ": no work plane " + path);
			return occurrence == null ? (object)plane : new StandInWorkPlaneProxy(occurrence, plane);
		}

		public string Name { get; private set; }
		public AttributeSets AttributeSets { get; private set; }
		public object EntityOne { get; private set; }
		public object EntityTwo { get; private set; }
		public ComponentOccurrence OccurrenceOne { get { return Occurrence(EntityOne); } }
		public ComponentOccurrence OccurrenceTwo { get { return Occurrence(EntityTwo); } }
		public virtual ObjectTypeEnum Type { get { return ObjectTypeEnum.kAssemblyConstraintObject; } }
		public HealthStatusEnum HealthStatus { get { return HealthStatusEnum.kUpToDateHealth; } }
		public iMateResult iMateResult { get { return null; } }

		private static ComponentOccurrence Occurrence(object entity)
		{
			return entity is WorkPlaneProxy ? ((WorkPlaneProxy)entity).ContainingOccurrence : null;
		}

		/// <summary>Takes the constraint out of the assembly, with its attributes; an abort or Undo puts it back.</summary>
		public void Delete()
		{
			var items = ((StandInConstraints)parent.Constraints).Items;
			int index = items.IndexOf(this);
			items.Remove(this);
			parent.Doc.Attributed.Remove((StandInAttributeSets)AttributeSets);
			parent.Doc.Changed(() =>
			{
				items.Insert(index, this);
				parent.Doc.Attributed.Add((StandInAttributeSets)AttributeSets);
			});
		}
	}

	/// <summary>A mate of two planes at an offset; neither side has an inferred line or point.</summary>
	public class StandInMateConstraint : StandInConstraint, MateConstraint
	{
		internal StandInMateConstraint(StandInAssemblyDefinition parent, string name, object one, object two, Parameter offset)
			: base(parent, name, one, two)
		{
			Offset = offset;
		}

		public Parameter Offset { get; private set; }
		public InferredTypeEnum EntityOneInferredType { get { return InferredTypeEnum.kNoInference; } }
		public InferredTypeEnum EntityTwoInferredType { get { return InferredTypeEnum.kNoInference; } }
		public override ObjectTypeEnum Type { get { return ObjectTypeEnum.kMateConstraintObject; } }
	}

	/// <summary>A work plane of a component, seen from the assembly; components are not moved, so it lies where its plane does.</summary>
	public class StandInWorkPlaneProxy : WorkPlaneProxy
	{
		public StandInWorkPlaneProxy(ComponentOccurrence occurrence, WorkPlane plane)
		{
			ContainingOccurrence = occurrence;
			NativeObject = plane;
		}

		public ComponentOccurrence ContainingOccurrence { get; private set; }
		public WorkPlane NativeObject { get; private set; }
		public ObjectTypeEnum Type { get { return ObjectTypeEnum.kWorkPlaneProxyObject; } }
		public AttributeSets AttributeSets { get { return NativeObject.AttributeSets; } }
		public object DefinitionType { get { return NativeObject.DefinitionType; } }
		public bool Grounded { get { return NativeObject.Grounded; } }
		public string Name { get { return NativeObject.Name; } }
		public bool Visible { get { return NativeObject.Visible; } }
		public void Delete(bool RetainDependents) { NativeObject.Delete(RetainDependents); }
		public void GetPosition(out Point Origin, out UnitVector XAxis, out UnitVector YAxis) { NativeObject.GetPosition(out Origin, out XAxis, out YAxis); }
	}

	public class StandInReferenceComponents : StandInList<object>, ReferenceComponents, DerivedPartComponents
	{
		public DerivedPartComponents DerivedPartComponents { get { return this; } }
	}
}
