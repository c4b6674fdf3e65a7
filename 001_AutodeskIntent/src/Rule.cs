using System;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
	/// <summary>
	/// The rule base class allows us to define capabilities of rules that are common to all rules.
	/// </summary>
    public abstract class Rule
    {
        #region Static

        internal static Rule /*from design*/ CreateRule(Design design, TokenID ruleToken)
        {
            RuleInfo info = DFKWrapper.GetDesignRuleInfo(design.Name, ruleToken);
            // A rule from a design has no part; the design comes from the rule info in the
            // constructor.
            return CreateRule(null, info);
        }

        internal static Rule /*from part*/ CreateRule(Part part, TokenID ruleToken)
        {
            // The part is found in the kernel by its reference chain token list.
            RuleInfo info = DFKWrapper.GetPartRuleInfo( part.RefChain.TokenIDList, ruleToken );
            return CreateRule( part, info );
        }

        internal static Rule /*from part with rule info*/ CreateRule(RuleInfo ruleInfo)
        {
            // The part is rebuilt from the reference chain stored in the rule info.
            return CreateRule( new Part( ruleInfo.PartRefChain ), ruleInfo );
        }

        internal static Rule CreateRule(Part part, RuleInfo ruleInfo)
        {
            RuleFlags flags = new RuleFlags( ruleInfo.Flags );

            // The order of checks matters: a method flag wins over child and group flags, and
            // anything else is a basic rule.
            if (flags.IsMethod)
            {
                return new MethodRule( ruleInfo );
            }
            else if (flags.IsChild || flags.IsChildList)
            {
                return new ChildRule( part, ruleInfo );
            }
            else if(flags.IsGroup)
            {
                return new GroupRule( ruleInfo );
            }

            return new BasicRule( part, ruleInfo );
        }

        #endregion

        #region Instance

        internal Rule(RuleInfo info)
            : this(info, string.IsNullOrEmpty(info.Design) ? null : Design.CreateDesignObject(info.Design), null)
        {
        }

        internal Rule(Part part, RuleInfo info)
            : this(info, string.IsNullOrEmpty(info.Design) ? null : Design.CreateDesignObject(info.Design), part)
        {
        }

        internal Rule(Design design, RuleInfo info)
            : this(info, design, null)
        {
        }

        private Rule(RuleInfo info, Design design, Part part)
        {
            _ruleInfo = info;
            _part = part;
            _design = design;
        }

		#region Public Properties

        Autodesk.Intent.Kernel.RuleInfo _ruleInfo;
        Part _part;
        Design _design;

		/// <summary>
        /// Gets the kernel rule information
        /// </summary>
        protected internal Autodesk.Intent.Kernel.RuleInfo RuleInfo
        {
            get { return _ruleInfo; }
        }

		/// <summary>
		/// The name of the rule.
		/// </summary>
		/// <value>The name of the rule.</value>
		public string Name
		{
			get
			{
                return _ruleInfo.Name;
			}
		}

		/// <summary>
		/// Determines whether a rule is Dynamic or not.
		/// </summary>
		/// <value>True if the rule is dynamic.</value>
		public bool IsDynamic
		{
			get
			{
                // The Dynamic bit (0x20) of the flags marks a dynamic rule.
                return (_ruleInfo.Flags & Kernel.RuleFlags.Dynamic) != 0;
			}
		}

        /// <summary>
        /// Determine if the rule is hidden.  
        /// </summary>
        public bool IsHidden
        {
            get
            {
                return Utilities.IsHidden(Name, () => this.Annotations);
            }
        }

        /// <summary>
        /// Check if rule is marked as a root rule
        /// </summary>
        public bool? IsRootRule
        {
            get
            {
                // Annotations of dynamic rules can be resolved through the part's design, so this
                // follows the same lookup as Annotations.
                Annotation isRootRule = Annotations["%%PERootPart?"];

                if (isRootRule != null)
                {
                    // Any content other than "False" in any case counts as a root rule; with no
                    // annotation the result is null, meaning unspecified.
                    return !String.Equals(isRootRule.Content, "False", StringComparison.OrdinalIgnoreCase);
                }

                return null;
            }
        }

        /// <summary>
        /// Get the part this rule is set on.
        /// </summary>
        public Part Part
        {
            get
            {
                return _part;
            }
        }

		/// <summary>
		/// Gets the design that this rule is in.
		/// </summary>
		public Design Design
		{
			get
			{
                return _design;
			}
		}

        /// <summary>
        /// Gets the RuleFlags for this rule.
        /// </summary>
        public RuleFlags RuleFlags
        {
            get
            {
                return new RuleFlags( _ruleInfo.Flags );
            }

            // The setter does nothing; flags always come from the rule info.
            private set
            {
            }

        }


		/// <summary>
		/// Returns all of the annotations associated with a rule via an Annotations object.
		/// </summary>
		/// <returns></returns>
		public Annotations Annotations
		{
			get
			{
				// Dynamic rules use their own annotations first and fall back to the rule of the
				// same name on the part's design.
				if (this.IsDynamic)
				{
					Part part = this.Part;

					RuleAnnotations ruleAnnotations = new RuleAnnotations(_ruleInfo);
					if (ruleAnnotations.Count > 0)
						return ruleAnnotations;

					// A dynamic rule created without a part falls back to the rule's own design.
					Design design = part != null ? part.Design : this.Design;
					Rule rule = design == null ? null : design.GetRule(this.Name);
					if (rule == null)
						return new Annotations();

					return rule.Annotations;
				}
				else
					return new RuleAnnotations(_ruleInfo);
			}
		}

        /// <summary>
        /// Returns the full source expression used to define this rule.
        /// </summary>
        public Source FullSource
        {
            get
            {
                return new Source( _ruleInfo.Body );
            }

        }
		#endregion

		#region Public Methods
		/// <summary>
		/// Deletes a rule.
		/// </summary>
        public void Delete()
        {
            // All kernel calls run in one undo group so the deletion undoes as a single step.
            WrapIn.UndoGroup(
                Autodesk.Intent.Properties.Resources.DeleteRule,
                () =>
                {
                    if (_part != null)
                    {
                        if (this.RuleFlags.IsDynamic)
                        {
                            // A dynamic rule on a part is removed from that part and not from the
                            // design.
                            DFKWrapper.DeleteDynamicRule(_part.RefChain.TokenIDList, this.Name);
                            return;
                        }
                        else
                        {
                            // Reading the rule on the part evaluates it, so deletion can trigger
                            // evaluation.
                            Value v = _part[this.Name];
                            if (v.CanConvertTo(Autodesk.Intent.DataType.Part))
                            {
                                Part thePart = (Part)v;
                                // A dynamic child part has its own dynamic rules removed first,
                                // then the rule creating it.
                                if (thePart.IsDynamic)
                                {
                                    thePart.DeleteDynamicRules(true, true);
                                    DFKWrapper.DeleteDynamicRule(_part.RefChain.TokenIDList, this.Name);
                                    return;
                                }
                            }
                        }
                    }

                    // Otherwise the rule is removed from the design, if one is known; with neither
                    // part nor design nothing is deleted.
                    if (_design != null)
                    {
                        DFKWrapper.DeleteDesignRule(_design.Name, this.Name);
                    }
                }
            );
        }

		/// <summary>
		/// Returns the name of the rule.
		/// </summary>
		public override string ToString()
		{
			return this.Name;
		}
		#endregion

		#endregion
    }
}
