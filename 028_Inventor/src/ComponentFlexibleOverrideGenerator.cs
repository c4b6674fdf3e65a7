/*
 * Supplies the "ComponentFlexible" kind to the override base generator, passing the component
 * occurrence and then the override value.
 */
using Intent.Adopt;

class ComponentFlexibleOverrideGenerator : PosRepOverrideGenerator {
	public ComponentFlexibleOverrideGenerator() : base("ComponentFlexible") {
	}

	protected override void FillInDetails() {
		WriteRuleValue("componentOccurrence");
		WriteRuleValue("overrideValue");
	}
}
