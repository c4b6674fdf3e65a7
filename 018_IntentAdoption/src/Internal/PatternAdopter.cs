using System;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;
using Inventor;

namespace Intent.Adoption.Internal
{
	/// <summary>ObjectAdopter for OccurrencePatterns.</summary>
	public class PatternAdopter : ObjectAdopter
	{
		private OccurrencePattern m_pattern;
		private PatternHelper m_helper;
		
		/// <summary>Constructs a PatternAdopter object.</summary>
		/// <param name="pattern">The pattern object to adopt.</param>
		public PatternAdopter(OccurrencePattern pattern)
		{
			m_pattern = pattern;
			m_helper  = PatternHelper.CreateHelper(m_pattern);
		}
		
		/// <summary>Performs the adoption.</summary>
		protected override void PerformAdopt()
		{
			// Set rule name:
			
			ruleName = IntentAPI.Instance.Utilities.CoerceName(m_pattern.Name);

			// Log the adoption of this pattern:
			string detailString = Adopter.FormatString("AssemblyStep.PatternInfo",
				m_pattern.Name, m_helper.IntentDesign);

			// The step detail is logged before the try block, so failures are reported after the
			// log entry for this pattern.
			Adopter.Instance.RaiseStepDetail(detailString);

			try
			{
				// Get parameter values for pattern:
				ParameterValueDictionary parmValues = m_helper.GetParameterValues();

				// Create definition in source file:
				string template = AdoptUtil.GetTemplate("iks.AssemblyPattern");

				// IntentDesign is read from the helper both for the log and for the output.
				OutputWriter.WriteLine(template, ruleName, m_helper.IntentDesign, parmValues.ToString());
			}
			catch (Exception e)
			{
				ReportException(e);
			}
		}
	}
}
