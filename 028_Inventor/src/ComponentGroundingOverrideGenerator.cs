/*
 * Supplies the "ComponentGrounding" kind to the override base generator, passing the component
 * occurrence and then the override value.
 */
using Intent.Adopt;

class ComponentGroundingOverrideGenerator : PosRepOverrideGenerator {
	public ComponentGroundingOverrideGenerator() : base("ComponentGrounding") {
	}

	protected override void FillInDetails() {
		WriteRuleValue("componentOccurrence");
		WriteRuleValue("overrideValue");
	}
}
