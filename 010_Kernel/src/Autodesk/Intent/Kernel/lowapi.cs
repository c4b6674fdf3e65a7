using System;
using System.Collections.Generic;

namespace Autodesk.Intent.Kernel
{
    /// <summary>
    /// The managed half of the kernel library `dfk`: the members that the kernel classes call,
    /// written on the engine.
    /// </summary>
    public static unsafe class lowapi
    {
        internal static CPartDBNode m_forest;
        public static bool m_doUnbinding;
        public static bool m_recordDependencies;
        public static bool m_deleteInProgress;
        public static TokenIDList g_importParentRef;
        public static uint g_importChildName;

        /// <summary>Compiles the designs and functions of the source; a failure is kept for dfk_throwLastIntentException.</summary>
        public static int compileString(string source, uint designName)
        {
            return Engine.RecordDesigns(Engine.DesignSources(), Engine.CompileSource(source, null, null));
        }

        /// <summary>The names of a design's rules, its own first, then those it inherits.</summary>
        public static TokenIDList desAllRules(iDesign* design)
        {
            return new TokenIDList(Engine.AllRules(Handles.Get<EngineDesign>(design)).ConvertAll(r => new TokenID(r.Name)));
        }

        /// <summary>The mixins of a compiled design; none for a design not compiled.</summary>
        public static TokenIDList designKinds(uint designName)
        {
            EngineDesign design;
            return new TokenIDList(Engine.Designs.TryGetValue(designName, out design)
                ? design.Mixins.ConvertAll(m => new TokenID(m)) : new List<TokenID>());
        }

        /// <summary>The names of the rules in force for a part: its design's, then its dynamic ones; deleted ones if asked.</summary>
        public static TokenIDList partGetAllRules(void* part, bool includeDel)
        {
            EnginePart p = Engine.PartOf(part);
            TokenIDList names = new TokenIDList(Engine.RulesOf(p).ConvertAll(r => new TokenID(r.Name)));
            if (includeDel)
                foreach (EngineRule rule in p.DynamicRules)
                    if (rule.Deleted && !names.Contains(new TokenID(rule.Name)))
                        names.Add(new TokenID(rule.Name));
            return names;
        }
        /// <summary>The child rule of the parent that made the part; a part made at start names itself.</summary>
        public static uint partRule(void* part)
        {
            EnginePart p = Engine.PartOf(part);
            return Engine.Token(p.ChildRule != null ? p.ChildRule.Name : p.Name);
        }
        public static void* partNHA(void* part)
        {
            EnginePart p = Engine.PartOf(part);
            return p != null && p.Parent != null ? (void*)p.Parent.Handle : null;
        }
        /// <summary>The ref chain of a part from the top: %%project.Root...</summary>
        public static int refForPart(void* part, ref TokenIDList refChain)
        {
            EnginePart p = Engine.PartOf(part);
            if (p == null)
                return EngineError.InvalidArgument;
            refChain = Engine.RefChainOf(p);
            return 0;
        }
        public static int refForPart(void* part, ref string refChain)
        {
            TokenIDList chain = null;
            int result = refForPart(part, ref chain);
            refChain = chain != null ? chain.AsString : null;
            return result;
        }
        /// <summary>The chain a part's dynamic rules are kept under: its ref chain.</summary>
        public static int shadowRefForPart(void* part, ref TokenIDList refChain)
        {
            return refForPart(part, ref refChain);
        }
        public static void* worldPart()
        {
            return Module1.dfk_worldPart();
        }
        /// <summary>The lowest part that is, or is above, both parts; null when one is none.</summary>
        public static void* partCommonParent(void* part1, void* part2)
        {
            EnginePart p1 = Engine.PartOf(part1), p2 = Engine.PartOf(part2);
            for (EnginePart p = p1; p != null && p2 != null; p = p.Parent)
                for (EnginePart q = p2; q != null; q = q.Parent)
                    if (q == p)
                        return (void*)p.Handle;
            return null;
        }
        public static int disableModeler()
        {
            return Module1.dfk_disableModeler();
        }
        public static string coerceToLegalName(string name)
        {
            return Utils.CoerceName(name);
        }
        /// <summary>Sets a Value to a managed value: a string, number, Boolean, or an array as a list.</summary>
        public static void setValue(global::Value* value, object managed)
        {
            Engine.SetValue(value, managed);
        }
        /// <summary>The part that a Value holds, or null.</summary>
        public static void* valuePart(global::Value* value)
        {
            EnginePart part = Engine.ValueOf(value) as EnginePart;
            return part != null ? (void*)part.Handle : null;
        }
        /// <summary>The token of the name that a Value holds, or 0.</summary>
        public static uint valueName(global::Value* value)
        {
            DataTypeNameHelper name = Engine.ValueOf(value) as DataTypeNameHelper;
            return name != null ? Engine.Token(name.NameString) : 0;
        }
        public static TokenIDList refChainFromWorld(void* part)
        {
            return Engine.RefChainOf(Engine.PartOf(part));
        }
        /// <summary>The ref chain kept under a CiPart's ref chain id.</summary>
        public static TokenIDList ListFromTokens(int refChain)
        {
            return Engine.RefChain(refChain);
        }

