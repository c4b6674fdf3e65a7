/*
 * Writes one Intent rule for a composite iMate result as an IviMateConstraint design, working from
 * the first assembly constraint the result produced. PerformAdopt skips the result with a
 * step-detail message when Adopter.AreDocumentsIncluded rejects that constraint. Otherwise it
 * coerces the iMate name into the rule name, gathers a part reference chain and an iMate name for
 * each side through GetParameterValues and GetEntityInfo, and fills the iks.AssemblyConstraint
 * template. Exceptions during parameter collection or writing, including the one thrown for a
 * suppressed occurrence, go to ReportException instead of escaping.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;
using Inventor;

namespace Intent.Adoption.Internal
{
    public class CompositeiMateConstraintAdopter  : ObjectAdopter
    {
        /// <summary>
        /// Tells GetEntityInfo which side to name: side one always takes the iMate definition's
        /// name, while side two may be a definition or another entity.
        /// </summary>
        internal enum Entity
        {
            One,
            Two,
        }

        private const string kCompositeiMateConstraintDesign = "IviMateConstraint";

        private Inventor.iMateResult m_iMateResult;

        public CompositeiMateConstraintAdopter(Inventor.iMateResult imateResult) 
        {
            m_iMateResult = imateResult;
        }
 
        protected override void PerformAdopt()
        {
            // Inventor collections are indexed from 1, so this is the first constraint in the
            // result.
            AssemblyConstraint iMateConstraint = m_iMateResult.Constraints[1]; 
            if ( !Adopter.AreDocumentsIncluded(iMateConstraint) )
            {
                string msg = Adopter.FormatString("AssemblyStep.SkippingConstraint", m_iMateResult.Name,
                    kCompositeiMateConstraintDesign);
                Adopter.Instance.RaiseStepDetail( msg );
                return;
            }

            // The iMate name is coerced into a valid Intent name; the same value becomes the first
            // argument of the template below.
            this.ruleName = IntentAPI.Instance.Utilities.CoerceName(m_iMateResult.Name);

            // Tell anyone interested
            string detailMsg = Adopter.FormatString("AssemblyStep.ConstraintInfo", m_iMateResult.Name, 
                                                     kCompositeiMateConstraintDesign);
            Adopter.Instance.RaiseStepDetail( detailMsg );

            try
            {
                ParameterValueDictionary paramValues = GetParameterValues();

                string template = AdoptUtil.GetTemplate("iks.AssemblyConstraint");
                OutputWriter.WriteLine( template, ruleName, kCompositeiMateConstraintDesign, paramValues.ToString() );
            }
            catch ( Exception e )
            {
                ReportException( e );
            }
        }

        private ParameterValueDictionary GetParameterValues()
        {
            ParameterValueDictionary paramValues = new ParameterValueDictionary();

            AssemblyConstraint iMateConstraint = m_iMateResult.Constraints[1];
            ComponentOccurrence occurrenceTwo = iMateConstraint.OccurrenceTwo;
            // A suppressed occurrence on either side aborts the whole rule; the exception is
            // caught and reported by PerformAdopt.
            if (AdoptUtil.IsSuppressedOccurrence( iMateConstraint.OccurrenceOne) || 
                AdoptUtil.IsSuppressedOccurrence( occurrenceTwo ) )
            {
                throw new SuppressedConstraintOccurrenceException(m_iMateResult.Name);
            }

            // GetEntityInfo assigns both out values on every normal return, so they are set before
            // they are added below.
            string entityOneName, entityTwoName;
            RefChain partOneRef, partTwoRef;

            // This works for edges, planes and axes.
            try
            {
                GetEntityInfo(Entity.One, m_iMateResult, iMateConstraint.EntityOne,
                    iMateConstraint.OccurrenceOne, out entityOneName, out partOneRef);
            }
            catch (COMException)
            {
                // Adopt Catches COMExceptions further upstream
                throw;
            }

            try
            {
                GetEntityInfo(Entity.Two, m_iMateResult, iMateConstraint.EntityTwo,
                    occurrenceTwo, out entityTwoName, out partTwoRef);
            }
            catch (COMException)
            {
                // Adopt Catches COMExceptions further upstream
                throw;
            }
            // The parameters part1/iMate1 and part2/iMate2 pair each side's part reference chain
            // with its iMate name.
            paramValues.AddPartRefChain( "part1", partOneRef );
            paramValues.AddStringValue( "iMate1", entityOneName );
            paramValues.AddPartRefChain( "part2", partTwoRef );
            paramValues.AddStringValue( "iMate2", entityTwoName );
            // suppressed? is written only when the result is suppressed, so the parameter is
            // absent for an active iMate.
            if (m_iMateResult.Suppressed)
                paramValues.Add("suppressed?", true);
  
            return paramValues;
        }

        private static void GetEntityInfo(Entity entity, iMateResult iResult, object inventorEntity,
                                          ComponentOccurrence occurrence,
                                          out string entityName, out RefChain partPath)
        {
            iMateDefinition iMateDef;
            object entityDef;
            // GetInputs supplies the iMate definition used for side one and the second input used
            // for side two.
            iResult.GetInputs(out iMateDef, out entityDef);

            if (entity == Entity.One)
                entityName = iMateDef.Name;
            else 
            {
                // A second input that is not an iMate definition is named through
                // AdoptUtil.GetSavedName instead.
                if (entityDef is iMateDefinition)
                {
                    iMateDefinition type = entityDef as iMateDefinition;
                    entityName = type.Name;
                }
                else
                    entityName = AdoptUtil.GetSavedName(entityDef);
            }

            // With no occurrence, the reference chain is built from "Me" alone instead of from a
            // part path.
            if (occurrence == null)
            {
                partPath = IntentAPI.Instance.Utilities.MakeRefChain("Me");
                return;
            }

            // The entities contained by an Occurrence does not
            // keep track of weak associations. Get the Component
            // where the two entities coexist.
            ComponentOccurrence explicitOccurrence =
                (ComponentOccurrence) InventorObjectUtil.GetPropertyValue(inventorEntity,
                    "ContainingOccurrence");

            // The part path comes from the entity's ContainingOccurrence, read through
            // InventorObjectUtil.GetPropertyValue; the occurrence argument is only tested for
            // null.
            partPath = AdoptUtil.GetPartPath(explicitOccurrence);
        }

    }
}
