// Stand-in for the CAD host (see Host.cs): the constraints of an assembly, read from its file:
//   <Constraint Kind="Mate" Name="Mate:1" One="Bolt:1/XY Plane" Two="Mid" Offset="5 mm" />
//   <Constraint Kind="Flush" ... Offset="5 mm" />   <Constraint Kind="Angle" ... Angle="30 deg" />
//   <Constraint Kind="Insert" ... AxesOpposed="true" Distance="2 mm" />
//   <Constraint Kind="Tangent" ... InsideTangency="true" Offset="1 mm" />
// An absent value is 0, or false. Each side names a work plane: of a component ("occurrence/plane",
// seen through a proxy) or of the assembly itself ("plane"). A constraint of any other kind has only
// what every constraint has. A part or assembly has iMates, read from its file after its work planes:
//   <iMate Name="iMate:1" Kind="Mate" Entity="XY Plane" Offset="0 mm" />
// An iMate is a constraint's kind and values on one of the document's work planes; two iMates joined
// in an assembly make an iMate result, which holds the constraint of the first one's kind and values.
// Composite iMates are not modelled. Parts have no reference components: the collection stays empty.
using System;
using System.Linq;
using System.Xml.Linq;

namespace Inventor
{
	/// <summary>The constraints of an assembly; an abort or Undo takes back those added.</summary>
	public class StandInConstraints : StandInList<AssemblyConstraint>, AssemblyConstraints
	{
		private readonly StandInAssemblyDefinition parent;

		public StandInConstraints(StandInAssemblyDefinition parent)
		{
			this.parent = parent;
		}

		/// <summary>
		/// Adds a constraint of the kind between two entities, described by the values of its file
		/// element, under the kind's first free name.
		/// </summary>
		internal StandInConstraint Add(string kind, object one, object two, params object[] values)
		{
			string name = StandInNames.Free(kind + ":", Items.Select(c => c.Name));
			StandInConstraint constraint = StandInConstraint.Make(parent, new XElement("Constraint", new XAttribute("Kind", kind), new XAttribute("Name", name), values), one, two);
			return (StandInConstraint)AddUndoable(parent.Doc, constraint, constraint.AttributeSets);
		}

		public MateConstraint AddMateConstraint(object EntityOne, object EntityTwo, object Offset, InferredTypeEnum EntityOneInferenceType, InferredTypeEnum EntityTwoInferenceType, object BiasPointOne, object BiasPointTwo)
		{
			return (MateConstraint)Add("Mate", EntityOne, EntityTwo, new XAttribute("Offset", StandInParameter.Expression(Offset, "cm")));
		}

		public FlushConstraint AddFlushConstraint(object EntityOne, object EntityTwo, object Offset, object BiasPointOne, object BiasPointTwo)
		{
			return (FlushConstraint)Add("Flush", EntityOne, EntityTwo, new XAttribute("Offset", StandInParameter.Expression(Offset, "cm")));
		}

		public AngleConstraint AddAngleConstraint(object EntityOne, object EntityTwo, object Angle, object BiasPointOne, object BiasPointTwo)
		{
			return (AngleConstraint)Add("Angle", EntityOne, EntityTwo, new XAttribute("Angle", StandInParameter.Expression(Angle, "rad")));
		}

		public InsertConstraint AddInsertConstraint(object EntityOne, object EntityTwo, bool AxesOpposed, object Distance, object BiasPointOne, object BiasPointTwo)
		{
			return (InsertConstraint)Add("Insert", EntityOne, EntityTwo, new XAttribute("AxesOpposed", AxesOpposed), new XAttribute("Distance", StandInParameter.Expression(Distance, "cm")));
		}

		public TangentConstraint AddTangentConstraint(object EntityOne, object EntityTwo, bool InsideTangency, object Offset, object BiasPointOne, object BiasPointTwo)
		{
			return (TangentConstraint)Add("Tangent", EntityOne, EntityTwo, new XAttribute("InsideTangency", InsideTangency), new XAttribute("Offset", StandInParameter.Expression(Offset, "cm")));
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
			return Make(parent, element, Plane(parent, (string)element.Attribute("One")), Plane(parent, (string)element.Attribute("Two")));
		}

