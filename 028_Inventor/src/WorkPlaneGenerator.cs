/*
 * Supplies the "WorkPlane" kind to the work feature base generator and passes the xAxis and yAxis
 * rules.
 */
using Inventor;
using Intent.Adopt;

class WorkPlaneGenerator : WorkFeatureGenerator {
	public WorkPlaneGenerator() : base("WorkPlane") {
	}

	protected override void FillInDetails() {
		WriteRuleValue("xAxis");
		WriteRuleValue("yAxis");
	}
}
