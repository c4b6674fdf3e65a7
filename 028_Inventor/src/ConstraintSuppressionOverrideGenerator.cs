/*
 * Supplies the "ConstraintSuppress" kind to the override base generator, passing the constraint
 * rule and then its override value.
 */
using Intent.Adopt;

class ConstraintSuppressionOverrideGenerator : PosRepOverrideGenerator {
	public ConstraintSuppressionOverrideGenerator() : base("ConstraintSuppress") {
	}

	protected override void FillInDetails() {
		WriteRuleValue("constraint");
		WriteRuleValue("overrideValue");
	}
}
