/*
 * Supplies the "WorkAxis" kind to the work feature base generator and passes the origin point and
 * axis vector rules.
 */
using Inventor;
using Intent.Adopt;

class WorkAxisGenerator : WorkFeatureGenerator {
	public WorkAxisGenerator() : base("WorkAxis") {
	}

	protected override void FillInDetails() {
		WriteRuleValue("%originPt");
		WriteRuleValue("%axisVec");
	}
}
