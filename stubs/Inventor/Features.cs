// Stand-in for the CAD host (see Host.cs): the planar sketches of parts and assemblies, read from
// their file with their points (centimetres in the sketch's plane), and the hole and extrude
// features added on them:
//   <Sketch Name="Holes"><Point Position="1 2" /><Point Position="3 2" /></Sketch>
// The host has no geometry: a sketch's profile is the sketch itself, and a feature keeps the
// values it was made with and cuts nothing.
using System;
using System.Collections;
using System.Linq;
using System.Xml.Linq;

namespace Inventor
{
	public class StandInSketches : StandInList<PlanarSketch>, PlanarSketches { }

	/// <summary>A sketch of points; its one profile is the sketch itself.</summary>
	public class StandInSketch : PlanarSketch, Profiles, Profile
	{
		private readonly StandInDefinition parent;

		internal StandInSketch(StandInDefinition parent, XElement element)
		{
			this.parent = parent;
			Name = (string)element.Attribute("Name");
			SketchPoints = element.Elements("Point").Select(p => StandInDefinition.Vector((string)p.Attribute("Position"))).ToArray();
			AttributeSets = new StandInAttributeSets(parent.Doc, this);
		}

		public string Name { get; private set; }
		public AttributeSets AttributeSets { get; private set; }
		public IEnumerable SketchPoints { get; private set; }
		public Profiles Profiles { get { return this; } }
		public Profile AddForSolid(bool Combine, object Curves, object Reserved) { return this; }
		IEnumerator IEnumerable.GetEnumerator() { return new object[] { this }.GetEnumerator(); }
		public void Delete() { ((StandInSketches)parent.Sketches).RemoveUndoable(parent.Doc, this, AttributeSets); }
	}

	/// <summary>The features of a part or an assembly: new holes and extrusions, which an abort or Undo takes back.</summary>
	public class StandInFeatures : StandInList<PartFeature>, Features, ExtrudeFeatures, HoleFeatures
	{
		private readonly StandInDefinition parent;

		internal StandInFeatures(StandInDefinition parent)
		{
			this.parent = parent;
		}

		public ExtrudeFeatures ExtrudeFeatures { get { return this; } }
		public HoleFeatures HoleFeatures { get { return this; } }
		public NonParametricBaseFeatures NonParametricBaseFeatures { get { return null; } }

		/// <summary>An extrusion of a sketch's profile by a distance: a number in cm or an expression.</summary>
		public ExtrudeFeature AddByDistanceExtent(Profile Profile, object Distance, PartFeatureExtentDirectionEnum ExtentDirection, PartFeatureOperationEnum Operation, object TaperAngle)
		{
			string name = StandInNames.Free("Extrusion", Items.Select(f => f.Name));
			return Add(new StandInFeature(parent, name) { Sketch = (PlanarSketch)Profile, Distance = Length(name + ".Distance", Distance), Operation = Operation });
		}

		public SketchHolePlacementDefinition CreateSketchPlacementDefinition(ObjectCollection HoleCenterPoints)
		{
			return new StandInHolePlacement { HoleCenterPoints = HoleCenterPoints };
		}

		/// <summary>Drilled holes of a diameter and depth at the placement's centres.</summary>
		public HoleFeature AddDrilledByDistanceExtent(object PlacementDefinition, object HoleDiameter, object Distance, PartFeatureExtentDirectionEnum ExtentDirection, bool FlatBottom, object BottomTipAngle)
		{
			string name = StandInNames.Free("Hole", Items.Select(f => f.Name));
			return Add(new StandInFeature(parent, name)
			{
				HoleCenterPoints = ((StandInHolePlacement)PlacementDefinition).HoleCenterPoints,
				HoleDiameter = Length(name + ".Diameter", HoleDiameter),
				Distance = Length(name + ".Distance", Distance)
			});
		}

		private StandInFeature Add(StandInFeature feature)
		{
			return (StandInFeature)AddUndoable(parent.Doc, feature, feature.AttributeSets);
		}

		private Parameter Length(string name, object value)
		{
			return new StandInParameter(parent.Doc, name, StandInParameter.Expression(value, "cm"));
		}
	}

	public class StandInHolePlacement : SketchHolePlacementDefinition
	{
		public ObjectCollection HoleCenterPoints { get; internal set; }
	}

	/// <summary>A hole (its centres, diameter and depth) or an extrusion (its sketch, distance and operation).</summary>
	public class StandInFeature : HoleFeature, ExtrudeFeature
	{
		private readonly StandInDefinition parent;

		internal StandInFeature(StandInDefinition parent, string name)
		{
			this.parent = parent;
			Name = name;
			AttributeSets = new StandInAttributeSets(parent.Doc, this);
		}

		public string Name { get; private set; }
		public AttributeSets AttributeSets { get; private set; }
		public ComponentDefinition Parent { get { return parent; } }
		/// <summary>The components that an assembly feature cuts: none is named.</summary>
		public IEnumerable Participants { get { return new ComponentOccurrence[0]; } }
		public ObjectCollection HoleCenterPoints { get; internal set; }
		public Parameter HoleDiameter { get; internal set; }
		public PlanarSketch Sketch { get; internal set; }
		public Parameter Distance { get; internal set; }
		public PartFeatureOperationEnum Operation { get; internal set; }

		/// <summary>The host's arguments are optional: a late-bound call without them deletes the feature too.</summary>
		public void Delete()
		{
			Delete(false, false, false);
		}

		public void Delete(bool RetainConsumedSketches, bool RetainDependentFeaturesAndSketches, bool RetainDependentWorkFeatures)
		{
			((StandInFeatures)parent.Features).RemoveUndoable(parent.Doc, this, AttributeSets);
		}
	}
}
