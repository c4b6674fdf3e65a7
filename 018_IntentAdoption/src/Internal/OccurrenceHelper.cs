using Inventor;

namespace Intent.Adoption.Internal
{
    /// <summary>
    /// Writes an occurrence's child: its design is the adopted design of the occurrence's
    /// document; the helpers of parts and virtual components add what those have.
    /// </summary>
    internal class OccurrenceHelper
    {
        protected ComponentOccurrence theOccurrence;

        public OccurrenceHelper(ComponentOccurrence occurrence)
        {
            theOccurrence = occurrence;
        }

        /// <summary>The helper of the occurrence's kind of definition; any other kind is not supported.</summary>
        public static OccurrenceHelper CreateHelper(ComponentOccurrence occurrence)
        {
            ComponentDefinition definition = occurrence.Definition;
            if (definition is VirtualComponentDefinition)
                return new VirtualOccurrenceHelper(occurrence);
            if (definition is PartComponentDefinition)
                return new PartOccurrenceHelper(occurrence);
            if (definition is AssemblyComponentDefinition)
                return new OccurrenceHelper(occurrence);
            throw new UnsupportedOccurrenceException(occurrence);
        }

        public virtual string GetDesign()
        {
            return AdoptUtil.GetIntentDesign(theOccurrence.Definition);
        }

        public ParameterValueDictionary GetParameterValues()
        {
            ParameterValueDictionary details = new ParameterValueDictionary();
            GetDetails(details);
            return details;
        }

        /// <summary>A component of an adopted document needs no parameter: its design has all of it.</summary>
        protected virtual void GetDetails(ParameterValueDictionary details)
        {
        }
    }
}