        public static string getString(uint token)
        {
            return Engine.Name(token);
        }

        public static bool isBound(void* part, uint rule)
        {
            EnginePart p = Engine.PartOf(part);
            CSlot slot = p != null ? Engine.ExistingSlot(p, rule) : null;
            return slot != null && slot.m_bound;
        }
        public static int partUnbindSlot(void* part, uint rule, bool propagate)
        {
            EnginePart p = Engine.PartOf(part);
            if (p == null)
                return EngineError.InvalidArgument;
            CSlot slot = Engine.ExistingSlot(p, rule);
            return slot != null ? slot.unbind(propagate) : 0;
        }
        /// <summary>The value of a rule of a part, as a Value record.</summary>
        public static void* evalRuleOfPart(uint rule, void* part)
        {
            try
            {
                return (void*)Handles.New(new ValueBox(Engine.SlotValue(Engine.PartOf(part), rule)), 16);
            }
            catch (EvaluationError e)
            {
                throw e.ToIntent();
            }
        }
        /// <summary>The slots that depend on a slot of a part.</summary>
        public static int partGetDependents(void* part, uint rule, ref SlotHashSet dependents)
        {
            return Dependencies(part, rule, ref dependents, true);
        }

        private static int Dependencies(void* part, uint rule, ref SlotHashSet slots, bool dependents)
        {
            EnginePart p = Engine.PartOf(part);
            if (p == null)
                return EngineError.InvalidArgument;
            CSlot slot = Engine.ExistingSlot(p, rule);
            if (slot == null)
            {
                slots = new SlotHashSet();
                return 0;
            }
            return slot.getDepsInternal(ref slots, dependents);
        }
        /// <summary>The slots that a slot of a part depends on.</summary>
        public static int partGetDependencies(void* part, uint rule, ref SlotHashSet dependencies)
        {
            return Dependencies(part, rule, ref dependencies, false);
        }
        /// <summary>Deletes the dynamic rule that a part's chain with the rule's name at its end names.</summary>
        public static int cacheClearKey(TokenIDList refChain)
        {
            return Engine.RemoveDynamicRule(refChain.Parent ?? new TokenIDList(), refChain.Last.AsString) ? 0 : EngineError.NoSuchRule;
        }
        /// <summary>Deletes the dynamic rules of a part and of the parts below it; what they computed goes. Resetting the model is not undone.</summary>
        public static int cacheClearSubtree(TokenIDList refChain)
        {
            using (Engine.NoUndo())
                Engine.ClearSubtree(refChain ?? TokenIDList.ProjectRef);
            return 0;
        }
        /// <summary>Deletes the dynamic rules of a part and of the parts below it, as one undo step.</summary>
        public static int cacheClearSubtree(void* part)
        {
            EnginePart p = Engine.PartOf(part);
            if (p == null)
                return EngineError.InvalidArgument;
            using (Engine.Edit())
                Engine.ClearSubtree(Engine.RefChainOf(p));
            return 0;
        }
        /// <summary>Takes a part's dynamic rules away for the model source that sets them again (NativeKernelBridge.loadDynamicRules).</summary>
        public static int deleteNodeDynamicRules(TokenIDList refChain)
        {
            Engine.TakeRules(refChain);
            return 0;
        }
    }
}
