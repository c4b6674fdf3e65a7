/*
 * Supplies the "Angle" constraint kind to the base generator, then passes the two reverse flags,
 * the angle and the directed flag to WriteRuleValue in that fixed order.
 */
using Inventor;
using Intent.Adopt;
using Autodesk.Intent.Kernel;

class AngleConstraintGenerator : ConstraintGenerator {
	public AngleConstraintGenerator() : base("Angle") {
	}

	protected override void FillInDetails() {
		WriteRuleValue("reverse1?");
		WriteRuleValue("reverse2?");
		WriteRuleValue("angle");
		WriteRuleValue("directed?");
	}
}
