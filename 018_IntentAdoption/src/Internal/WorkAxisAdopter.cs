using System;
using Autodesk.Intent;
using Inventor;

namespace Intent.Adoption.Internal
{
    /// <summary>Adopts a work axis of an assembly as a child of the design IvWorkAxis.</summary>
    public class WorkAxisAdopter : ObjectAdopter
    {
        private const string kWorkAxisDesign = "IvWorkAxis";
        private Inventor.WorkAxis m_workAxis;

        public WorkAxisAdopter(Inventor.WorkAxis workAxis)
        {
            m_workAxis = workAxis;
        }

        protected override void PerformAdopt()
        {
            this.ruleName = IntentAPI.Instance.Utilities.CoerceName(m_workAxis.Name);

            string msg = Adopter.FormatString("AssemblyStep.WorkAxisInfo", m_workAxis.Name, this.ruleName);
            Adopter.Instance.RaiseStepDetail(msg);

            try
            {
                ParameterValueDictionary paramValues = new ParameterValueDictionary();
                paramValues.AddStringValue("Name", m_workAxis.Name);
                paramValues.Add("Grounded?", m_workAxis.Grounded);
                paramValues.Add("Visible?", m_workAxis.Visible);

                // The axis is written as a point on it and its direction, in assembly coordinates.
                Inventor.Point rootPoint;
                UnitVector direction;
                m_workAxis.GetLineData(out rootPoint, out direction);
                paramValues.AddPoint("Origin", rootPoint);
                paramValues.AddVector("Direction", direction);

                string template = AdoptUtil.GetTemplate("iks.AssemblyWorkFeature");
                OutputWriter.WriteLine(template, this.ruleName, kWorkAxisDesign, paramValues.ToString());
            }
            catch (Exception e)
            {
                this.ReportException(e);
            }
        }
    }
}
