using System.Collections;
using System.Collections.Generic;
using System;
using Autodesk.Intent.Kernel;


namespace Autodesk.Intent
{
    /// <summary>
    /// <p>Provides access to a collection of rules either in an individual
    /// part, or across all the parts in a design. The collection organizes
    /// the rules by type for convenience.</p>
    /// <p>There are three types of rules:</p>
    /// <list type="number">
    ///     <item><strong>Basic rules</strong> are characterized by the
    ///     presence of a formula to be evaluated in order to generate a
    ///     value of some sort.</item>
    ///     <item><strong>Method rules</strong> are characterized by the
    ///     invocation of a function to generate a value of some sort.</item>
    ///     <item><strong>Child rules</strong> construct XML elements that
    ///     do not carry any inherent numerical or boolean values.</item>
    /// </list>
    /// </summary>
    public class RulesEnumerator : IEnumerable<Rule>
    {
        /// <summary>
        /// The list keeps the order of the rules, and the dictionary maps a TokenID of each rule
        /// name to its list index; the two must stay the same size.
        /// </summary>
        private List<Rule> _ruleContainer = new List<Rule>(0);
        private Dictionary<TokenID, Int32> _ruleDictionary = new Dictionary<TokenID, Int32>();

        internal RulesEnumerator()
        {
        }

        internal RulesEnumerator(RulesEnumerator fromEnumerator) : this(fromEnumerator._ruleContainer)
        {
        }

        internal RulesEnumerator(List<Rule> ruleContainer)
        {
            // Add throws on a duplicate TokenID, so a list holding two rules with the same name
            // cannot be wrapped.
            foreach (Rule r in ruleContainer)
                Add(r);
        }

        internal RulesEnumerator(Part part)
        {
            if (part == null)
                throw new ArgumentNullException("part");

            TokenIDList list = DFKWrapper.GetAllRules(part.RefChain.TokenIDList, false);
            Clear();
            foreach (TokenID rtid in list)
                Add(Rule.CreateRule(part, rtid));
        }

        internal RulesEnumerator(Design design): this(design, false) { }

        private void Clear()
        {
            _ruleDictionary.Clear();
            _ruleContainer.Clear();
        }

        private void Add(Rule rule)
        {
            _ruleContainer.Add(rule);
            // The index stored is the position just appended, so the dictionary and the list stay
            // aligned.
            _ruleDictionary.Add(new TokenID(rule.Name), _ruleContainer.Count - 1);
        }

        private void FillContainer(Design design, bool localRulesOnly)
        {
            // In this branch a null design throws a NullReferenceException and not an
            // ArgumentNullException, because design.Name is read before any check.
            if (localRulesOnly)
            {
                TokenIDList list = DFKWrapper.GetAllDesignRules(design.Name);

                Clear();
                string designName = design.Name; //cache the design to avoid re-calls
                foreach (TokenID rtid in list)
                {
                    RuleInfo rtr = DFKWrapper.GetDesignRuleInfo(designName, rtid);

                    // Only rules whose info names this design are kept.
                    if (IntentAPI.Instance.Utilities.EqualsName(designName, rtr.Design))
                        Add(Rule.CreateRule(design, rtid));
                }
            }
            else
            {
                if (design == null)
                    throw new ArgumentNullException("design");

                TokenIDList list = DFKWrapper.GetAllDesignRules(design.Name);

                Clear();
                foreach (TokenID rtid in list)
                    Add(Rule.CreateRule(design, rtid));
            }
        }

        internal RulesEnumerator(Design design, bool localRulesOnly)
        {
            FillContainer(design, localRulesOnly);
        }

        static class RuleTypeMatcher
        {
            public static bool IsBasicRule(Rule theRule)
            {
                return theRule is BasicRule;
            }

            public static bool IsChildRule(Rule theRule)
            {
                return theRule is ChildRule;
            }

            public static bool IsMethodRule(Rule theRule)
            {
                return theRule is MethodRule;
            }

            public static bool IsGroupRule(Rule theRule)
            {
                return theRule is GroupRule;
            }

            public static bool IsDynamicRule(Rule theRule)
            {
                return theRule.RuleFlags.IsDynamic;
            }

            public static bool IsNotDynamicRule(Rule theRule)
            {
                return !IsDynamicRule(theRule);
            }
            
            /// <summary>
            /// Returns whether or not a rule is local to a design.
            /// </summary>
            /// <param name="theRule">The rule to check.</param>
            /// <returns>True if the rule is local to the design, false otherwise.</returns>
            public static bool IsRuleLocalToDesign(Rule theRule)
            {
                return IntentAPI.Instance.Utilities.EqualsName(theRule.RuleInfo.Design, theRule.Design.Name);
            }
        }

        
        /// <summary>
        /// Gets all of the design rules in the collection.
        /// </summary>
        /// <seealso cref="Autodesk.Intent.Rule.IsDynamic"/>
        internal RulesEnumerator DesignRules
        {
            get
            {
                // Both partitions are rebuilt from the full list on every access.
                List<Rule> theList = _ruleContainer.FindAll(RuleTypeMatcher.IsNotDynamicRule);
                return new RulesEnumerator(theList);
            }
        }

