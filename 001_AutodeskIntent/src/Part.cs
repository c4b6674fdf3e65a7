using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
    /// <summary>
    /// A part is identified only by its reference chain; equality and hashing go through it, and
    /// each property queries the kernel again.
    /// </summary>
    public sealed class Part
        : IEquatable<Part>
    {
        const string ChildrenRuleName = "Children";
        const string AssemblyChildrenRuleName = "AssemblyChildren";
        const string NHARuleName = "nha";

        RefChain _RefChain;

        internal Part(RefChain refChain)
        {
            _RefChain = refChain;
        }

        /// <summary>
        /// Tokens are canonicalized first so equal parts get equal chains.
        /// </summary>
        internal Part(TokenIDList tokens)
        {
            _RefChain = new RefChain(TokenIDList.Canonicalize(tokens));
        }

        internal bool IsRoot
        {
            get { return Part.Equals(this, IntentAPI.Instance.ActiveRoot); }
        }
        
        public override string ToString()
        {
            return _RefChain.ToString();
        }

        /// <summary>
        /// Fetched from the kernel on each access.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return DFKWrapper.GetPartHandle(this.RefChain.TokenIDList);
            }
        }

        public RefChain RefChain
        {
            get
            {
                return _RefChain;
            }
        }

        #region Rules

        internal RulesEnumerator AllRules
        {
            get { return new RulesEnumerator(this); }
        }

        public RulesEnumerator GetAllRules()
        {
            return AllRules;
        }

        /// <summary>
        /// Returns 'true' is the part has at least one dynamic rule.
        /// </summary>
        public bool IsDynamic
        {
            get
            {
                // The root is never reported dynamic, whatever its rule says.
                return this.IsRoot == false && Rule.IsDynamic;
            }
        }

        /// <summary>
        /// Returns a collection of rules known to have an associated dynamic rule
        /// </summary>
        internal DynamicRules DynamicRules
        {
            get
            {
                return new DynamicRules(this);
            }
        }

        /// <summary>
        /// Returns a collection of rules known to have an associated dynamic rule
        /// </summary>
        public DynamicRules GetDynamicRules()
        {
            return this.DynamicRules;
        }

        public Source ExportDynamicRules()
        {
            return new Source(DFKWrapper.GetDynamicRules(_RefChain.TokenIDList));
        }

        public void ImportDynamicRules(Source source)
        {
            DFKWrapper.SetDynamicRules(_RefChain.TokenIDList, source.ToString());
        }
        #endregion
        #region Parent/Child mechanisms

        /// <summary>
        /// A rule value that is not a vector yields an empty collection rather than an error.
        /// </summary>
        public PartsEnumerator GetSubParts(string ruleName)
        {
            Value childVal = this[ruleName];
            if (childVal.CanConvertTo(DataType.List))
            {
                Value[] vals = (Value[])childVal;
                return new PartsEnumerator(vals);
            }
            return new PartsEnumerator();
        }

        /// <summary>
        /// A convenience API to retrieve the children of a part.
        /// </summary>
        public PartsEnumerator GetChildren()
        {
            return this.GetSubParts(ChildrenRuleName);
        }

        /// <summary>
        /// A convenience API to retrieve the assemlby children of a part.
        /// </summary>
        public PartsEnumerator GetAssemblyChildren()
        {
            return this.GetSubParts(AssemblyChildrenRuleName);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The parent design node.
        /// </summary>
        /// <returns></returns>
        public Design Design
        {
            get
            {
                String designName = DFKWrapper.GetPartDesignName(this.RefChain.TokenIDList);
                return Design.CreateDesignObject(designName);
            }
        }

        /// <summary>
        /// Only IntentException is caught; other exceptions still propagate.
        /// </summary>
        public bool TryGetDesign(out Design design)
        {
            try
            {
                design = this.Design;
                return true;
            }
            catch (IntentException)
            { }
            design = null;
            return false;
        }

        /// <summary>
        /// The parent rule node.
        /// </summary>
        /// <returns></returns>
        public Rule Rule
        {
            get
            {
                TokenID tid = DFKWrapper.GetPartRule(this.RefChain.TokenIDList);
                // Parent is resolved through the nha rule, so the root's rule depends on what nha
                // returns there.
                Debug.Assert(TokenID.IsNull(tid) == false, "TokenId of Part is null");
                return Rule.CreateRule(Parent, tid);
            }
        }

        /// <summary>
        /// Returns true if the part may have children, false otherwise.
        /// Returns a bool that represents whether it is ok to call the Part.Children or Part.AssemblyChildren properties
        /// without causing the visibility of the parent to be adjusted
        /// </summary>
        public bool MayHaveChildren
        {
            get
            {
                return DFKWrapper.PartMayHaveChildren(_RefChain.TokenIDList);
            }
        }

        /// <summary>
        /// Returns the parent Part - Not the parent RefChain
        /// </summary>
        public Part Parent
        {
            get
            {
                return (Part)this[NHARuleName];
            }
        }
        #endregion

        /// <summary>
        /// Each result is the dependent's part chain with the slot name appended.
        /// </summary>
        public RefChain[] Dependents(string slotName)
        {
            List<SlotInfo> dependents = DFKWrapper.GetSlotDependents(_RefChain.TokenIDList, slotName);
            RefChain[] refChains = new RefChain[dependents.Count];
            int idx = 0;
            foreach (SlotInfo info in dependents)
            {
                RefChain baseRefChain = new RefChain(info.Ref);
                refChains[idx++] = baseRefChain + info.Slot;
            }
            return refChains;
        }

        public RefChain[] Dependencies(string slotName)
        {
            List<SlotInfo> dependencies = DFKWrapper.GetSlotDependencies(_RefChain.TokenIDList, slotName);
            RefChain[] refChains = new RefChain[dependencies.Count];
            int idx = 0;
            foreach (SlotInfo info in dependencies)
            {
                RefChain baseRefChain = new RefChain(info.Ref);
                refChains[idx++] = baseRefChain + info.Slot;
            }
            return refChains;
        }

        #region Getting and Setting Rules

        /// <summary>
        /// Returns the rule's value and if the rule does not exist, defaults the value to EMPTY
        /// rather than throw (in which case you may call GetRuleHandle explicitly and catch the
        /// exception that it throws)
        /// Alias for the GetValue method
        /// </summary>
        /// <param name="ruleName"></param>
        public Value this[string ruleName]
        {
            get
            {
                return GetRuleValue(ruleName);
            }
        }

        /// <summary>
        /// Evaluates a formula using the current part as its scope context.
        /// </summary>
        public Value this[RefChain refChain]
        {
            get
            {
                return GetRuleValue(refChain);
            }
        }

        /// <summary>
        /// Unbind the rule's value (assuming it is bound)
        /// This method is relatively inexpensive and you may call it without the "IsBound"
        /// <seealso cref="IsBound(string)"/>
        /// </summary>
        /// <param name="ruleName">The name of the rule</param>
        public void Unbind(string ruleName)
        {
            DFKWrapper.UnbindSlot(_RefChain.TokenIDList, ruleName);
        }

        /// <summary>
        /// Returns true if the rule is bound, otherwise false
        /// This method is relatively inexpensive and may be called before calling the "Unbind" method
        /// </summary>
        /// <param name="ruleName">The name of the rule</param>
        public bool IsBound(string ruleName)
        {
            return DFKWrapper.SlotIsBound(_RefChain.TokenIDList, ruleName);
        }

        #endregion

        #region Retrieving Rule information

        /// <summary>
        /// Counts the leading components equal ignoring case. None in common returns this chain
        /// unchanged; identical chains return "Me". Otherwise one nha per extra component of
        /// relativeTo, followed by this chain's remaining components. For example this A.B.C
        /// relative to A.D gives nha then B.C.
        /// </summary>
        public RefChain RelativeRefChain(Part relativeTo)
        {
            RefChain thisRefChain = RefChain;
            RefChain relToRefChain = relativeTo.RefChain;
            // A relative ref chain: Given two ref chains; (A and B) this function returns the ref chain
            //                       relative from A to B.
            //                       In otherwords, if Part A was a child, the returned refchain is the one needed to
            //                       be expressed in A in order to reference B.
            RefChain smallerRefChain = relToRefChain.Count > thisRefChain.Count ? thisRefChain : relToRefChain;
            int numComponents = smallerRefChain.Count;  // i.e. how many components to compare in our examination
            int numComponentsAreTheSame = 0;            // i.e. how many components are the same
            int idx;
            for (idx = 0; idx < numComponents; idx++)
            {
                if (thisRefChain[idx].Equals(relToRefChain[idx], StringComparison.OrdinalIgnoreCase) == false)
                {
                    // first -ah-hah!, they aren't the same
                    break;
                }
                numComponentsAreTheSame++;
            }

            // The first component is SPECIAL, if they are not the same (i.e. not congruent in the first
            //   component) then they are *totally unrelated* (i.e. the same design)
            if (numComponentsAreTheSame == 0)
            {
                return thisRefChain;    // the relative ref chain is this ref chain otherwise (i.e. it's the *same* ref chain)
            }

            // if the ref chain lengths (number of components) are the same AND they are not different in any component
            // then they are the same, we want to return an empty ref chain
            if ((thisRefChain.Count == relToRefChain.Count) && (numComponentsAreTheSame == numComponents))
            {
                return new RefChain("Me");
            }

            RefChain newRefChain = new RefChain();
            // we need to make a list of RuleFormulaNha's to add to the ref chain, first to make the things 
            // unique (i.e. get to the parent-most) part that is different and then the remaining part of the thisRefChain 
            for (int i = relToRefChain.Count - numComponentsAreTheSame; i-- > 0;)
            {
                // always do as many nha's as necessary 
                newRefChain.Append(NHARuleName);
            }
            // now add in the *remaining* (i.e. different) components of the this ref chain that made it different from the one being compared to
            for (int i = numComponentsAreTheSame; i < thisRefChain.Count; i++)
            {
                newRefChain.Append(thisRefChain[i]);
            }
            return newRefChain;
        }

        /// <summary>
        /// Evaluate a formula with the active design.
        /// </summary>
        public Value EvaluateExpression(Source expression)
        {
            // Re-entrant evaluation is checked before an undo group is opened, so a rejected call
            // leaves no group behind.
            return ReEntrancyProtection.Check<Value>(ProtectionArea.Evaluation, delegate()
            {
                return WrapIn.UndoGroup<Value>(Properties.Resources.EvaluateExpression, delegate()
                {
                    object retValue;
                    using (new APIBusy())
                    {
                        retValue = DFKWrapper.EvaluateExpression(_RefChain.TokenIDList, expression.ToString());
                        return Value.ValueFromObject(retValue);
                    }
                });
            });
        }
        #endregion
        #region Model Operations

        /// <summary>
        /// Writes the model text as UTF-8 and leaves the stream open.
        /// </summary>
        internal void Export(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            string str;
            str = DFKWrapper.ExportModel(this.RefChain.TokenIDList);
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Export(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            DFKWrapper.ExportModel(this.RefChain.TokenIDList, fileName);
        }

        public void Import(string fileName, string partName, bool overlayingTheModel)
        {
            // Undo history is cleared before importing so earlier undo steps cannot be applied to
            // the imported model.
            UndoManager.Clear();
            DFKWrapper.ImportModel(_RefChain.TokenIDList, fileName, partName);
        }

        #endregion

        #region Getting and Setting Rules

        /// <summary>
        /// Return information about a rule. (EXPERIMENTAL)
        /// </summary>
        /// <param name="ruleName">The name of the rule</param>
        public Rule GetRule(string ruleName)
        {
            return Rule.CreateRule(this, new TokenID(ruleName));
        }

        public Rule GetActualRule(string ruleName)
        {
            // The final argument says whether to ignore dynamic overrides; false here includes
            // them. Null means there is no such rule.
            RuleInfo info = DFKWrapper.GetPartActualRuleInfo(_RefChain.TokenIDList, new TokenID(ruleName), false);
            if (info == null)
            {
                return null;
            }
            return Rule.CreateRule(this, info);
        }
        /// <summary>
        /// Retrieves a Rule off of the actual rules (including slider overlays and other temporarily applied changes to the model
        /// NOTE: This will include any applied dynamic rule overrides UNLESS the "ignoreDynamicOverride" flag is set to true;
        ///       in such a case, you will retrieve the rule from the underlying static rules.
        /// </summary>
        /// <param name="ruleName">The rule's name</param>
        /// <returns></returns>
        public Rule GetActualRuleIgnoringDynamicOverride(string ruleName)
        {
            RuleInfo info = DFKWrapper.GetPartActualRuleInfo(_RefChain.TokenIDList, new TokenID(ruleName), true);
            if (info == null)
            {
                return null;
            }
            return Rule.CreateRule(this, info);
        }

        public string GetRuleFormula(string ruleName)
        {
            return DFKWrapper.GetRuleFormula(_RefChain.TokenIDList, ruleName);
        }

        /// <summary>
        /// Gets the value of a rule (formerly called Part::getValue) (EXPERIMENTAL)
        /// </summary>
        /// <param name="ruleName">The name of the rule</param>
        public Value GetRuleValue(string ruleName)
        {
            // Bound slots are read directly without evaluating; unbound ones go through full
            // evaluation with undo and re-entrancy handling.
            if (IsBound(ruleName))
            {
                return GetBoundValue(ruleName);
            }
            return GetRuleValue(new RefChain(ruleName));
        }

        private Value GetRuleValue_(RefChain refChain)
        {
            object retValue;

            using (new APIBusy())
            {

                retValue = DFKWrapper.Part_Ref(this.RefChain.TokenIDList, refChain.TokenIDList);
                return Value.ValueFromObject(retValue);
            }
        }

        private Value WrapInUndoGroupGetRuleValue(RefChain refChain)
        {
            return WrapIn.UndoGroup<Value>(Properties.Resources.GetRuleValue, delegate()
            {
                return GetRuleValue_(refChain);
            });
        }

        /// <summary>
        /// Order of wrapping: re-entrancy check, then undo group, then a busy marker around the
        /// kernel call.
        /// </summary>
        private Value ReEntrancyCheckGetRuleValue(RefChain refChain)
        {
            return ReEntrancyProtection.Check<Value>(ProtectionArea.Evaluation, delegate()
            {
                return WrapInUndoGroupGetRuleValue(refChain);
            });
        }

        internal Value GetRuleValue(RefChain refChain)
        {
            return ReEntrancyCheckGetRuleValue(refChain);
        }

        /// <summary>
        /// Gets the current value of a rule without evaluating or otherwise executing any expression. 
        /// This call is faster than GetValue but will throw if the Get needs to evaluate anything or if 
        /// the slot does not exist. (EXPERIMENTAL)
        /// </summary>
        /// <param name="ruleName">The name of the rule</param>
        public Value GetBoundValue(string ruleName)
        {
            // The name is checked as an identifier before the kernel read, so an invalid name
            // throws here.
            IntentAPI.Instance.Utilities.VerifyValidIdentifier(ruleName);
            object retVal = DFKWrapper.Part_Ref_Fast(this.RefChain.TokenIDList, ruleName);
            return Value.ValueFromObject(retVal);
        }

        /// <summary>
        /// Associates a dynamic rule with a given rule;
        /// </summary>
        /// <param name="ruleName">The rule to associate the dynamic rule value with</param>
        /// <param name="ruleValue">The value of the dynamic rule - this will be converted to a formula that
        /// we can use while compiling the model</param>
        /// <see cref="Value.ToFormula"/>
        public void SetRuleValue(string ruleName, Value ruleValue)
        {
            // Values are stored as dynamic rule formulas, so a value without a formula form cannot
            // be set.
            WrapIn.UndoGroup(Autodesk.Intent.Properties.Resources.SetRuleValue,delegate()
            {
                this.DynamicRules.AddRule(ruleName, ruleValue.ToFormula(), ruleValue.DataType);
                return;
            });
        }

        internal void SetSlot(string ruleName, Value slotValue)
        {
            // Only string values are accepted; anything else throws before the kernel is touched.
            if (slotValue.DataType != DataType.String)
            {
                throw new InvalidOperationException("slotValue must be a string value");
            }
            DFKWrapper.PartSetStringSlot(this.RefChain.TokenIDList, ruleName, slotValue.ToString());
        }

        public void SetRuleFormula(string ruleName, Source formula, bool setInParentContext)
        {
            WrapIn.UndoGroup(Autodesk.Intent.Properties.Resources.SetRuleFormula, delegate()
            {
                try
                {
                    DFKWrapper.SetRuleFormula(_RefChain.TokenIDList, ruleName, formula.ToString(), setInParentContext);

                }
                catch (Exception)
                {
                    throw;
                }
                return;
            });
        }

        public void DeleteDynamicRules(bool deleteRecursively, bool deleteChildRules)
        {
            WrapIn.UndoGroup(Autodesk.Intent.Properties.Resources.DeleteDynamicRules, delegate()
            {
                DeleteDynamicRules(this, deleteRecursively, deleteChildRules);
                return;
            });
        }

        /// <summary>
        /// Child and child-list rules are kept unless deleteChildRules is set. Recursion follows
        /// the Children rule, so every part it reaches is visited.
        /// </summary>
        private static void DeleteDynamicRules(Part part, bool deleteRecursively, bool deleteChildRules)
        {
            // Easiest way to step through all the dynamic rules and delete them
            DynamicRules rules = part.DynamicRules;

            foreach (Rule rule in rules)
            {
                if (deleteChildRules || (!rule.RuleFlags.IsChild && !rule.RuleFlags.IsChildList))
                {
                    rule.Delete();
                }
            }

            // If we are deleting recursively, recurse into the children
            if (deleteRecursively)
            {
                foreach (Part child in part.GetChildren())
                {
                    DeleteDynamicRules(child, deleteRecursively, deleteChildRules);
                }
            }
        }

        #endregion

        #region object identity and equality operations

        public override bool Equals(object obj)
        {
            return EqualsUtil.IsEqual<Part>(this, obj);
        }

        public override int GetHashCode()
        {
            // Consistent with equality only while chain equality agrees with comparing ToString
            // text.
            return this.RefChain.ToString().GetHashCode();
        }

        #endregion

        #region IEquatable<Part> Members

        /// <summary>
        /// Returns false for null, even though two null parts compare equal with ==.
        /// </summary>
        public bool Equals(Part other)
        {
            // legacy behavior: "object.Equals(null, null)" returns "true" but "some_part.Equals(null)" returns false
            // Now specified and unit-tested.
            if ((object)other == null)
            {
                return false;
            }
            if (this.GetType() != other.GetType())
            {
                return false;
            }
            return other.RefChain == this.RefChain; // note: overloaded === operator
        }

        #endregion

        #region Operator Overloads

        public static bool operator ==(Part part1, Part part2)
        {
            return EqualsUtil.OperatorEquals<Part>(part1, part2);
        }

        public static bool operator !=(Part a, Part b)
        {
            return !(a == b);
        }

        #endregion
    }
}
