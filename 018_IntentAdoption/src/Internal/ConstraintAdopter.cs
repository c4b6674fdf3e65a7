using System;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;
using Inventor;

namespace Intent.Adoption.Internal
{
	/// <summary>ObjectAdopter for constraints.</summary>
	public class ConstraintAdopter : ObjectAdopter
	{
		private ConstraintHelper m_helper;
		private AssemblyConstraint m_constraint;

		/// <summary>Constructs a ConstraintAdopter object.</summary>
		/// <param name="constraint">The assembly constraint to adopt.</param>
		public ConstraintAdopter(AssemblyConstraint constraint)
		{
			m_constraint = constraint;
			m_helper     = ConstraintHelper.CreateHelper(m_constraint);
		}

		/// <summary>Performs the adoption.</summary>
		protected override void PerformAdopt()
		{
			// Check if any of the documents of the constraint's
			// entities are not included, and if so, skip this constraint:

			if (!Adopter.AreDocumentsIncluded(m_constraint))
			{
				// Skipped constraints are still logged, so the step detail shows why no rule
				// appears for them.
				string infoString = Adopter.FormatString(
					"AssemblyStep.SkippingConstraint",
					m_constraint.Name, m_helper.GetIntentDesign());
				
				Adopter.Instance.RaiseStepDetail(infoString);
				// Returning here leaves ruleName unset and writes nothing to the output.
				return;
			}
			
			// Set rule name:

			ruleName = IntentAPI.Instance.Utilities.CoerceName(m_constraint.Name);
			
			// The rule name is coerced before logging, but the log shows the original constraint
			// name.
			string detailString = Adopter.FormatString(
				"AssemblyStep.ConstraintInfo",
				m_constraint.Name, m_helper.GetIntentDesign());

			Adopter.Instance.RaiseStepDetail(detailString);

			try
			{
				// Get parameter values for constraint:

				ParameterValueDictionary parmValues = m_helper.GetParameterValues();

				// Create definition in source file:

				string template = AdoptUtil.GetTemplate("iks.AssemblyConstraint");
				// The coerced name is used as the rule name, so two constraints whose names coerce
				// to the same string produce the same rule name.
				OutputWriter.WriteLine(template, ruleName, m_helper.GetIntentDesign(), parmValues.ToString());
			}
			catch (Exception e)
			{
				ReportException(e);
			}
		}
	}
}
