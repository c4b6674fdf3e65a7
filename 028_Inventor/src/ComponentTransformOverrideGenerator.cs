/*
 * Supplies the "ComponentTransform" kind to the override base generator; unlike the other
 * component overrides it passes overrideFrame rather than overrideValue.
 */
using Intent.Adopt;

class ComponentTransformOverrideGenerator : PosRepOverrideGenerator {
	public ComponentTransformOverrideGenerator() : base("ComponentTransform") {
	}

	protected override void FillInDetails() {
		WriteRuleValue("componentOccurrence");
		WriteRuleValue("overrideFrame");
	}
}
