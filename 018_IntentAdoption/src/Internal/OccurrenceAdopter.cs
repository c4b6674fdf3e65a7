/*
 * Adopts one assembly occurrence by writing a line for it to the adoption output. The constructor
 * eagerly coerces the occurrence name into an Intent name and asks a helper built from the
 * occurrence for its design, outside any try block. PerformAdopt then reports a step detail and
 * fills the "iks.AssemblyOccurrence" template with the coerced name, design and helper-supplied
 * parameter list.
 */
using System;

using Autodesk.Intent;

using Inventor;


namespace Intent.Adoption.Internal
{
    /// <summary>
    /// Class that adopts an Occurrence as an object in Intent.
    /// </summary>
    internal class OccurrenceAdopter : ObjectAdopter
    {
        private Inventor.ComponentOccurrence m_occurrence;
        private string m_intentName;
        private string m_occurrenceDesign;
        private OccurrenceHelper m_helper;


        /// <summary>
        /// Constructs an <c>OccurrenceAdopter</c>.
        /// </summary>
        /// <param name="occurrence">
        /// Occurrence to be adopted.
        /// </param>
        internal OccurrenceAdopter(Inventor.ComponentOccurrence occurrence)
        {
            this.m_occurrence = occurrence;

            // Computed once and reused by both the step message and the output line.
            this.m_intentName = IntentAPI.Instance.Utilities.CoerceName(m_occurrence.Name);

            this.m_helper = OccurrenceHelper.CreateHelper(this.m_occurrence);

            this.m_occurrenceDesign = this.m_helper.GetDesign();
        }


        /// <summary>
        /// Performs the Adopt procedure.
        /// </summary>
        protected override void PerformAdopt()
        {
            string msg = 
                Adopter.FormatString("AssemblyStep.OccurrenceInfo", 
                    m_occurrence.Name, this.m_intentName, m_occurrenceDesign);

            Adopter.Instance.RaiseStepDetail(msg);

            // Failures while gathering parameters or writing are handed to ReportException and not
            // rethrown, so no output line is written.
            try
            {
                ParameterValueDictionary parameters = m_helper.GetParameterValues();

                string template = AdoptUtil.GetTemplate("iks.AssemblyOccurrence");
                OutputWriter.WriteLine(template, this.m_intentName, this.m_occurrenceDesign, parameters.ToString());
            }
            catch (Exception e)
            {
                ReportException(e);
            }
        }

    }
}
