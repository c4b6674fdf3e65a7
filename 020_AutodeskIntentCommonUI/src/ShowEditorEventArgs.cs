/*
 * Event argument types that carry a design, rule, part, rule name or evaluated value to event
 * handlers; each value is fixed when the object is constructed, because every setter is private or
 * every backing field readonly.
 */
using System;
using Autodesk.Intent;

namespace Autodesk.Intent.Common.UI
{
    public class ShowInDesignEditorEventArgs : EventArgs
    {
        /// <summary>
        /// Leaves RuleName null and SelectOption at its type's default value, so handlers must cope
        /// with a request that names only a design.
        /// </summary>
        public ShowInDesignEditorEventArgs(Design design)
        {
            RuleDesign = design;
        }

        public ShowInDesignEditorEventArgs(Design design, Name name, DesignEditorSelectOption selectOption)
        {
            RuleDesign = design;
            RuleName = name;
            SelectOption = selectOption;
        }

        public DesignEditorSelectOption SelectOption { get; private set; }

        public Design RuleDesign { get; private set; }

        public Name RuleName { get; private set; }
    }

    public class ViewRuleSourceEventArgs : EventArgs
    {
        public ViewRuleSourceEventArgs(Rule rule)
        {
            Rule = rule;
        }

        public Rule Rule { get; private set; }
    }

    public class ShowInDynamicRuleEditorEventArgs : EventArgs
    {
        /// <summary>
        /// RuleName here is a plain string, unlike the Name type that the design-editor arguments
        /// use.
        /// </summary>
        public ShowInDynamicRuleEditorEventArgs(Part part, string ruleName)
        {
            RulePart = part;
            RuleName = ruleName;
        }

        public Part RulePart { get; private set; }

        public string RuleName { get; private set; }
    }

    public class RuleEvaluatedEventArgs : EventArgs
    {
        private readonly string m_ruleName;
        private readonly Value m_value;

        /// <summary>
        /// The constructor is internal, so only code in this assembly can create these arguments;
        /// subscribers can only read the name and value.
        /// </summary>
        internal RuleEvaluatedEventArgs(string ruleName, Value value) 
        {
            m_ruleName = ruleName;
            m_value = value;
        }

        public string RuleName
        {
            get
            {
                return m_ruleName;
            }
        }

        public Value Value
        {
            get
            {
                return m_value;
            }
        }
    }

}
