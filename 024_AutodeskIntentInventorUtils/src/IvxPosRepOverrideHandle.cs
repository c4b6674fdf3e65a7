/*
 * Defines handles for overrides held in an assembly positional representation. In every case the
 * wrapped Inventor object is the PositionalRepresentation itself. Each subclass stores the
 * constraint or occurrence that its override applies to. Its deleteObject removes that override
 * from the representation and then clears the stored reference, so a second call does nothing.
 * MarkForDelete performs the deletion immediately, and all subclasses inherit that behavior.
 */
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent.InventorUtils
{
    public class IvxPosRepOverrideHandle:IvHandle<global::Inventor.PositionalRepresentation>
    {
        /// <summary>
        /// The constructor is protected, so these handles are only created through the concrete
        /// override subclasses.
        /// </summary>
        protected IvxPosRepOverrideHandle(Inventor.PositionalRepresentation pr)
            : base(pr, IvxObjectType.ivPosRepOverride)
        {
        }

        /// <summary>
        /// Marking for delete runs deleteObject at once and always returns true.
        /// </summary>
        public override bool MarkForDelete()
        {
            deleteObject();
            return true;
        }
        public override string ToString()
        {
            return "PosRep " + InventorObject.Name + ", " + base.ToString();
        }
    }

    public class IvxConstraintValueOverrideHandle : IvxPosRepOverrideHandle
    {
        private Inventor.AssemblyConstraint AssemblyConstraint { get; set; }

        public IvxConstraintValueOverrideHandle(Inventor.AssemblyConstraint c, Inventor.PositionalRepresentation pr)
            : base(pr)
        {
            AssemblyConstraint = c;
        }

        public override void deleteObject()
        {
            // Does nothing once the constraint reference has been cleared, so repeated deletes are
            // harmless.
            if (AssemblyConstraint != null)
            {
                if (InventorObject != null)
                {
                    // Any exception from the removal is swallowed, so deletion continues when the
                    // override can no longer be removed.
                    try
                    {
                        InventorObject.RemoveConstraintValueOverride(AssemblyConstraint);
                    }
                    catch
                    {
                        // possibly this is caused by deleted position representation
                    }
                }

                // Cleared even when the removal failed or the representation was null.
                AssemblyConstraint = null;
            }
        }
        public override string ToString()
        {
            return "ConstraintValueOverride " + InventorObject.Name + ", " + base.ToString();
        }
    }

    public class IvxConstraintSuppressionOverrideHandle : IvxPosRepOverrideHandle
    {
        /// <summary>
        /// A plain field here, where the value-override handle uses a property. Both are used the
        /// same way.
        /// </summary>
        private Inventor.AssemblyConstraint AssemblyConstraint;

        public IvxConstraintSuppressionOverrideHandle(Inventor.AssemblyConstraint c, Inventor.PositionalRepresentation pr) : base(pr)
        {
            AssemblyConstraint = c;
        }

        public override void deleteObject()
        {
            if (AssemblyConstraint != null)
            {
                if (InventorObject != null)
                {
                    try
                    {
                        InventorObject.RemoveConstraintSuppressionOverride(AssemblyConstraint);
                    }
                    catch
                    {
                        // possibly this is caused by deleted position representation
                    }
                }
                AssemblyConstraint = null;
            }
        }
        public override string ToString()
        {
            return "ConstraintSupOverride " + InventorObject.Name + ", " + base.ToString();
        }
    }

    public class IvxComponentOverrideHandle : IvxPosRepOverrideHandle
    {
        /// <summary>
        /// Protected so that each subclass's deleteObject can read the occurrence and then clear
        /// it.
        /// </summary>
        protected Inventor.ComponentOccurrence ComponentOccurrence;

        public IvxComponentOverrideHandle(Inventor.ComponentOccurrence occ, Inventor.PositionalRepresentation pr)
            : base(pr)
        {
            ComponentOccurrence = occ;
        }
        public override string ToString()
        {
            return "ComponentOverride " + InventorObject.Name + ", " + base.ToString();
        }
    }

    public class IvxComponentFlexibleOverrideHandle : IvxComponentOverrideHandle
    {
        public IvxComponentFlexibleOverrideHandle(Inventor.ComponentOccurrence occ, Inventor.PositionalRepresentation pr)
            : base(occ, pr)
        {
        }

        /// <summary>
        /// Unlike the constraint handles, this removal has no try/catch. An exception here
        /// propagates, and the occurrence reference is left set.
        /// </summary>
        public override void deleteObject()
        {
            if (ComponentOccurrence != null && InventorObject != null)
            {
                InventorObject.RemoveFlexibleOverride(ComponentOccurrence);
            }
            // Cleared even when the representation is null, so later calls skip the removal.
            ComponentOccurrence = null;
        }
        public override string ToString()
        {
            return "ComponentFlexible " + InventorObject.Name + ", " + base.ToString();
        }
    }

    public class IvxComponentGroundingOverrideHandle : IvxComponentOverrideHandle
    {
        public IvxComponentGroundingOverrideHandle(Inventor.ComponentOccurrence occ, Inventor.PositionalRepresentation pr)
            : base(occ, pr)
        {
        }

        public override void deleteObject()
        {
            if (ComponentOccurrence != null && InventorObject != null)
            {
                // Removes the grounding override for the stored occurrence. The guard and clearing
                // work as in the flexible override.
                InventorObject.RemoveGroundingOverride(ComponentOccurrence);
            }
            ComponentOccurrence = null;
        }
        public override string ToString()
        {
            return "ComponentGrounding " + InventorObject.Name + ", " + base.ToString();
        }
    }

    public class IvxComponentTransformOverrideHandle : IvxComponentOverrideHandle
    {
        public IvxComponentTransformOverrideHandle(Inventor.ComponentOccurrence occ, Inventor.PositionalRepresentation pr)
            : base(occ, pr)
        {
        }

        public override void deleteObject()
        {
            if (ComponentOccurrence != null && InventorObject != null)
            {
                // Removes the transform override for the stored occurrence. The guard and clearing
                // work as in the flexible override.
                InventorObject.RemoveTransformOverride(ComponentOccurrence);
            }
            ComponentOccurrence = null;
        }
        public override string ToString()
        {
            return "ComponentTransform " + InventorObject.Name + ", " + base.ToString();
        }
    }

    public class IvxComponentRepresentationOverrideHandle : IvxComponentOverrideHandle
    {
        public IvxComponentRepresentationOverrideHandle(Inventor.ComponentOccurrence occ, Inventor.PositionalRepresentation pr)
            : base(occ, pr)
        {
        }

        public override void deleteObject()
        {
            if (ComponentOccurrence != null && InventorObject != null)
            {
                // Removes the nested positional-representation override for the stored occurrence.
                InventorObject.RemovePositionalRepresentationOverride(ComponentOccurrence);
            }
            ComponentOccurrence = null;
        }
        public override string ToString()
        {
            return "ComponentPosRep " + InventorObject.Name + ", " + base.ToString();
        }
    }
}
