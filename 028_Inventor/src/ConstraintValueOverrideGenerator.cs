/*
 * Supplies the "ConstraintValue" kind to the override base generator, passing the constraint rule
 * and then its override value.
 */
using Intent.Adopt;

class ConstraintValueOverrideGenerator : PosRepOverrideGenerator {
	public ConstraintValueOverrideGenerator() : base("ConstraintValue") {
	}

	protected override void FillInDetails() {
		WriteRuleValue("constraint");
		WriteRuleValue("overrideValue");
	}
}
