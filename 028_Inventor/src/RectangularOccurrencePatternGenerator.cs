using Inventor;
using Intent.Adopt;

class RectangularOccurrencePatternGenerator : OccurrencePatternGenerator {
	public RectangularOccurrencePatternGenerator() : base("Rectangular") {
	}

	/// <summary>
	/// Column and row values are written as two parallel groups in the same order: part, name,
	/// direction, offset, count.
	/// </summary>
	protected override void FillInDetails() {
		WriteRuleValue("columnEntityPart");
		WriteRuleValue("columnEntityName");
		WriteRuleValue("columnNaturalDirection?");
		WriteRuleValue("columnOffset");
		WriteRuleValue("columnCount");
		WriteRuleValue("rowEntityPart");
		WriteRuleValue("rowEntityName");
		WriteRuleValue("rowNaturalDirection?");
		WriteRuleValue("rowOffset");
		WriteRuleValue("rowCount");
	}
}
