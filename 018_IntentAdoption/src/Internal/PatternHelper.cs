using System.Collections.Generic;
using Autodesk.Intent;
using Inventor;

namespace Intent.Adoption.Internal
{
    /// <summary>
    /// Writes the parameters of an occurrence pattern's child: the components it repeats, then
    /// (in the helper of its kind) what drives the repeats.
    /// </summary>
    public abstract class PatternHelper
    {
        protected OccurrencePattern thePattern;

        protected PatternHelper(OccurrencePattern pattern)
        {
            thePattern = pattern;
        }

        /// <summary>The helper of the pattern's kind; a kind that has none is not supported.</summary>
        public static PatternHelper CreateHelper(OccurrencePattern pattern)
        {
            if (pattern is CircularOccurrencePattern)
                return new CircularPatternHelper(pattern);
            if (pattern is FeatureBasedOccurrencePattern)
                return new FeaturePatternHelper(pattern);
            throw new UnsupportedPatternException(pattern);
        }

        /// <summary>The design of the pattern's child.</summary>
        public abstract string IntentDesign { get; }

        public ParameterValueDictionary GetParameterValues()
        {
            ParameterValueDictionary details = new ParameterValueDictionary();
            GetDetails(details);
            return details;
        }

        protected virtual void GetDetails(ParameterValueDictionary details)
        {
            List<string> components = new List<string>();
            foreach (ComponentOccurrence occurrence in thePattern.ParentComponents)
                components.Add(AdoptUtil.GetPartPath(occurrence).ToString());
            details.AddList("components", components.ToArray());
        }

        /// <summary>An entity that drives the pattern: its part as name + "Part" and its name as name.</summary>
        public static void GetPatternEntityInfo(object entity, string name, ParameterValueDictionary details)
        {
            bool isOrigin;
            details.AddPartRefChain(name + "Part", AdoptUtil.GetEntityPart(entity));
            details.AddStringValue(name, AdoptUtil.GetEntityName(entity, out isOrigin));
        }
    }
}
