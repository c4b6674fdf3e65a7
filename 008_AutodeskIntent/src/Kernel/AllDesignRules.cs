using System.Collections.Generic;

namespace Autodesk.Intent.Kernel
{
    /// <summary>
    /// Holds a table that maps between the IDesign and the CRules
    /// </summary>
    public class AllDesignRules
    {
		/// <summary>
		/// Keyed by design handle. Add and Remove keep it and _LocalRules on the same keys.
		/// </summary>
		private Dictionary<nint, DesignRulesCollection> _RulesTable;

        /// <summary>
        /// Table of local rules for each design
        /// </summary>
		private Dictionary<nint, DesignRulesCollection> _LocalRules;

        private AllDesignRules()
        {
			_RulesTable = new Dictionary<nint, DesignRulesCollection>();
			_LocalRules = new Dictionary<nint, DesignRulesCollection>();
        }

        private static AllDesignRules _Instance;

        /// <summary>
        /// Gets the instance of AllDesignRules.
        /// </summary>
        public static AllDesignRules Instance
        {
            get
            {
                // Created on first access and reused after that.
                if (_Instance == null)
                {
                    _Instance = new AllDesignRules();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Gets the rules table for the specified design.
        /// </summary>
        /// <param name="design">The design.</param>
        /// <returns>The rules table for that design.</returns>
		public DesignRulesCollection RuleTable(nint design)
        {
			DesignRulesCollection rules;
            // Returns null when the design was never added.
            _RulesTable.TryGetValue(design, out rules);

            return rules;
        }

        /// <summary>
        /// Gets the local rules for the specified design.
        /// </summary>
        /// <param name="design">The design.</param>
        /// <returns>The local rules of that design.</returns>
		public DesignRulesCollection LocalRules(nint design)
        {

			DesignRulesCollection localRules;
            // Returns null when the design was never added.
            _LocalRules.TryGetValue(design, out localRules);

            return localRules;
        }

        /// <summary>
        /// Determines whether the AllDesignRules contains the specified design.
        /// </summary>
        /// <param name="design">The design key.</param>
        /// <returns>
        /// 	<c>true</c> if contains the specified design; otherwise, <c>false</c>.
        /// </returns>
		public bool Contains(nint design)
        {
            // Only _RulesTable is checked; it has the same keys as _LocalRules.
            return _RulesTable.ContainsKey(design);
        }

        /// <summary>
        /// Adds the specified IDesign to the AllDesignRules.
        /// </summary>
        /// <param name="design">The design.</param>
		public void Add(nint design)
        {
            // Dictionary.Add throws ArgumentException on a duplicate design. Since both tables
            // share keys, the throw happens here, before either table changes.
            _LocalRules.Add(design, new DesignRulesCollection());
			_RulesTable.Add(design, new DesignRulesCollection());
        }

        /// <summary>
        /// Removes the IDesign from the AllDesignRules.
        /// </summary>
        /// <param name="design">The design.</param>
		public bool Remove(nint design)
        {
            _LocalRules.Remove(design);
            // The result reflects only _RulesTable. _LocalRules is cleared for the design either
            // way.
            return _RulesTable.Remove(design);
        }
    }
}
