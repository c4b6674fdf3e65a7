/*
 * Base for adopters that turn one drawing object into rule text. Adopt creates a fresh
 * StringWriter and then calls the subclass's PerformAdopt, which writes into it and sets ruleName.
 * Rule and RuleText read those results afterwards. ReportException routes failures to the
 * Adopter's step events.
 */
using System;
using System.IO;

namespace Intent.Adoption.Internal
{
	public abstract class ObjectAdopter
	{
		protected TextWriter OutputWriter;
		protected abstract void PerformAdopt();

		protected String ruleName = "";

		protected ObjectAdopter()
		{
		}

		public void Adopt()
		{
			OutputWriter = new StringWriter();
			PerformAdopt();
		}

		public String Rule
		{
			get
			{
				return ruleName;
			}
		}

		public String RuleText
		{
			get
			{
				// Before Adopt has run, the writer is null, so empty text is returned.
				if (OutputWriter == null)
				{
					return String.Empty;
				}
				return OutputWriter.ToString();
			}
		}

		protected void ReportException(Exception ex)
		{
			// COM and adoption errors are raised as step exceptions and abort only if a handler
			// set CancelStep; any other exception is reported as a general detail and always
			// aborts.
			if (ex is System.Runtime.InteropServices.COMException)
			{
				System.Runtime.InteropServices.COMException inventorException = ex as System.Runtime.InteropServices.COMException;
				AdoptException ae = new AdoptException(AdoptError.InventorError, inventorException);

				Adopter.Instance.RaiseStepException(ae);
				if (ae.CancelStep)
				{
					throw (new StepAbortException(ae));
				}		
			}
			else if (ex is AdoptException)
			{
				AdoptException ae = ex as AdoptException;
				Adopter.Instance.RaiseStepException(ae);
				if (ae.CancelStep)
				{
					throw (new StepAbortException(ae));
				} 
			}
			else
			{
				String sGeneralError = Adopter.FormatString("AssemblyStep.GeneralError", ex.Message);
				Adopter.Instance.RaiseStepDetail(sGeneralError);
				throw new StepAbortException(ex);
			}
		}
	}
}
