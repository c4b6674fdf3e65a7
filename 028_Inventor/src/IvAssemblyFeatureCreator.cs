using Autodesk.Intent.InventorUtils;

/// <summary>
/// Makes the assembly feature that a rule function asks for: its arguments are the part of the
/// assembly and the name of the assembly's sketch, then those of the feature's kind, lengths in the
/// project's units.
/// </summary>
unsafe abstract class IvAssemblyFeatureCreator : IvCreator
{
	protected IvAssemblyFeatureCreator(void* p, ArgList* args, Value* rv, void* reserved) : base(p, args, rv, reserved)
	{
	}

	public void Execute()
	{
		Inventor.AssemblyDocument assembly = (Inventor.AssemblyDocument)Module1.iv_getDocument(PartArg(1), m_p, m_args, m_rv, m_reserved);
		string sketchName = ArgValue(2) as string;
		Inventor.PlanarSketch sketch = Module1.getSketchPtr((Inventor.Document)assembly, sketchName, new NativeObjectSearchScope(true, false));
		if (sketch == null)
			Module1.iv_raiseError("There is no sketch \"" + sketchName + "\" in " + assembly.DisplayName + ".");
		RemakeFor((Inventor.Document)assembly, refChain => new IvxAssemblyFeatureHandle(CreateFeature(assembly.ComponentDefinition.Features, sketch), refChain));
	}

	protected abstract Inventor.PartFeature CreateFeature(Inventor.Features features, Inventor.PlanarSketch sketch);
}

/// <summary>An extrusion of the sketch's profile that cuts the assembly: distance.</summary>
unsafe class IvAssemblyExtrudeCreator : IvAssemblyFeatureCreator
{
	public IvAssemblyExtrudeCreator(void* p, ArgList* args, Value* rv, void* reserved) : base(p, args, rv, reserved)
	{
	}

	protected override Inventor.PartFeature CreateFeature(Inventor.Features features, Inventor.PlanarSketch sketch)
	{
		return features.ExtrudeFeatures.AddByDistanceExtent(sketch.Profiles.AddForSolid(), GLOBALS.ModelLength(NumberArg(3, 0)),
			Inventor.PartFeatureExtentDirectionEnum.kPositiveExtentDirection, Inventor.PartFeatureOperationEnum.kCutOperation);
	}
}

/// <summary>Drilled holes at the sketch's points: diameter and depth.</summary>
unsafe class IvAssemblyHoleCreator : IvAssemblyFeatureCreator
{
	public IvAssemblyHoleCreator(void* p, ArgList* args, Value* rv, void* reserved) : base(p, args, rv, reserved)
	{
	}

	protected override Inventor.PartFeature CreateFeature(Inventor.Features features, Inventor.PlanarSketch sketch)
	{
		Inventor.HoleFeatures holes = features.HoleFeatures;
		Inventor.ObjectCollection centers = ThisApplication.TransientObjects.CreateObjectCollection(sketch.SketchPoints);
		return holes.AddDrilledByDistanceExtent(holes.CreateSketchPlacementDefinition(centers), GLOBALS.ModelLength(NumberArg(3, 0)),
			GLOBALS.ModelLength(NumberArg(4, 0)), Inventor.PartFeatureExtentDirectionEnum.kPositiveExtentDirection);
	}
}
