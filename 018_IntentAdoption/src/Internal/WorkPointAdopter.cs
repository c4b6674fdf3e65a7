/*
 * Writes one Intent rule of design IvWorkPoint for an Inventor work point, with the rule name
 * coerced from the point's name and a step-detail message raised first. Its parameters are the
 * original name, the grounded and visible flags and the point's position. They are written through
 * the iks.AssemblyWorkFeature template that work planes also use, and exceptions go to
 * ReportException.
 */
using System;

using Autodesk.Intent;
using Inventor;

namespace Intent.Adoption.Internal
{
    /// <summary>
    /// Summary description for WorkPointAdopter.
    /// </summary>
    public class WorkPointAdopter  : ObjectAdopter
    {
        private const string kWorkPointDesign = "IvWorkPoint";
        private Inventor.WorkPoint m_workPoint;

        public WorkPointAdopter(Inventor.WorkPoint workPoint) 
        {
            m_workPoint = workPoint;
        }

        protected override void PerformAdopt()
        {
            this.ruleName = IntentAPI.Instance.Utilities.CoerceName(m_workPoint.Name);

            // Tell anyone interested
            string msg = Adopter.FormatString("AssemblyStep.WorkPointInfo", m_workPoint.Name, this.ruleName);
            Adopter.Instance.RaiseStepDetail(msg);

            try
            {
                ParameterValueDictionary paramValues = GetParameterValues();

                string template = AdoptUtil.GetTemplate("iks.AssemblyWorkFeature");
                OutputWriter.WriteLine( template, this.ruleName, kWorkPointDesign, paramValues.ToString() );
            }
            catch ( Exception e )
            {
                this.ReportException( e );
            }
        }

        private ParameterValueDictionary GetParameterValues()
        {
            ParameterValueDictionary paramValues = new ParameterValueDictionary();

            // The original name is kept as a string parameter, because the coerced rule name may
            // differ from it.
            paramValues.AddStringValue( "Name", m_workPoint.Name );
            paramValues.Add( "Grounded?", m_workPoint.Grounded );
            paramValues.Add( "Visible?", m_workPoint.Visible );
            paramValues.AddPoint( "Origin", m_workPoint.Point );       // Use global coordinates

            return paramValues;
        }
    }
}
