/*
 * Supplies the "Circular" kind to the occurrence pattern base generator, passing the axis part,
 * name and direction, then count and offset, to WriteRuleValue.
 */
using Inventor;
using Intent.Adopt;

class CircularOccurrencePatternGenerator : OccurrencePatternGenerator {
	public CircularOccurrencePatternGenerator() : base("Circular") {
	}

	protected override void FillInDetails() {
		WriteRuleValue("axisEntityPart");
		WriteRuleValue("axisEntityName");
		WriteRuleValue("axisNaturalDirection?");
		WriteRuleValue("elementCount");
		WriteRuleValue("angleOffset");
	}
}
