/*
 * Supplies the "WorkPoint" kind to the work feature base generator and passes no rules of its own.
 */
using Inventor;
using Intent.Adopt;

class WorkPointGenerator : WorkFeatureGenerator {
	public WorkPointGenerator() : base("WorkPoint") {
	}

	protected override void FillInDetails() {
	}
}
