/*
 * Supplies the "Feature" kind to the occurrence pattern base generator and passes the feature
 * pattern's part and name rules to WriteRuleValue.
 */
using Inventor;
using Intent.Adopt;

class FeatureBasedOccurrencePatternGenerator : OccurrencePatternGenerator {
	public FeatureBasedOccurrencePatternGenerator() : base("Feature") {
	}

	protected override void FillInDetails() {
		WriteRuleValue("featurePatternEntityPart");
		WriteRuleValue("featurePatternEntityName");
	}
}
