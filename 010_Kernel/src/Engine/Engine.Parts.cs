// Parts of the model: the tree below the world part, the dynamic rules set on ref chains, finding a
// part by its ref chain, and model files whose Node blocks attach their rules as dynamic rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using Autodesk.Intent;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent.Kernel
{
    /// <summary>
    /// The model's parts: a part's rules are its dynamic rules (kept by ref chain, so that they
    /// outlive the part) over its design's; children come from child rules, or were made at start.
    /// </summary>
    internal static unsafe partial class Engine
    {
        private const string BasePartName = "BasePart";
        private const string ChildrenRuleName = "Children";

        /// <summary>The world part the model state below belongs to.</summary>
        private static EnginePart s_world;
        private static readonly Dictionary<TokenIDList, List<EngineRule>> s_nodes = new Dictionary<TokenIDList, List<EngineRule>>(TokenIDListComparer.Instance);
        private static bool s_saved = true;
        /// <summary>The dynamic rules a node had before they were deleted to be set again.</summary>
        private static TokenIDList s_pendingNode;
        private static List<EngineRule> s_pendingRules;

        #region Session

        /// <summary>Starts the model state of a session once its world part exists, and forgets the last one's.</summary>
        private static void Session()
        {
            if (s_world == World)
                return;
            s_world = World;
            s_nodes.Clear();
            s_values.Clear();
            s_registered.Clear();
            s_computing.Clear();
            s_expressions.Clear();
            s_saved = true;
            s_pendingNode = null;
            s_pendingRules = null;
            if (AllPartsSlots.Instance != null)
                AllPartsSlots.Clear();
            lowapi.m_doUnbinding = true;
            lowapi.m_recordDependencies = true;
            DesignChanged = DesignRulesChanged;
            foreach (EnginePart part in new EnginePart[] { World, Project, Root })
                if (part != null)
                    s_nodes[RefChainOf(part)] = part.DynamicRules;
        }

        /// <summary>The part of a CiPart record.</summary>
        internal static EnginePart PartOf(void* part)
        {
            Session();
            return Handles.Get<EnginePart>(part);
        }

        #endregion

        #region Rules of parts

        /// <summary>The dynamic rules set on a ref chain.</summary>
        private static List<EngineRule> NodeRules(TokenIDList chain, bool create)
        {
            Session();
            List<EngineRule> rules;
            if (!s_nodes.TryGetValue(chain, out rules) && create)
            {
                rules = new List<EngineRule>();
                s_nodes[new TokenIDList(chain)] = rules;
            }
            return rules;
        }

        /// <summary>Whether the model's dynamic rules are saved.</summary>
        internal static bool ModelSaved
        {
            get { Session(); return s_saved; }
            set
            {
                Session();
                if (s_saved == value)
                    return;
                s_saved = value;
                DFKWrapper.Host.SetModelModified(!value);
            }
        }

        private static EngineDesign BasePart
        {
            get { return LoadDesign(Token(BasePartName)); }
        }

        /// <summary>The rule of the name in force for a part: its dynamic rule, else its design's, else BasePart's.</summary>
        internal static EngineRule FindPartRule(EnginePart part, uint name)
        {
            foreach (EngineRule rule in part.DynamicRules)
                if (!rule.Deleted && Token(rule.Name) == name)
                    return rule;
            EngineRule found = part.Design != null ? FindRule(part.Design, name) : null;
            EngineDesign basePart = found == null ? BasePart : null;
            return basePart != null ? FindRule(basePart, name) : found;
        }

        /// <summary>The rules in force for a part, design rules in their order and dynamic ones over them.</summary>
        internal static List<EngineRule> RulesOf(EnginePart part)
        {
            List<EngineRule> rules = part.Design != null ? AllRules(part.Design) : new List<EngineRule>();
            EngineDesign basePart = BasePart;
            if (basePart != null)
                foreach (EngineRule rule in AllRules(basePart))
                    if (!rules.Exists(r => SameName(r, rule.Name)))
                        rules.Add(rule);
            foreach (EngineRule rule in part.DynamicRules)
            {
                if (rule.Deleted)
                    continue;
                int index = rules.FindIndex(r => SameName(r, rule.Name));
                if (index >= 0)
                    rules[index] = rule;
                else
                    rules.Add(rule);
            }
            return rules;
        }

        private static bool SameName(EngineRule rule, string name)
        {
            return string.Equals(rule.Name, name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Is the name a rule's of a compiled design or of a part, or a part's on a ref chain that has dynamic rules?</summary>
        internal static bool NameInUse(string name)
        {
            Session();
            foreach (KeyValuePair<TokenIDList, List<EngineRule>> node in s_nodes)
                if (node.Key.Exists(t => string.Equals(t.AsString, name, StringComparison.OrdinalIgnoreCase))
                    || node.Value.Exists(r => !r.Deleted && SameName(r, name)))
                    return true;
            return DesignOrder.Exists(d => d.Rules.Exists(r => SameName(r, name)));
        }

        /// <summary>The design of the part a dynamic rule is set on, or null.</summary>
        internal static EngineDesign DesignOfDynamicRule(EngineRule rule)
        {
            Session();
            foreach (KeyValuePair<TokenIDList, List<EngineRule>> node in s_nodes)
                if (node.Value.Contains(rule))
                {
                    EnginePart part = FindPart(node.Key, false);
                    return part != null ? part.Design : null;
                }
            return null;
        }

        #endregion

        #region Finding parts

        /// <summary>
        /// The child of the name: that of a child rule (evaluated, or as made so far), of a child
        /// list (name_index), or one made at start; null if there is none.
        /// </summary>
        internal static EnginePart Child(EnginePart part, string name, bool evaluate)
        {
            EngineRule rule = FindPartRule(part, Token(name));
            if (rule != null)
            {
                if (rule.Kind != EngineRuleKind.Child)
                    return null;
                return evaluate ? SlotValue(part, Token(name)) as EnginePart
                    : part.Children.Find(c => c.ChildRule != null && string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
            }
            int bar = name.LastIndexOf('_'), index;
            if (bar > 0 && int.TryParse(name.Substring(bar + 1), out index))
            {
                EngineRule list = FindPartRule(part, Token(name.Substring(0, bar)));
                if (list != null && list.Kind == EngineRuleKind.Child && list.Element["Quantity"] != null)
                {
                    if (!evaluate)
                        return part.Children.Find(c => c.ChildRule != null && string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
                    List<object> parts = SlotValue(part, Token(list.Name)) as List<object>;
                    return parts != null && index >= 1 && index <= parts.Count ? parts[index - 1] as EnginePart : null;
                }
            }
            EnginePart made = part.Children.Find(c => c.ChildRule == null && string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
            if (made != null && evaluate)
                Depend(Slot(part, Token(name)));
            return made;
        }

        /// <summary>The part of a ref chain from the top (%%project.Root...); with evaluate, child rules make the parts on the way.</summary>
        internal static EnginePart FindPart(TokenIDList chain, bool evaluate)
        {
            Session();
            EnginePart part = World;
            foreach (TokenID token in chain)
            {
                if (part == null)
                    return null;
                string name = token.AsString;
                part = string.Equals(name, "nha", StringComparison.OrdinalIgnoreCase) || string.Equals(name, "Parent", StringComparison.OrdinalIgnoreCase)
                    ? part.Parent : Child(part, name, evaluate);
            }
            return part;
        }

        /// <summary>The Root of a part: the part below the nearest project part above it.</summary>
        internal static EnginePart RootOf(EnginePart part)
        {
            for (EnginePart p = part; p != null && p.Parent != null; p = p.Parent)
                if (p.Parent.Design != null && string.Equals(p.Parent.Design.Name, "%%Project", StringComparison.OrdinalIgnoreCase))
                    return p;
            return FindPart(TokenIDList.ProjectRootRef, true);
        }

        /// <summary>Deletes a part and its children; what depended on their slots is unbound.</summary>
        internal static void DeletePart(EnginePart part)
        {
            foreach (EnginePart child in part.Children.ToArray())
                DeletePart(child);
            CiPart* record = (CiPart*)part.Handle;
            bool deleting = lowapi.m_deleteInProgress;
            lowapi.m_deleteInProgress = true;
            try
            {
                if (s_registered.Remove(part.Handle))
                {
                    foreach (CSlot slot in AllPartsSlots.Instance[record])
                    {
                        slot.unbind(true);
                        IntPtr value;
                        if (s_values.TryGetValue(slot, out value))
                        {
                            Handles.Release(value);
                            s_values.Remove(slot);
                        }
                    }
                    AllPartsSlots.Instance.RemovePart(record);
                }
            }
            finally
            {
                lowapi.m_deleteInProgress = deleting;
            }
            record->deleted = 1;
            if (part.Parent != null)
                part.Parent.Children.Remove(part);
        }

        /// <summary>Unbinds every slot of a part.</summary>
        private static void UnbindAll(EnginePart part)
        {
            if (s_registered.Contains(part.Handle))
                foreach (CSlot slot in AllPartsSlots.Instance[(CiPart*)part.Handle])
                    slot.unbind(true);
        }

        /// <summary>A design's rules changed: the parts that use it compute again.</summary>
        private static void DesignRulesChanged(EngineDesign design)
        {
            if (World != null)
                DesignRulesChanged(design, World);
        }

        private static void DesignRulesChanged(EngineDesign design, EnginePart part)
        {
            if (part.Design == design || SameName(design.Name, BasePartName) || part.Design != null && Linearize(part.Design).Contains(design))
                UnbindAll(part);
            foreach (EnginePart child in part.Children.ToArray())
                DesignRulesChanged(design, child);
        }

        private static bool SameName(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Dynamic rules

        /// <summary>Sets a dynamic rule on a ref chain, in place of the one of its name; an unchanged one keeps what it computed.</summary>
        private static void SetRule(TokenIDList chain, EngineRule rule)
        {
            List<EngineRule> rules = NodeRules(chain, true);
            int index = rules.FindIndex(r => SameName(r, rule.Name));
            EngineRule old = index >= 0 ? rules[index] : null;
            if (old == null && s_pendingRules != null && TokenIDListComparer.Instance.Equals(chain, s_pendingNode))
            {
                old = s_pendingRules.Find(r => SameName(r, rule.Name));
                s_pendingRules.Remove(old);
            }
            bool same = old != null && old.Kind == rule.Kind && old.Source == rule.Source && !old.Deleted;
            EngineRule kept = same ? old : rule;
            if (index >= 0)
                rules[index] = kept;
            else
                rules.Add(kept);
            if (!same)
                RuleChanged(chain, old, rule.Name);
        }

        /// <summary>A dynamic rule of a part changed: its slot, the part's children and the parts the old rule made go.</summary>
        private static void RuleChanged(TokenIDList chain, EngineRule old, string name)
        {
            RecordRuleChange(chain, old, name);
            ModelSaved = false;
            EnginePart part = FindPart(chain, false);
            if (part == null)
                return;
            if (old != null)
                foreach (EnginePart child in part.Children.FindAll(c => c.ChildRule == old))
                    DeletePart(child);
            Unbind(part, Token(name));
            Unbind(part, Token(ChildrenRuleName));
        }

        /// <summary>Removes the dynamic rules of a ref chain: all, or the one of the name.</summary>
        internal static bool RemoveDynamicRule(TokenIDList chain, string name)
        {
            List<EngineRule> rules = NodeRules(chain, false);
            if (rules == null)
                return false;
            List<EngineRule> removed = rules.FindAll(r => name == null || SameName(r, name));
            foreach (EngineRule rule in removed)
            {
                rules.Remove(rule);
                RuleChanged(chain, rule, rule.Name);
            }
            return removed.Count != 0;
        }

        /// <summary>Removes the dynamic rules of a ref chain and of the chains below it.</summary>
        internal static void ClearSubtree(TokenIDList chain)
        {
            List<TokenIDList> below = new List<TokenIDList>();
            foreach (TokenIDList node in s_nodes.Keys)
                if (node.Count >= chain.Count && TokenIDListComparer.Instance.Equals(new TokenIDList(node.GetRange(0, chain.Count)), chain))
                    below.Add(node);
            below.Sort((a, b) => b.Count - a.Count);
            foreach (TokenIDList node in below)
                RemoveDynamicRule(node, null);
        }

        /// <summary>Takes a node's dynamic rules away to be set again; those not set again go in FinishRules.</summary>
        internal static void TakeRules(TokenIDList chain)
        {
            FinishRules();
            List<EngineRule> rules = NodeRules(chain, true);
            s_pendingNode = new TokenIDList(chain);
            s_pendingRules = new List<EngineRule>(rules);
            rules.Clear();
        }

        /// <summary>The rules taken from a node and not set again are gone; if the new source didn't compile, they are put back.</summary>
        internal static void FinishRules(bool restore = false)
        {
            if (s_pendingRules == null)
                return;
            List<EngineRule> taken = s_pendingRules;
            s_pendingRules = null;
            if (restore)
                NodeRules(s_pendingNode, true).AddRange(taken);
            else
                foreach (EngineRule rule in taken)
                    RuleChanged(s_pendingNode, rule, rule.Name);
        }

        /// <summary>The source of a part's dynamic rules.</summary>
        internal static string DynamicSource(EnginePart part)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            foreach (EngineRule rule in part.DynamicRules)
                if (!rule.Deleted)
                    text.Append(Normalize(rule.Source));
            return text.ToString();
        }

        #endregion

        #region Model files

        /// <summary>
        /// Attaches the rules of a model source's Node blocks as dynamic rules to the parts their
        /// ref chains name: below the base chain, or from the top when a chain starts with %%project.
        /// </summary>
        internal static void ImportNodes(string source, TokenIDList baseChain)
        {
            XmlElement root = Parse(source);
            if (root == null)
                throw LastError as IntentException ?? new KernelException(EngineError.CompileError, EngineError.Text(EngineError.CompileError));
            foreach (XmlElement node in Elements(root))
            {
                if (node.Name != "Node")
                    continue;
                TokenIDList chain = new TokenIDList();
                foreach (XmlElement id in Elements(node["ID_List"]))
                    chain.Add(new TokenID(id.GetAttribute("name")));
                if (chain.Count == 0 || !SameName(chain[0].AsString, "%%project"))
                    chain.InsertRange(0, baseChain ?? TokenIDList.ProjectRef);
                foreach (XmlElement element in Elements(node["Rules"]))
                {
                    EngineRule rule = NewRule(element, null);
                    rule.Dynamic = true;
                    SetRule(chain, rule);
                }
            }
        }

        /// <summary>The chain model rules are loaded below: the parent's child of the name, or %%project.</summary>
        internal static TokenIDList ImportChainOf(TokenIDList parent, uint childName)
        {
            if (parent == null)
                return TokenIDList.ProjectRef;
            return childName != 0 ? parent + new TokenID((int)childName) : new TokenIDList(parent);
        }

        #endregion
    }
}

/// <summary>The part and model natives of the kernel library `dfk`.</summary>
internal static unsafe partial class Module1
{
    #region Parts

    /// <summary>The part of a ref chain; with evaluate false only a part made already, else null.</summary>
    public static int dfk_getPart(uint* refChain, bool evaluate, void** part_out)
    {
        EnginePart part;
        try
        {
            part = Engine.FindPart(new TokenIDList(refChain), evaluate);
        }
        catch (EvaluationError e)
        {
            throw e.ToIntent();
        }
        *part_out = part != null ? (void*)part.Handle : null;
        return part != null || !evaluate ? 0 : EngineError.NoSuchRule;
    }

    public static void* dfk_worldPart()
    {
        return Engine.World != null ? (void*)Engine.World.Handle : null;
    }

    public static iDesign* dfk_partDesign(void* p)
    {
        EnginePart part = Engine.PartOf(p);
        return part != null ? Handle(part.Design) : null;
    }

    /// <summary>Whether the design or one it inherits from has a child rule.</summary>
    public static bool dfk_desHasChildRule(iDesign* d)
    {
        EngineDesign design = Handles.Get<EngineDesign>(d);
        return design != null && Engine.AllRules(design).Exists(r => r.Kind == EngineRuleKind.Child);
    }

    public static uint dfk_partDesignToken(void* p)
    {
        EnginePart part = Engine.PartOf(p);
        return part != null && part.Design != null ? Engine.Token(part.Design.Name) : 0u;
    }

    /// <summary>The nearest part that has both parts below it or is one of them.</summary>
    public static void* dfk_partCommonParent(void* p1, void* p2)
    {
        EnginePart a = Engine.PartOf(p1), b = Engine.PartOf(p2);
        List<EnginePart> above = new List<EnginePart>();
        for (EnginePart p = a; p != null; p = p.Parent)
            above.Add(p);
        for (EnginePart p = b; p != null; p = p.Parent)
            if (above.Contains(p))
                return (void*)p.Handle;
        return null;
    }

    /// <summary>The rule in force for a slot of a part: for a parameter that its parent gives, the parent's child rule.</summary>
    public static int dfk_partGetRule(void* p, uint label, iRule_s** result)
    {
        EnginePart part = Engine.PartOf(p);
        EngineRule own = part != null ? Engine.FindPartRule(part, label) : null;
        EngineRule rule = part != null ? Engine.GivenRule(part, label, own) ?? own : null;
        *result = Handle(rule);
        return rule != null ? 0 : EngineError.NoSuchRule;
    }

    /// <summary>The rule in force for a slot of a part, or its design's rule when dynamic rules are ignored.</summary>
    public static int dfk_partGetActualRule(void* partHandle, uint ruleNo, iRule_s** pRule, void** ppBaseRule, bool defaulted)
    {
        EnginePart part = Engine.PartOf(partHandle);
        if (part == null)
            return EngineError.InvalidArgument;
        EngineRule rule = Engine.FindPartRule(part, ruleNo);
        EngineRule designRule = rule != null && rule.Dynamic ? (part.Design != null ? Engine.FindRule(part.Design, ruleNo) : null) : rule;
        *pRule = Handle(defaulted ? designRule : rule);
        if (ppBaseRule != null)
            *ppBaseRule = Handle(designRule);
        return 0;
    }

    /// <summary>Is the part deleted?</summary>
    public static bool IsPartDeleted(CiPart* part)
    {
        return part == null || part->deleted != 0;
    }

    /// <summary>Deletes the part.</summary>
    public static void DeletePart(CiPart* part)
    {
        EnginePart p = Engine.PartOf(part);
        if (p != null && part->deleted == 0)
            Engine.DeletePart(p);
    }

    #endregion

    #region Dynamic rules and model files

    /// <summary>Sets a rule of a part to a formula as a dynamic rule, with the type (and Parameter flag) of the rule it replaces.</summary>
    public static int dfk_modifyRule2(void* p, uint label, char* newFormula, bool keepParameterFlag, bool addParentFlag)
    {
        EnginePart part = Engine.PartOf(p);
        if (part == null)
            return EngineError.InvalidArgument;
        EngineRule current = Engine.FindPartRule(part, label);
        bool basic = current != null && current.Kind == EngineRuleKind.Basic;
        string text = (keepParameterFlag && basic && current.Has("Parameter") ? "Parameter " : string.Empty)
            + "Rule " + Engine.Name(label) + " As " + (basic ? current.TypeName : "Any") + " = " + new string(newFormula);
        try
        {
            Engine.ImportNodes(Engine.FileHeader + "\r\nNode\r\n" + text + "\r\nEnd Node\r\n", Engine.RefChainOf(part));
            return 0;
        }
        catch (IntentException e)
        {
            Engine.LastError = e;
            return EngineError.CompileError;
        }
    }

    public static int dfk_writeDynamicRules(void* part, iSTRING* source)
    {
        EnginePart p = Engine.PartOf(part);
        if (p == null)
            return EngineError.InvalidArgument;
        SetIString(source, Engine.DynamicSource(p));
        return 0;
    }

    public static int dfk_getShadowSaved(bool* flag_out)
    {
        *flag_out = Engine.ModelSaved;
        return 0;
    }

    public static int dfk_setShadowSaved(bool flag)
    {
        Engine.ModelSaved = flag;
        return 0;
    }

    public static bool dfk_modelerUnbindingMode()
    {
        return lowapi.m_doUnbinding;
    }

    public static int dfk_setModelerUnbindingMode(bool isSuspended)
    {
        lowapi.m_doUnbinding = !isSuspended;
        return 0;
    }

    /// <summary>Loads a model file into the model: below the parent's child of the name, or below %%project.</summary>
    public static void ImportModelFile(TokenIDList refChain, string fileName, uint childName)
    {
        string source;
        try
        {
            source = File.ReadAllText(fileName);
        }
        catch (Exception e)
        {
            throw new KernelException(EngineError.FileError, EngineError.Text(EngineError.FileError) + " " + e.Message);
        }
        using (Engine.NoUndo())
            Engine.ImportNodes(source, Engine.ImportChainOf(refChain, childName));
        Engine.ModelSaved = true;
    }

    /// <summary>A stream over a source text, for compileModelFileFromStream.</summary>
    public static _iobuf* iOpenStringFile2(char* source)
    {
        string text = new string(source);
        Marshal.FreeHGlobal((IntPtr)source);
        return (_iobuf*)Handles.New(text, sizeof(IntPtr));
    }

    /// <summary>Compiles a model source into the model, below lowapi.g_importParentRef and g_importChildName.</summary>
    public static int compileModelFileFromStream(_iobuf* e)
    {
        string source = Handles.Get<string>(e);
        Handles.Release((IntPtr)e);
        using (Engine.Edit())
        try
        {
            Engine.ImportNodes(source, Engine.ImportChainOf(lowapi.g_importParentRef, lowapi.g_importChildName));
            return 0;
        }
        catch (IntentException error)
        {
            Engine.LastError = error;
            Engine.FinishRules(true);
            return EngineError.CompileError;
        }
        finally
        {
            Engine.FinishRules();
        }
    }

    #endregion

    #region Ref chains

    /// <summary>A chain from its text, the names joined by the separator.</summary>
    public static uint* dfk_makeRefChain(char* @string)
    {
        List<TokenID> chain = new List<TokenID>();
        foreach (string name in new string(@string).Split(Language.RefChainSeparatorChar))
            if (name.Trim().Length != 0)
                chain.Add(new TokenID(name.Trim()));
        return Handles.Tokens(chain);
    }

    /// <summary>Chains run from the top already, so the chain from the root is a copy.</summary>
    public static uint* dfk_refChainFromRoot(uint* fullRef)
    {
        return Handles.Tokens(new TokenIDList(fullRef));
    }

    #endregion
}
