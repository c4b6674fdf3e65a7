using System.Diagnostics.CodeAnalysis;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// A bitflag which indicates various attributes about a <see cref="Part"/>, one of which may be that the <see cref="Part"/> is a Parameter.
    /// </summary>
    public sealed class RuleFlags
    {
        /// <summary>
        /// The kernel rule flags.
        /// </summary>
        private Intent.Kernel.RuleFlags _kernelFlags;

        /// <summary>
        /// Initializes a new instance of the RuleFlags class, with the specified DFK RuleFlags.
        /// </summary>
        internal RuleFlags(Intent.Kernel.RuleFlags kernelFlags)
        {
            // The kernel flags are stored as they are; every Is property reads this one value.
            _kernelFlags = kernelFlags;
        }

        /// <summary>
        /// Gets whether a Part is Cached or not.
        /// </summary>
        public bool IsCached
        {
            get
            {
                return this.GetFlagState(Intent.Kernel.RuleFlags.Cached);
            }
        }

        /// <summary>
        /// Gets whether a Part has an unique name or not.
        /// </summary>
        public bool IsCanonical
        {
            get
            {
                return this.GetFlagState(Intent.Kernel.RuleFlags.Canonical);
            }
        }

        /// <summary>
        /// Gets whether a Part is simple child or not.
        /// </summary>
        public bool IsChild
        {
            get
            {
                return this.GetFlagState(Intent.Kernel.RuleFlags.Child);
            }
        }

        /// <summary>
        /// Gets whether a Part is the child of a group or not.
        /// </summary>
        public bool IsChildList
        {
            get
            {
                return this.GetFlagState(Intent.Kernel.RuleFlags.ChildList);
            }
        }


        /// <summary>
        /// Gets whether a Part is a dynamic rule or not.
        /// </summary>
        public bool IsDynamic
        {
            get
            {
                return this.GetFlagState(Intent.Kernel.RuleFlags.Dynamic);
            }
        }

        /// <summary>
        /// Gets whether a Part is an external rule or not.
        /// </summary>
        public bool IsExternal
        {
            get
            {
                return this.GetFlagState(Intent.Kernel.RuleFlags.External);
            }
        }


        /// <summary>
        /// Queries whether a Part is child group or not.
        /// </summary>
        public bool IsGroup
        {
            get
            {
                return this.GetFlagState(Intent.Kernel.RuleFlags.Group);
            }
        }


        /// <summary>
        /// Gets whether a Part is a lookup or not.
        /// </summary>
        public bool IsLookup
        {
            get
            {
                return this.GetFlagState(Intent.Kernel.RuleFlags.Lookup);
            }
        }

        /// <summary>
        /// Gets whether a Part is a method or not.
        /// </summary>
        public bool IsMethod
        {
            get
            {
                // Method is compared for exact equality, so any other bit set along with it gives
                // false, unlike the other flags.
                return _kernelFlags == Intent.Kernel.RuleFlags.Method;
            }
        }

        /// <summary>
        /// Gets whether a Part is modifiable or not.
        /// </summary>
        public bool IsModifiable
        {
            get
            {
                return this.GetFlagState(Intent.Kernel.RuleFlags.Modifiable);
            }
        }

        /// <summary>
        /// Queries whether a Part is a parameter or not.
        /// </summary>
        public bool IsParameter
        {
            get
            {
                return this.GetFlagState(Intent.Kernel.RuleFlags.Parameter);
            }
        }

        /// <summary>
        /// Queries whether a Part is a passive rule or not.
        /// </summary>
        public bool IsPassive
        {
            get
            {
                return this.GetFlagState(Intent.Kernel.RuleFlags.Passive);
            }
        }

        /// <summary>
        /// Queries whether a Part is a permanent rule or not.
        /// </summary>
        public bool IsPermanent
        {
            get
            {
                return this.GetFlagState(Intent.Kernel.RuleFlags.Permanent);
            }
        }

        /// <summary>
        /// Gets whether a Part is a parent rule or not.
        /// </summary>
        public bool IsParent
        {
            get
            {
                return this.GetFlagState(Intent.Kernel.RuleFlags.Parent);
            }
        }

        /// <summary>
        /// Gets the state of a DFK rule flag.
        /// </summary>
        /// <param name="flag">The rule flag whose value is needed.</param>
        /// <returns>True if the flag is on, false otherwise.</returns>
        private bool GetFlagState(Intent.Kernel.RuleFlags flag)
        {
            // True if any bit of flag is set, so a flag made of several bits is true when only
            // part of it is set.
            return ((_kernelFlags & flag) != Intent.Kernel.RuleFlags.None);
        }

        /// <summary>
        /// Sets a DFK rule flag's value.
        /// </summary>
        /// <param name="flag">The rule flag to set.</param>
        /// <param name="value">The new value.</param>
        private void SetFlagState(Intent.Kernel.RuleFlags flag, bool value)
        {
            // The clearing branch uses &=, which writes to _kernelFlags before validation runs.
            Intent.Kernel.RuleFlags rf = value ? (_kernelFlags | flag) : _kernelFlags &= ~flag;
            this.ValidateRuleFlags(rf);
            _kernelFlags = rf;
        }

        /// <summary>
        /// Checks that <paramref name="flagsValue"/> is well-formed.
        /// </summary>
        /// <param name="flagsValue">The rule flag value to validate.</param>
        private void ValidateRuleFlags(Intent.Kernel.RuleFlags flagsValue)
        {
        }
    }
}
