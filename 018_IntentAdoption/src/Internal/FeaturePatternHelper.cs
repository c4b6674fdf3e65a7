using Inventor;

namespace Intent.Adoption.Internal
{
    /// <summary>
    /// Represents a feature based occurrence pattern.
    /// </summary>
    public class FeaturePatternHelper : PatternHelper
    {
        /// <summary>
        /// Initializes a new instance of the PatternHelper class to represent the specified pattern.
        /// </summary>
        /// <param name="pattern">The pattern being encapsulated.</param>
        public FeaturePatternHelper(OccurrencePattern pattern) : base(pattern)
        {}

        /// <summary>
        /// Returns the name of the corresponding Intent Design.
        /// </summary>
        /// <value>IvFeatureOccurrencePattern</value>
        public override string IntentDesign
        {
            get {return "IvFeatureOccurrencePattern";}
        }

        /// <summary>
        /// Appends the parameters of this pattern into a parameter value dictionary.
        /// </summary>
        /// <param name="details">The parameter value dictionary to which the parameters are added.</param>
        protected override void GetDetails(ParameterValueDictionary details)
        {
            // The base entries come first; this pattern adds only the entity that drives its
            // copies.
            base.GetDetails (details);
            // The cast yields null for any other pattern type, so this helper must only wrap
            // feature-based occurrence patterns.
            FeatureBasedOccurrencePattern pattern = thePattern as FeatureBasedOccurrencePattern;
            // The driving feature pattern is recorded under the featurePattern key using the same
            // entity description as other pattern references.
            PatternHelper.GetPatternEntityInfo(pattern.FeaturePattern,
                                               "featurePattern",
                                               details);
        }
    }
}
