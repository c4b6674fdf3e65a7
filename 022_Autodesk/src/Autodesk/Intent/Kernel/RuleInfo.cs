using System;
using System.Collections.Generic;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent.Kernel
{
    public partial class RuleInfo
    {

        /// <summary>
        /// Field to hold internal rule handle
        /// </summary>
        private readonly unsafe iRule_s* m_rule = null;
        private readonly unsafe void* m_part = null;

        // Text information
        private string _ruleName;
        private string _ruleFormula;
        private DataType _ruleDataType;
        private RuleFlags _ruleFlags;
        private string _ruleDesign;
        private string _ruleBody;
        private List<MethodFunctionArgument> _methodArguments;
        private List<Parameter> _parameters;
        private string _methodBody;

        /// <summary>
        /// Reads the name, type, flags, design, arguments and parameters at once; body and formula
        /// are read later, on first access.
        /// </summary>
        internal unsafe RuleInfo(iRule_s* rule, void* part)
        {
            this.m_rule = rule;
            this.m_part = part;
            LoadFromRule();
        }

        internal unsafe RuleInfo(iRule_s* rule)
        {
            this.m_rule = rule;
            this.m_part = null;
            LoadFromRule();
        }

        internal unsafe iRule_s* Rule { get { return this.m_rule; } }
        internal unsafe void* Part { get { return this.m_part; } }

        public string Name { get { return _ruleName; } }
        public RuleFlags Flags { get { return (_ruleFlags); } }
        public string Design { get { return (_ruleDesign); } }
        /// <summary>
        /// Body, MethodBody and Formula are cached, but an empty result is not; each read that
        /// finds an empty value asks the kernel again.
        /// </summary>
        public string Body { get { return (string.IsNullOrEmpty(_ruleBody) ? _ruleBody = this.GetRuleBody() : _ruleBody); } }
        public string MethodBody { get { return (string.IsNullOrEmpty(_methodBody) ? _methodBody = this.GetMethodBody() : _methodBody); } }
        /// <summary>
        /// Kind reads the flags from the kernel again, not the cached Flags. The order sets
        /// priority: the Method flag wins over Child and Group, and Child or ChildList wins over
        /// Group.
        /// </summary>
        public RuleKind Kind
        {
            get 
            {
                RuleFlags flags = this.GetRuleFlags();
                if ((flags & RuleFlags.Method) == RuleFlags.Method) return (RuleKind.Method);
                if ((flags & RuleFlags.Child) == RuleFlags.Child ||
                    (flags & RuleFlags.ChildList) == RuleFlags.ChildList) return (RuleKind.Child);
                if ((flags & RuleFlags.Group) == RuleFlags.Group) return (RuleKind.Group);
                return (RuleKind.Basic);
            }
        }

        public string Formula { get { return (string.IsNullOrEmpty(_ruleFormula) ? _ruleFormula = this.GetRuleFormula() : _ruleFormula); } }
        public List<MethodFunctionArgument> Arguments { get { return (_methodArguments); } }
        public List<Parameter> Parameters { get { return (_parameters); } }

        /// <summary>
        /// Provides array of TokenIDs containing token for each segment of the refchain.
        /// </summary>
        public unsafe TokenIDList PartRefChain { get { return (DFKWrapper.GetPartRefChain(this.m_part)); } }

        private unsafe void LoadFromRule()
        {
            // the rule's name token is stored at the start of the native rule
            _ruleName = new TokenID((int)*(uint*)this.m_rule).AsString;
            _ruleDataType = this.GetRuleDataType();
            _ruleFlags = this.GetRuleFlags();
            _ruleDesign = this.GetRuleDesign();
            _methodArguments = this.GetMethodArguments();
            _parameters = this.GetParameters();
        }
    }
}
