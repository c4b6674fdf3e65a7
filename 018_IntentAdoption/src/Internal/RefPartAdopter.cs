using System;
using Autodesk.Intent.InventorUtils;

namespace Intent.Adoption.Internal
{
	/// <summary>Adopter for adopting Reference Components.</summary>
	internal class RefPartAdopter : ObjectAdopter
	{
		private string partName;
		private string design;

		public RefPartAdopter(string name, string design)
		{
			partName = name;
			this.design = design;
		}

		/// <summary>Adopts a reference component.</summary>
		/// <remarks>Assumes the reference component is an AssemblyOccurrence.</remarks>
		protected override void PerformAdopt()
		{
			// The step detail is raised before the try block, so the log shows which part was
			// being written even when building the parameters or writing the source fails.
			string refPartInfo = Adopter.FormatString("AssemblyStep.RefPartInfo", partName, design);
			Adopter.Instance.RaiseStepDetail(refPartInfo);

			try
			{
				ParameterValueDictionary parmValues = GetParameterValues();

				string template = AdoptUtil.GetTemplate("iks.AssemblyOccurrence");
				OutputWriter.WriteLine(template, partName, design, parmValues.ToString());
			}
			catch (Exception e)
			{
				ReportException(e);
			}
		}

		/// <summary>Returns the parameter values (always mark parts as reference).</summary>
		private ParameterValueDictionary GetParameterValues()
		{
			ParameterValueDictionary parmValues = new ParameterValueDictionary();
			// Every part adopted through this adopter is marked as a reference part; no other
			// parameter is written.
			parmValues.Add("isRef?", true);

			return parmValues;
		}
	}
}
