using Autodesk.IntentBase;
using System.Collections.Generic;

namespace Autodesk.Intent.UI.DesignEditor
{
    static class DesignUtils
    {
        /// <summary>
        /// Filters BasicRule objects from 'design' based on the remaining (not specified) parameters
        /// </summary>
        /// <param name="design">Design to get the rule from</param>
        /// <param name="specifiedParameters">One or more specified parameters</param>
        /// <returns>BasicRule objects of the remaining (not specified) parameters</returns>
        /// <remarks>
        /// Limitations:
        /// * This only supports top level BasicRule objects, different classes include parameters with other rules inside them,
        /// so they're not supported
        /// </remarks>
        // ----------------------------------------------------------------------
        public static IEnumerable<BasicRule> FilterRemainingParameters(Design design, IEnumerable<string> specifiedParameters)
        {
            // The specified parameters are passed both here and to the removal loop below.
            var status = design.GetParameterStatus(specifiedParameters);

            // Copied into a list so it can be sorted and entries removed; results therefore come
            // back in sorted order.
            var remainingParameters = new List<string>(status.RemainingParameters);
            remainingParameters.Sort();

            // Remove the specified parameters from the list of all parameters (since we only need to remaining parameters)			
            foreach (var specifiedParameter in specifiedParameters)
            {
                // Names are compared with the Intent name rule, not string equality, and only the
                // first match per specified name is removed.
                var index = remainingParameters.FindIndex(remainingParameter => IntentAPI.Instance.Utilities.EqualsName(specifiedParameter, remainingParameter));
                if (index >= 0)
                    remainingParameters.RemoveAt(index);
            }

            foreach (var remainingParameter in remainingParameters)
            {
                if (!IntentAPI.Instance.Utilities.IsValidIdentifier(remainingParameter))
                    continue;

                var parameterRule = design.GetRule(remainingParameter) as BasicRule;
                // Only top-level BasicRule objects are returned; names starting with "%%" and
                // hidden rules are skipped.
                if (parameterRule != null && !parameterRule.Name.StartsWith("%%") && !parameterRule.IsHidden)
                    yield return parameterRule;
            }
        }
        
        // ----------------------------------------------------------------------
        public static void ForceSave(Design design, Source source)
        {
            // Saving happens before the reload, so the source is written even if the reload below
            // fails.
            design.Save(source);

            try
            {
                // An IntentException from reloading is swallowed; any other exception still
                // propagates to the caller.
                design.Reload();
            }
            catch (IntentException)
            {
                // Prevent compilation errors when saving an empty design with no syntax (e.g begin-shape without end-shape).
            }
        }

        // ----------------------------------------------------------------------
        /// <summary>
        /// Change design's mixins, while preserving the annotations.
        /// </summary>
        /// <param name="design">Changed design</param>
        /// <param name="mixins">New mixins</param>
        // ----------------------------------------------------------------------
        private static void ChangeMixins(Design design, Designs mixins)
        {
            // Annotations are read before the mixins change and re-added after it.
            var annotations = design.Annotations;

            design.Mixins = mixins;

            foreach (Annotation annotation in annotations)
            {
                // Each annotation is added back by name and content onto the design after the
                // mixin change.
                design.Annotations.Add(annotation.Name, annotation.Content);
            }
        }

        // ----------------------------------------------------------------------
        public static void Promote(Design design, Design parentDesign)
        {
            // Assumes the design has at least one mixin; the first entry is treated as the direct
            // parent.
            var newMixin = design.Mixins;
            newMixin.RemoveAt(0);
            var parentMixins = parentDesign.Mixins;
            // The parent's first mixin takes the removed slot, so the design moves up one level;
            // with none, the design just loses its first mixin.
            var grandParentDesign = parentMixins[0];
            if (grandParentDesign != null)
                newMixin.Insert(0, grandParentDesign);
            ChangeMixins(design, newMixin);
        }

        // ----------------------------------------------------------------------
        public static void Demote(Design design, Design siblingDesign)
        {
            // The first mixin is replaced by the sibling, placing the design one level below it.
            var newMixin = design.Mixins;
            newMixin.RemoveAt(0);
            newMixin.Insert(0, siblingDesign);
            ChangeMixins(design, newMixin);
        }

        /// <summary>
        /// Tells whether a design is used by the IdlRootPart
        /// </summary>
        /// <param name="design"></param>
        /// <returns></returns>
        /// <remarks>Not thread safe</remarks>
        // ----------------------------------------------------------------------
        internal static bool IsUsedByRootPart(Design design)
        {
            // With an empty model or no root design, the answer is false.
            if (IntentAPI.Instance.ActiveModel.IsEmpty)
                return false;

            Design rootPartDesign;
            if (!IntentAPI.Instance.ActiveRoot.TryGetDesign(out rootPartDesign))
                return false;

            if (rootPartDesign == null)
                return false;

            // True when the root part's design is this design or derives from it.
            if (design == rootPartDesign || rootPartDesign.IsKindOf(design))
                return true;

            return false;
        }
    }
}