        public RulesEnumerator GetDesignRules() { return DesignRules; }

        /// <summary>
        /// Gets all the dynamic rules in the collection.
        /// </summary>
        /// <seealso cref="Autodesk.Intent.Rule.IsDynamic"/>
        internal RulesEnumerator DynamicRules
        {
            get
            {
                List<Rule> theList = _ruleContainer.FindAll(RuleTypeMatcher.IsDynamicRule);
                return new RulesEnumerator(theList);
            }
        }

        public RulesEnumerator GetDynamicRules() { return DynamicRules; }

        /// <summary>
        /// Gets all the basic rules in the collection.
        /// </summary>
        internal RulesEnumerator BasicRules
        {
            get
            {
                return FindAll(RuleTypeMatcher.IsBasicRule);
            }
        }

        /// <summary>
        /// Gets all the ChildRules in the collection.
        /// </summary>
        internal RulesEnumerator ChildRules
        {
            get
            {
                return FindAll(RuleTypeMatcher.IsChildRule);
            }
        }

        /// <summary>
        /// Gets all the method rules in the collection.
        /// </summary>
        internal RulesEnumerator MethodRules
        {
            get
            {
                return FindAll(RuleTypeMatcher.IsMethodRule);
            }
        }

        /// <summary>
        /// Gets all the group rules in the collection.
        /// </summary>
        internal RulesEnumerator GroupRules
        {
            get
            {
                return FindAll(RuleTypeMatcher.IsGroupRule);
            }
        }

        /// <summary>
        /// Access to the rule based on index.
        /// </summary>
        public Rule this[int index]
        {
            get
            {
                return _ruleContainer[index];
            }
        }

        /// <summary>
        /// This indexer returns the rule with the given name, or null if there's no match.
        /// </summary>
        /// <param name="name"></param>
        /// <returns>The rule object, and null if no match was made.</returns>
        public Rule this[string name]
        {
            get
            {
                return Find(name);
            }
        }

        /// <summary>
        /// Finds a rule in this enumerator with the specified name.
        /// </summary>
        /// <param name="name">The name to search for.</param>
        /// <returns>The rule, or null if not found.</returns>
        public Rule Find(string name)
        {
            IntentAPI.Instance.Utilities.VerifyValidIdentifier(name);


            // A mismatch would mean a stored index may point at the wrong rule, so the lookup
            // stops instead of returning it.
            if (_ruleContainer.Count != _ruleDictionary.Count)
                throw new InvalidOperationException("_ruleContainer.Count != _ruleDictionary.Count");

            TokenID ruleid = new TokenID(name);

            Int32 whichList;

            // Returns null when the name is not found; an invalid name has already thrown above.
            if (!_ruleDictionary.TryGetValue(ruleid, out whichList))
                return null;

            return _ruleContainer[whichList];
        }

        /// <summary>
        /// Gets the number of rules in the collection of rules.
        /// </summary>
        public int Count
        {
            get { return _ruleContainer.Count; }
        }

        /// <summary>
        /// Match the specified objects within the collection against a filter to determine
        /// whether or not they should be returned in a selection set. If this operation results
        /// in an empty enumerator, the FindFirst method can be used to identify the first matching
        /// object instead.
        /// </summary>
        /// <param name="filter">
        /// Filter is a reference to a procedure with one parameter and a result of type Boolean.
        /// The parameter is an object of the kind contained in the EnumeratorObject. The procedure
        /// result is True or False indicating whether the single Object should or should not be
        /// included in the search results.
        /// </param>
        /// <returns>
        /// A subset of the enumerator containing those objects that were included by the filter.
        /// </returns>
        public RulesEnumerator FindAll(Predicate<Rule> filter)
        {
            // The subset goes through the same Add, so it gets its own name index.
            return new RulesEnumerator(_ruleContainer.FindAll(filter));
        }

        /// <summary>
        /// Match the specified objects within the collection against a filter to determine whether
        /// or not they should be returned in a selection set. The search stops when the first
        /// object is encountered that matches the filter.
        /// </summary>
        /// <param name="filter">
        /// Filter is a reference to a procedure with one parameter and a result of type Boolean.
        /// The parameter is an object of the kind contained in the enumerator object. The procedure
        /// result is True or False indicating whether the single Object should or should not be
        /// included in the search.
        /// </param>
        /// <returns>
        /// The first object in the enumerator matching the designated filter criteria is returned,
        /// or null if no matching object is found.
        /// </returns>
        public Rule FindFirst(Predicate<Rule> filter)
        {
            return _ruleContainer.Find(filter);
        }

        #region IEnumerable<Rule> Members

        public IEnumerator<Rule> GetEnumerator()
        {
            return _ruleContainer.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _ruleContainer.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns>The list of rules as a comma seperated list.</returns>
        public override string ToString()
        {
            return ToStringHelper.ToString(_ruleContainer);
        }
    }
}
