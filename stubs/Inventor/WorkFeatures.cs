// Stand-in for the CAD host (see Host.cs): the work planes, axes and points of parts and assemblies.
using System.Collections;

namespace Inventor
{
	public interface WorkPlanes : IEnumerable
	{
		int Count { get; }
		WorkPlane this[int Index] { get; }
	}

	public interface WorkAxes : IEnumerable
	{
		int Count { get; }
		WorkAxis this[int Index] { get; }
	}

	public interface WorkPoints : IEnumerable
	{
		int Count { get; }
		WorkPoint this[int Index] { get; }
	}

	public class StandInWorkPlanes : StandInList<WorkPlane>, WorkPlanes { }
	public class StandInWorkAxes : StandInList<WorkAxis>, WorkAxes { }
	public class StandInWorkPoints : StandInList<WorkPoint>, WorkPoints { }

	public interface WorkFeature
	{
		AttributeSets AttributeSets { get; }
		/// <summary>How the feature is defined: the origin features' fixed definitions are 12041 (plane), 12551 (axis) and 12806 (point).</summary>
		object DefinitionType { get; }
		bool Grounded { get; }
		string Name { get; }
		bool Visible { get; }
		void Delete(bool RetainDependents);
	}

	public interface WorkPlane : WorkFeature
	{
		void GetPosition(out Point Origin, out UnitVector XAxis, out UnitVector YAxis);
	}

	public interface WorkAxis : WorkFeature
	{
		/// <summary>A point of the axis and its direction.</summary>
		void GetLineData(out Point RootPoint, out UnitVector Direction);
	}

	public interface WorkPoint : WorkFeature
	{
		Point Point { get; }
	}

	public interface WorkPlaneProxy : WorkPlane, IRxGeometryProxy
	{
		ComponentOccurrence ContainingOccurrence { get; }
		WorkPlane NativeObject { get; }
	}

	public interface WorkAxisProxy : WorkAxis, IRxGeometryProxy
	{
		ComponentOccurrence ContainingOccurrence { get; }
		WorkAxis NativeObject { get; }
	}

	public interface WorkPointProxy : WorkPoint, IRxGeometryProxy
	{
		ComponentOccurrence ContainingOccurrence { get; }
		WorkPoint NativeObject { get; }
	}

	/// <summary>A work feature, grounded and visible unless its file says otherwise, at its position in the definition's model space (centimetres).</summary>
	public abstract class StandInWorkFeature : WorkFeature
	{
		private StandInDocument doc;
		private IList owner;
		private Point origin;
		private UnitVector xAxis, yAxis;

		internal void Initialize(StandInDocument doc, IList owner, string name, int definitionType, StandInGeometry origin, StandInGeometry xAxis, StandInGeometry yAxis)
		{
			this.doc = doc;
			this.owner = owner;
			this.origin = origin;
			this.xAxis = xAxis;
			this.yAxis = yAxis;
			Name = name;
			DefinitionType = definitionType;
			AttributeSets = new StandInAttributeSets(doc, this);
		}

		public AttributeSets AttributeSets { get; private set; }
		public object DefinitionType { get; private set; }
		public string Name { get; private set; }
		public abstract ObjectTypeEnum Type { get; }
		public bool Grounded { get; internal set; } = true;
		public bool Visible { get; internal set; } = true;
		public Point Point { get { return origin; } }

		public void GetPosition(out Point Origin, out UnitVector XAxis, out UnitVector YAxis)
		{
			Origin = origin;
			XAxis = xAxis;
			YAxis = yAxis;
		}

		/// <summary>An axis lies along its x axis.</summary>
		public void GetLineData(out Point RootPoint, out UnitVector Direction)
		{
			RootPoint = origin;
			Direction = xAxis;
		}

		public void Delete(bool RetainDependents)
		{
			int index = owner.IndexOf(this);
			owner.Remove(this);
			doc.Changed(() => owner.Insert(index, this));
		}
	}

	public class StandInWorkPlane : StandInWorkFeature, WorkPlane
	{
		public override ObjectTypeEnum Type { get { return ObjectTypeEnum.kWorkPlaneObject; } }
	}

	public class StandInWorkAxis : StandInWorkFeature, WorkAxis
	{
		public override ObjectTypeEnum Type { get { return ObjectTypeEnum.kWorkAxisObject; } }
	}

	public class StandInWorkPoint : StandInWorkFeature, WorkPoint
	{
		public override ObjectTypeEnum Type { get { return ObjectTypeEnum.kWorkPointObject; } }
	}
}
