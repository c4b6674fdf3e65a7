/*
 * Supplies the "Extrude" kind to the assembly feature base generator and lists the extrude's rule
 * names for WriteRuleValue.
 */
using Intent.Adopt;

class AssemblyExtrudeFeatureGenerator : AssemblyFeatureGenerator {
	public AssemblyExtrudeFeatureGenerator() : base("Extrude") {
	}

	/// <summary>
	/// The sketch rules come first, then distance, extent and taper, and then the paired part and
	/// entity rules for the to and from faces; the calls run in exactly this sequence.
	/// </summary>
	protected override void FillInDetails() {
		WriteRuleValue("sketchPart");
		WriteRuleValue("sketchName");
		WriteRuleValue("%%workPlaneSuffix");
		WriteRuleValue("%%sketchSuffix");
		WriteRuleValue("%%hideSketchPart?");
		WriteRuleValue("distance");
		WriteRuleValue("extent");
		WriteRuleValue("taper");
		WriteRuleValue("throughAllType");
		WriteRuleValue("toEntityPart");
		WriteRuleValue("toEntity");
		WriteRuleValue("extendToFace?");
		WriteRuleValue("fromFacePart");
		WriteRuleValue("fromFace");
		WriteRuleValue("extendFromFace?");
		WriteRuleValue("toFacePart");
		WriteRuleValue("toFace");
	}
}
