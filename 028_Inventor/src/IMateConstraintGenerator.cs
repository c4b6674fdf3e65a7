/*
 * Supplies the "IMate" kind to the constraint base generator and passes the two iMate rules to
 * WriteRuleValue, first and then second.
 */
using Inventor;
using Intent.Adopt;
using Autodesk.Intent.Kernel;

class IMateConstraintGenerator : ConstraintGenerator {
	public IMateConstraintGenerator() : base("IMate") {
	}

	protected override void FillInDetails() {
		WriteRuleValue("iMate1");
		WriteRuleValue("iMate2");
	}
}
