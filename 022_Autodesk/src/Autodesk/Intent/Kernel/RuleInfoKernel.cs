using System;
using System.Collections.Generic;

namespace Autodesk.Intent.Kernel
{
    /// <summary>
    /// The half of RuleInfo that reads the rule's text, flags, type and arguments from the kernel.
    /// </summary>
    public partial class RuleInfo
    {
        /// <summary>The rule's return type as the API names it.</summary>
        public Autodesk.Intent.DataType ReturnType { get { return DataTypeConverter.FromIntent(_ruleDataType); } }

        /// <summary>The names given to a group rule.</summary>
        public unsafe List<string> Givens
        {
            get
            {
                List<string> givens = new List<string>();
                foreach (TokenID token in new TokenIDList(Module1.dfk_ruleGivens(this.m_rule)))
                    givens.Add(token.AsString);
                return givens;
            }
        }

        private unsafe string GetRuleBody()
        {
            return new string(NativeKernelBridge.ruleBody(this.m_rule));
        }

        private unsafe string GetMethodBody()
        {
            return new string(NativeKernelBridge.ruleBody(this.m_rule));
        }

        private unsafe string GetRuleFormula()
        {
            return new string(NativeKernelBridge.ruleFormula(this.m_rule));
        }

        private unsafe DataType GetRuleDataType()
        {
            return Conversion.ConvertDataType(Module1.dfk_ruleType(this.m_rule));
        }

        private unsafe string GetRuleDesign()
        {
            return new TokenID((int)Module1.dfk_ruleDesign(this.m_rule)).AsString;
        }

        private unsafe RuleFlags GetRuleFlags()
        {
            iRule_s* r = this.m_rule;
            RuleFlags flags = RuleFlags.None;
            if (NativeKernelBridge.isCachedRule(r)) flags |= RuleFlags.Cached;
            if (NativeKernelBridge.isCanonicalRule(r)) flags |= RuleFlags.Canonical;
            if (NativeKernelBridge.isChildRule(r)) flags |= RuleFlags.Child;
            if (NativeKernelBridge.isChildListRule(r)) flags |= RuleFlags.ChildList;
            if (NativeKernelBridge.isDeletedRule(r)) flags |= RuleFlags.Deleted;
            if (NativeKernelBridge.isShadowRule(r)) flags |= RuleFlags.Dynamic;
            if (NativeKernelBridge.isExternalRule(r)) flags |= RuleFlags.External;
            if (NativeKernelBridge.isGroupRule(r)) flags |= RuleFlags.Group;
            if (NativeKernelBridge.isLookupRule(r)) flags |= RuleFlags.Lookup;
            if (NativeKernelBridge.isMethodRule(r)) flags |= RuleFlags.Method;
            if (NativeKernelBridge.isModifiableRule(r)) flags |= RuleFlags.Modifiable;
            if (NativeKernelBridge.isInputRule(r)) flags |= RuleFlags.Parameter;
            if (NativeKernelBridge.isPassiveRule(r)) flags |= RuleFlags.Passive;
            if (NativeKernelBridge.isPermanentRule(r)) flags |= RuleFlags.Permanent;
            if (NativeKernelBridge.isParentRule(r)) flags |= RuleFlags.Parent;
            if (NativeKernelBridge.isSharedRule(r)) flags |= RuleFlags.Shared;
            return flags;
        }

        private unsafe List<MethodFunctionArgument> GetMethodArguments()
        {
            FunObj* method = Module1.dfk_ruleMethod(this.m_rule);
            return (method != null ? MethodFunctionArgument.ExtractFunctionArguments(method) : new List<MethodFunctionArgument>());
        }

        private unsafe List<Parameter> GetParameters()
        {
            int count = 0;
            uint* names = null;
            char** formulas = null;
            List<Parameter> parameters = new List<Parameter>();
            int result = NativeKernelBridge.ruleParameters(this.m_rule, &count, &names, &formulas);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
            for (int i = 0; i < count; i++)
                parameters.Add(new Parameter(names[i], formulas[i]));
            NativeKernelBridge.free(names);
            Module1.freeStrings(formulas);
            return parameters;
        }
    }
}