		/// <summary>The constraint of the element's kind and values between two entities.</summary>
		internal static StandInConstraint Make(StandInAssemblyDefinition parent, XElement element, object one, object two)
		{
			switch ((string)element.Attribute("Kind"))
			{
				case "Mate": return new StandInMateConstraint(parent, element, one, two);
				case "Flush": return new StandInFlushConstraint(parent, element, one, two);
				case "Angle": return new StandInAngleConstraint(parent, element, one, two);
				case "Insert": return new StandInInsertConstraint(parent, element, one, two);
				case "Tangent": return new StandInTangentConstraint(parent, element, one, two);
				default: return new StandInConstraint(parent, (string)element.Attribute("Name"), one, two);
			}
		}

		/// <summary>The work plane of a path: "occurrence/plane" (of an assembly's component, seen through a proxy) or "plane".</summary>
		internal static object Plane(StandInDefinition parent, string path)
		{
			string[] parts = (path ?? string.Empty).Split('/');
			ComponentOccurrence occurrence = parts.Length > 1 && parent is StandInAssemblyDefinition
				? ((StandInAssemblyDefinition)parent).Occurrences.Cast<ComponentOccurrence>().FirstOrDefault(o => o.Name == parts[0]) : null;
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
		/// <summary>The iMate result that made the constraint, if any.</summary>
		public iMateResult iMateResult { get; internal set; }

		private static ComponentOccurrence Occurrence(object entity)
		{
			return entity is WorkPlaneProxy ? ((WorkPlaneProxy)entity).ContainingOccurrence : null;
		}

		/// <summary>Takes the constraint out of the assembly, with its attributes; an abort or Undo puts it back.</summary>
		public void Delete()
		{
			((StandInConstraints)parent.Constraints).RemoveUndoable(parent.Doc, this, AttributeSets);
		}
	}

	/// <summary>
	/// A constraint of a kind that has a value (an offset, angle or distance) and, for some kinds, a
	/// flag, read from its element: 0 and false when absent.
	/// </summary>
	public abstract class StandInValuedConstraint : StandInConstraint
	{
		internal readonly Parameter Value;
		internal readonly bool Flag;

		internal StandInValuedConstraint(StandInAssemblyDefinition parent, XElement element, object one, object two, string value, string flag)
			: base(parent, (string)element.Attribute("Name"), one, two)
		{
			Value = new StandInParameter(parent.Doc, Name + "." + value, (string)element.Attribute(value) ?? "0");
			Flag = flag != null && ((bool?)element.Attribute(flag) ?? false);
		}
	}

	/// <summary>A mate of two planes at an offset; neither side has an inferred line or point.</summary>
	public class StandInMateConstraint : StandInValuedConstraint, MateConstraint
	{
		internal StandInMateConstraint(StandInAssemblyDefinition parent, XElement element, object one, object two) : base(parent, element, one, two, "Offset", null) { }

		public Parameter Offset { get { return Value; } }
		public InferredTypeEnum EntityOneInferredType { get { return InferredTypeEnum.kNoInference; } }
		public InferredTypeEnum EntityTwoInferredType { get { return InferredTypeEnum.kNoInference; } }
		public override ObjectTypeEnum Type { get { return ObjectTypeEnum.kMateConstraintObject; } }
	}

	public class StandInFlushConstraint : StandInValuedConstraint, FlushConstraint
	{
		internal StandInFlushConstraint(StandInAssemblyDefinition parent, XElement element, object one, object two) : base(parent, element, one, two, "Offset", null) { }
		public Parameter Offset { get { return Value; } }
	}

	public class StandInAngleConstraint : StandInValuedConstraint, AngleConstraint
	{
		internal StandInAngleConstraint(StandInAssemblyDefinition parent, XElement element, object one, object two) : base(parent, element, one, two, "Angle", null) { }
		public Parameter Angle { get { return Value; } }
	}

	public class StandInInsertConstraint : StandInValuedConstraint, InsertConstraint
	{
		internal StandInInsertConstraint(StandInAssemblyDefinition parent, XElement element, object one, object two) : base(parent, element, one, two, "Distance", "AxesOpposed") { }
		public Parameter Distance { get { return Value; } }
		public bool AxesOpposed { get { return Flag; } }
	}

	public class StandInTangentConstraint : StandInValuedConstraint, TangentConstraint
	{
		internal StandInTangentConstraint(StandInAssemblyDefinition parent, XElement element, object one, object two) : base(parent, element, one, two, "Offset", "InsideTangency") { }
		public Parameter Offset { get { return Value; } }
		public bool InsideTangency { get { return Flag; } }
	}

