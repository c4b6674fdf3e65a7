/*
 * Supplies the "ComponentRepresentation" kind to the override base generator, passing the
 * component occurrence and then the override value to WriteRuleValue.
 */
using Intent.Adopt;

class ComponentRepresentationOverrideGenerator : PosRepOverrideGenerator {
	public ComponentRepresentationOverrideGenerator() : base("ComponentRepresentation") {
	}

	protected override void FillInDetails() {
		WriteRuleValue("componentOccurrence");
		WriteRuleValue("overrideValue");
	}
}
