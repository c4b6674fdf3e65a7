using Autodesk.Intent;
using Inventor;

namespace Intent.Adoption.Internal
{
    /// <summary>
    /// Writes the parameters of a constraint's child: the part and the entity of each side, then
    /// (in the helper of its kind) what the kind adds. A constraint of an iMate is marked so that
    /// the kinds leave out what the iMate gives.
    /// </summary>
    public abstract class ConstraintHelper
    {
        protected AssemblyConstraint theConstraint;
        protected bool m_isiMateConstraint;

        protected ConstraintHelper(AssemblyConstraint constraint)
        {
            theConstraint = constraint;
            m_isiMateConstraint = constraint.iMateResult != null;
        }

        /// <summary>The helper of the constraint's kind; a kind that has none is not supported.</summary>
        public static ConstraintHelper CreateHelper(AssemblyConstraint constraint)
        {
            if (constraint is MateConstraint)
                return new MateConstraintHelper(constraint);
            if (constraint is FlushConstraint)
                return new FlushConstraintHelper(constraint);
            if (constraint is AngleConstraint)
                return new AngleConstraintHelper(constraint);
            if (constraint is InsertConstraint)
                return new InsertConstraintHelper(constraint);
            if (constraint is TangentConstraint)
                return new TangentConstraintHelper(constraint);
            throw new UnsupportedConstraintException(constraint);
        }

        /// <summary>The design of the constraint's child.</summary>
        protected abstract string IntentDesign { get; }

        public string GetIntentDesign()
        {
            return IntentDesign;
        }

        public ParameterValueDictionary GetParameterValues()
        {
            ParameterValueDictionary details = new ParameterValueDictionary();
            GetDetails(details);
            return details;
        }

        /// <summary>A constraint on a suppressed occurrence cannot be adopted.</summary>
        protected virtual void GetDetails(ParameterValueDictionary details)
        {
            if (AdoptUtil.IsSuppressedOccurrence(theConstraint.OccurrenceOne) || AdoptUtil.IsSuppressedOccurrence(theConstraint.OccurrenceTwo))
                throw new SuppressedConstraintOccurrenceException(theConstraint.Name);
            AddEntity(details, "1", theConstraint.EntityOne);
            AddEntity(details, "2", theConstraint.EntityTwo);
        }

        private static void AddEntity(ParameterValueDictionary details, string side, object entity)
        {
            bool isOrigin;
            details.AddPartRefChain("part" + side, AdoptUtil.GetEntityPart(entity));
            details.AddStringValue("entity" + side, AdoptUtil.GetEntityName(entity, out isOrigin));
        }
    }
}