	public class StandIniMateDefinitions : StandInList<iMateDefinition>, iMateDefinitions { }

	/// <summary>An iMate of a part or assembly: a constraint's kind and values (its file element), on one of its work planes.</summary>
	public class StandIniMateDefinition : iMateDefinition
	{
		internal StandIniMateDefinition(StandInDefinition parent, XElement element)
		{
			Element = element;
			Entity = StandInConstraint.Plane(parent, (string)element.Attribute("Entity"));
		}

		internal XElement Element { get; private set; }
		internal object Entity { get; private set; }
		public string Name { get { return (string)Element.Attribute("Name"); } }
	}

	/// <summary>An iMate of a component, seen from the assembly.</summary>
	public class StandIniMateDefinitionProxy : iMateDefinition
	{
		internal readonly StandIniMateDefinition Native;
		/// <summary>The iMate's work plane, seen from the assembly.</summary>
		internal readonly object Entity;

		internal StandIniMateDefinitionProxy(ComponentOccurrence occurrence, StandIniMateDefinition native)
		{
			Native = native;
			occurrence.CreateGeometryProxy(native.Entity, out Entity);
		}

		public string Name { get { return Native.Name; } }
	}

	/// <summary>The iMate results of an assembly; an abort or Undo takes back those added.</summary>
	public class StandIniMateResults : StandInList<iMateResult>, iMateResults
	{
		private readonly StandInAssemblyDefinition parent;

		public StandIniMateResults(StandInAssemblyDefinition parent)
		{
			this.parent = parent;
		}

		/// <summary>
		/// Joins two iMates (of the assembly or, through proxies, of its components) by the
		/// constraint of the first one's kind and values.
		/// </summary>
		public iMateResult AddByTwoiMates(object iMateOne, object iMateTwo)
		{
			StandIniMateDefinitionProxy proxyOne = iMateOne as StandIniMateDefinitionProxy, proxyTwo = iMateTwo as StandIniMateDefinitionProxy;
			StandIniMateDefinition one = proxyOne != null ? proxyOne.Native : (StandIniMateDefinition)iMateOne;
			object[] values = one.Element.Attributes().Where(a => a.Name != "Name" && a.Name != "Kind" && a.Name != "Entity").ToArray();
			StandInConstraint constraint = ((StandInConstraints)parent.Constraints).Add((string)one.Element.Attribute("Kind"),
				proxyOne != null ? proxyOne.Entity : one.Entity, proxyTwo != null ? proxyTwo.Entity : ((StandIniMateDefinition)iMateTwo).Entity, values);
			StandIniMateResult result = new StandIniMateResult(parent, StandInNames.Free("iMate:", Items.Select(r => r.Name)), constraint, (iMateDefinition)iMateOne, iMateTwo);
			constraint.iMateResult = result;
			return AddUndoable(parent.Doc, result, result.AttributeSets);
		}
	}

	/// <summary>Two iMates joined: it holds their constraint; it is neither composite nor suppressed.</summary>
	public class StandIniMateResult : iMateResult
	{
		private readonly StandInAssemblyDefinition parent;
		private readonly iMateDefinition one;
		private readonly object two;

		internal StandIniMateResult(StandInAssemblyDefinition parent, string name, StandInConstraint constraint, iMateDefinition one, object two)
		{
			this.parent = parent;
			this.one = one;
			this.two = two;
			Name = name;
			Constraints = new StandInConstraints(parent);
			((StandInConstraints)Constraints).Add(constraint);
			AttributeSets = new StandInAttributeSets(parent.Doc, this);
		}

		public string Name { get; private set; }
		public AttributeSets AttributeSets { get; private set; }
		public AssemblyConstraints Constraints { get; private set; }
		public bool IsComposite { get { return false; } }
		public iMateResult ParentComposite { get { return null; } }
		public bool Suppressed { get { return false; } }

		public void GetInputs(out iMateDefinition iMateDefinitionOne, out object iMateDefinitionTwo)
		{
			iMateDefinitionOne = one;
			iMateDefinitionTwo = two;
		}

		/// <summary>Takes the result out of the assembly with its constraint and attributes; an abort or Undo puts them back.</summary>
		public void Delete()
		{
			((StandIniMateResults)parent.iMateResults).RemoveUndoable(parent.Doc, this, AttributeSets);
			Constraints[1].Delete();
		}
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
