using System;
using Inventor;
using Autodesk.Intent.InventorUtils;

namespace Intent.Adoption.Internal
{
    /// <summary>
    /// Represents a circular pattern occurrence.
    /// </summary>
    public class CircularPatternHelper : PatternHelper
    {
        /// <summary>
        /// Initializes a new instance of the PatternHelper class to represent the specified pattern.
        /// </summary>
        /// <param name="pattern">The pattern being encapsulated.</param>
        public CircularPatternHelper(OccurrencePattern pattern) : base(pattern)
        {}

        /// <summary>
        /// Returns the name of the corresponding Intent Design.
        /// </summary>
        /// <value>IvCircularOccurrencePattern</value>
        public override string IntentDesign
        {
            get {return "IvCircularOccurrencePattern";}
        }

        /// <summary>
        /// Appends the parameters of this pattern into a parameter value dictionary.
        /// </summary>
        /// <param name="details">The parameter value dictionary to which the parameters are added.</param>
        protected override void GetDetails(ParameterValueDictionary details)
        {
            // The base entries are added first, so the circular settings follow them in the same
            // dictionary.
            base.GetDetails (details);
            CircularOccurrencePattern pattern = thePattern as CircularOccurrencePattern;
            PatternHelper.GetPatternEntityInfo(pattern.AxisEntity, "axis", details);
            // The element count is converted to an integer because it is a count of copies.
            int copies = Convert.ToInt32(ParameterMigration.GetValue(pattern.ElementCount));
            details.Add("elementCount", copies);
            // The key ends in a question mark and holds whether the pattern follows the natural
            // direction of the axis entity.
            details.Add("axisNaturalDirection?",pattern.AxisEntityNaturalDirection);
            // The angle offset is converted by the adopter from the model's parameter value into
            // its output angle units before it is stored.
            double angleOffset = Adopter.Instance.ConvertAngleUnits(ParameterMigration.GetValue(pattern.AngleOffset));
            details.Add("angleOffset", angleOffset);
        }
    }
}
