/*
 * Supplies the "Hole" kind to the assembly feature base generator and passes the hole's rule names
 * to WriteRuleValue in a fixed sequence. The calls move from placement, through size and drilled
 * type, to thread and tip rules.
 */
using Intent.Adopt;

class AssemblyHoleFeatureGenerator : AssemblyFeatureGenerator {
	public AssemblyHoleFeatureGenerator() : base("Hole") {
	}

	protected override void FillInDetails() {
		// Most references are written as a pair, with the part rule before its entity rule, as
		// with facePart and face.
		WriteRuleValue("facePart");
		WriteRuleValue("face");
		WriteRuleValue("edge1Part");
		WriteRuleValue("edge1");
		WriteRuleValue("distance1");
		WriteRuleValue("edge2Part");
		WriteRuleValue("edge2");
		WriteRuleValue("distance2");
		WriteRuleValue("biasPointPart");
		WriteRuleValue("biasPoint");
		WriteRuleValue("diameter");
		WriteRuleValue("depth");
		WriteRuleValue("extent");
		WriteRuleValue("drilledType");
		// Each diameter rule is followed by its depth or angle rule.
		WriteRuleValue("cboreDiameter");
		WriteRuleValue("cboreDepth");
		WriteRuleValue("spotFaceDiameter");
		WriteRuleValue("spotFaceDepth");
		WriteRuleValue("csinkDiameter");
		WriteRuleValue("csinkAngle");
		WriteRuleValue("concentricReferencePart");
		WriteRuleValue("concentricReference");
		WriteRuleValue("centerPointPart");
		WriteRuleValue("centerPoint");
		WriteRuleValue("directionPart");
		WriteRuleValue("direction");
		WriteRuleValue("sketchPart");
		WriteRuleValue("sketchName");
		WriteRuleValue("%%workPlaneSuffix");
		WriteRuleValue("%%sketchSuffix");
		WriteRuleValue("%%hideSketchPart?");
		// The thread rules follow the sketch rules; the face rules come last.
		WriteRuleValue("rightHanded?");
		WriteRuleValue("parallelThreadType");
		WriteRuleValue("threadDesignation");
		WriteRuleValue("threadClass");
		WriteRuleValue("fullDepthThread?");
		WriteRuleValue("threadDepth");
		WriteRuleValue("taperThreadType");
		WriteRuleValue("flatBottom?");
		WriteRuleValue("bottomTipAngle");
		WriteRuleValue("toFacePart");
		WriteRuleValue("toFace");
		WriteRuleValue("extendToFace?");
	}
}
