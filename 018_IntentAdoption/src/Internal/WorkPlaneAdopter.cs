/*
 * Writes one Intent rule of design IvWorkPlane for an Inventor work plane, with the rule name
 * coerced from the plane's name and announced in a step-detail message. Its parameters carry the
 * original name, the grounded and visible flags, and the plane's origin with its x and y axis
 * vectors in global coordinates, all filled into the iks.AssemblyWorkFeature template. Any failure
 * is passed to ReportException.
 */
using System;
using Autodesk.Intent;
using Inventor;

namespace Intent.Adoption.Internal
{
    /// <summary>
    /// Summary description for WorkPlaneAdopter.
    /// </summary>
    public class WorkPlaneAdopter : ObjectAdopter
    {
        private const string kWorkPlaneDesign = "IvWorkPlane";
        private Inventor.WorkPlane m_workPlane;

        public WorkPlaneAdopter(Inventor.WorkPlane workPlane) 
        {
            m_workPlane = workPlane;
        }

        protected override void PerformAdopt()
        {
            this.ruleName = IntentAPI.Instance.Utilities.CoerceName(m_workPlane.Name);

            // Tell anyone interested
            string msg = Adopter.FormatString( "AssemblyStep.WorkPlaneInfo", m_workPlane.Name, this.ruleName );
            Adopter.Instance.RaiseStepDetail( msg );

            try
            {
                ParameterValueDictionary paramValues = GetParameterValues();

                string template = AdoptUtil.GetTemplate("iks.AssemblyWorkFeature");
                OutputWriter.WriteLine( template, this.ruleName, kWorkPlaneDesign, paramValues.ToString() );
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
            paramValues.AddStringValue( "Name", m_workPlane.Name );
            paramValues.Add( "Grounded?", m_workPlane.Grounded );
            paramValues.Add( "Visible?", m_workPlane.Visible );

            Inventor.Point   origin;    // Use global coordinates
            UnitVector       xAxis;
            UnitVector       yAxis;

            TransientGeometry transGeom = Adopter.Instance.InventorApplication.TransientGeometry;
            // These objects only give the variables starting values, since GetPosition's out
            // parameters replace all three.
            origin = transGeom.CreatePoint( 0, 0, 0 );
            xAxis = transGeom.CreateUnitVector( 0, 0, 0 );
            yAxis = transGeom.CreateUnitVector( 0, 0, 0 );

            // GetPosition returns the plane's origin and its x and y axis directions.
            m_workPlane.GetPosition( out origin, out xAxis, out yAxis );
            paramValues.AddPoint( "Origin", origin );       
            paramValues.AddVector( "xAxis", xAxis );       
            paramValues.AddVector( "yAxis", yAxis );       

            return paramValues;
        }
    }
}
