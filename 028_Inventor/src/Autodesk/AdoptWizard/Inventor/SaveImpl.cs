/*
 * Writes Inventor component and constraint rules through m_writer. Each component generator opens
 * one element, writes the shared component values and then its own path value, and closes the
 * element. Each constraint generator passes its constraint type name to the base class and adds
 * only its own values in FillInDetails.
 */
using Intent.Adopt;


namespace Autodesk.AdoptWizard.Inventor
{
	/// <summary>
    /// Generates an Inventor Assembly rule
	/// </summary>
    internal class AssemblyGenerator : ComponentGenerator
    {  
        public override void GenerateComponentSignature()
        {
            // The WriteEndElement call below closes this element, so everything written in between
            // belongs to the Subassembly entry.
            m_writer.WriteStartElement("Subassembly");
            WriteCommonComponentRuleValues();
            WriteRuleValue("assemblyPathName", true);
            m_writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Generates an Inventor Part rule for parts loaded via AdoptWizard.
    /// </summary>
    internal class AdoptedPartGenerator : ComponentGenerator
    {
        /// <summary>
        /// Get the signature for the component
        /// </summary>
        public override void GenerateComponentSignature()
        {
            // This has the same open, write and close shape as the assembly rule, but uses the
            // ComponentPart element and memberPathName in place of assemblyPathName.
            m_writer.WriteStartElement("ComponentPart");
            WriteCommonComponentRuleValues();
            WriteRuleValue("memberPathName", true);
            m_writer.WriteEndElement();
        }
    }    
    /// <summary>
    /// Mate and Flush constraints share this one generator under the combined name "Mate/Flush".
    /// </summary>
    internal class MateConstraintGenerator : ConstraintGenerator
    {
        public MateConstraintGenerator()
            : base("Mate/Flush")
        {
        }

        protected override void FillInDetails()
        {
            // Four values are written in this fixed order, with both inferred types last.
            WriteRuleValue("solution");
            WriteRuleValue("offset");
            WriteRuleValue("inferredType1");
            WriteRuleValue("inferredType2");
        }
    }


    internal class InsertConstraintGenerator : ConstraintGenerator
    {
        public InsertConstraintGenerator()
            : base("Insert")
        {
        }

        protected override void FillInDetails()
        {
            // Value names are passed exactly as spelled, including the trailing question mark in
            // "axesOpposed?".
            WriteRuleValue("axesOpposed?");
            WriteRuleValue("distance"); 
        } 
    }
    internal class TangentConstraintGenerator : ConstraintGenerator
    {
        public TangentConstraintGenerator()
            : base("Tangent")
        {
        }

        protected override void FillInDetails()
        {
              WriteRuleValue("offset");
              WriteRuleValue("insideTangency?");
        }
    }
}
