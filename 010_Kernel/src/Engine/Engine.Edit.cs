// Editing the model: each change of a dynamic rule or a design records its inverse (a CRuleOp) in
// the open undo group, and the model writer that ExportModel uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Intent;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent.Kernel
{
    /// <summary>
    /// Undo recording and model export. A change made while no undo group is open gets a group
    /// of its own (one per native call that is an edit scope), closed when the call ends.
    /// </summary>
    internal static unsafe partial class Engine
    {
        /// <summary>The name of the groups the engine opens itself.</summary>
        private const string SystemGroupName = "%%Transactions";

        private static int s_editDepth;
        private static bool s_editOpened;
        private static int s_noUndo;

        /// <summary>Ends a scope when disposed.</summary>
        private sealed class Scope : IDisposable
        {
            private Action m_end;

            public Scope(Action end)
            {
                m_end = end;
            }

            public void Dispose()
            {
                Action end = m_end;
                m_end = null;
                if (end != null)
                    end();
            }
        }

        /// <summary>A native call that makes several changes: what it records goes in one undo group.</summary>
        internal static IDisposable Edit()
        {
            s_editDepth++;
            return new Scope(() =>
            {
                if (--s_editDepth == 0 && s_editOpened)
                {
                    s_editOpened = false;
                    UndoActions.undoEndGroup(true);
                }
            });
        }

        /// <summary>Changes that are not undone one by one (loading or resetting the model, aborting a group) record nothing.</summary>
        internal static IDisposable NoUndo()
        {
            s_noUndo++;
            return new Scope(() => s_noUndo--);
        }

        /// <summary>Adds the inverse of a change to the open undo group; a new change ends what could be redone.</summary>
        private static void Record(CRuleOp op)
        {
            if (s_noUndo > 0 || !UndoActions.IsUndoEnabled || CUndoStack.g_undoStack == null)
                return;
            bool created = false;
            if (UndoActions.undoEnsureOpenUndoGroup(&created, SystemGroupName, null) != 0)
                return;
            CUndoStack.g_undoStack.topGroup().addItem(op);
            // The redo stack is locked while undo and redo run, so their own changes keep it.
            CUndoStack.g_redoStack.flush();
            if (created && s_editDepth > 0)
                s_editOpened = true;
            else if (created)
                UndoActions.undoEndGroup(true);
        }

        /// <summary>
        /// Records the inverse of a change of a dynamic rule of a ref chain: the rule before the
        /// change is given, the rule after it is the one the chain has now.
        /// </summary>
        internal static void RecordRuleChange(TokenIDList chain, EngineRule old, string name)
        {
            List<EngineRule> rules = NodeRules(chain, false);
            EngineRule now = rules != null ? rules.Find(r => SameName(r, name)) : null;
            CRuleOp op = new CRuleOp();
            uint token = Token(name);
            if (now == null && old == null)
                return;
            if (now == null)
                fixed (char* source = old.Source)
                    op.addShadowRule(chain, token, source);
            else if (old == null)
                op.deleteShadowRule(chain, token);
            else
                fixed (char* was = now.Source, source = old.Source)
                    op.replaceShadowRule(chain, token, was, source);
            Record(op);
        }

        /// <summary>Records the inverse of compiling (source given) or deleting (null) a rule of a design that had the old source or none.</summary>
        internal static void RecordDesignRule(EngineDesign design, uint rule, string oldSource, string newSource)
        {
            CRuleOp op = new CRuleOp();
            uint name = Token(design.Name);
            if (oldSource == null)
                op.deleteRule(name, rule);
            else if (newSource == null)
                fixed (char* source = oldSource)
                    op.addRule(name, rule, source);
            else
                fixed (char* was = newSource, source = oldSource)
                    op.replaceRule(name, rule, was, source);
            Record(op);
        }

        /// <summary>The source of each compiled design, to see what a change of designs did.</summary>
        internal static Dictionary<EngineDesign, string> DesignSources()
        {
            return DesignOrder.ToDictionary(d => d, d => d.Source);
        }

        /// <summary>
        /// After a call that compiled or deleted designs: records a revert to the old source of
        /// each design changed or deleted, and a delete of each design new. Returns the call's result.
        /// </summary>
        internal static int RecordDesigns(Dictionary<EngineDesign, string> before, int result)
        {
            using (Edit())
            {
                RecordDesignChanges(before);
            }
            return result;
        }

        private static void RecordDesignChanges(Dictionary<EngineDesign, string> before)
        {
            foreach (EngineDesign design in DesignOrder)
            {
                string old;
                CRuleOp op = new CRuleOp();
                if (!before.TryGetValue(design, out old))
                    op.deleteDesign(Token(design.Name));
                else if (old != design.Source)
                    fixed (char* source = old)
                        op.revertDesign(Token(design.Name), source);
                else
                    continue;
                Record(op);
            }
            foreach (KeyValuePair<EngineDesign, string> gone in before)
            {
                if (DesignOrder.Contains(gone.Key))
                    continue;
                CRuleOp op = new CRuleOp();
                fixed (char* source = gone.Value)
                    op.revertDesign(Token(gone.Key.Name), source);
                Record(op);
            }
        }

        /// <summary>
        /// The model below a part as model file source: the header, then a Node block for the
        /// part and for each ref chain below it that has dynamic rules, named relative to the part.
        /// </summary>
        internal static string ExportModel(EnginePart part)
        {
            TokenIDList top = RefChainOf(part);
            StringBuilder text = new StringBuilder(FileHeader + "\r\n");
            IEnumerable<KeyValuePair<TokenIDList, List<EngineRule>>> nodes = s_nodes
                .Where(n => n.Key.Count >= top.Count && TokenIDListComparer.Instance.Equals(new TokenIDList(n.Key.GetRange(0, top.Count)), top)
                            && n.Value.Exists(r => !r.Deleted))
                .OrderBy(n => n.Key.Count);
            foreach (KeyValuePair<TokenIDList, List<EngineRule>> node in nodes)
            {
                text.Append("Node");
                if (node.Key.Count > top.Count)
                    text.Append(' ').Append(new TokenIDList(node.Key.GetRange(top.Count, node.Key.Count - top.Count)).AsString);
                text.Append("\r\n");
                foreach (EngineRule rule in node.Value)
                    if (!rule.Deleted)
                        text.Append(Normalize(rule.Source));
                text.Append("End Node\r\n");
            }
            return text.ToString();
        }
    }
}

/// <summary>The model export and undo natives of the kernel library `dfk`.</summary>
internal static unsafe partial class Module1
{
    public static int dfk_exportModelToString(void* rootPart, iSTRING* str)
    {
        EnginePart part = Engine.PartOf(rootPart);
        if (part == null)
            return EngineError.InvalidArgument;
        SetIString(str, Engine.ExportModel(part));
        return 0;
    }

    public static int dfk_exportModel(void* p, char* filename)
    {
        EnginePart part = Engine.PartOf(p);
        if (part == null)
            return EngineError.InvalidArgument;
        try
        {
            File.WriteAllText(new string(filename), Engine.ExportModel(part));
            return 0;
        }
        catch (Exception e)
        {
            Engine.LastError = new KernelException(EngineError.FileError, EngineError.Text(EngineError.FileError) + " " + e.Message);
            return EngineError.FileError;
        }
    }

    /// <summary>Compiles the source in place of the design (an undo of a design change); its inverse is recorded.</summary>
    public static int dfk_revert_design(uint designName, char* source)
    {
        return Engine.RecordDesigns(Engine.DesignSources(), Engine.CompileSource(new string(source), null, null));
    }

    public static CUndoStack dfk_GetRedoStack()
    {
        return CUndoStack.g_redoStack;
    }

    /// <summary>One line per group of the stack, oldest first: ID, name, open or closed, level and op count.</summary>
    public static string dfk_getStackDescription(CUndoStack stack)
    {
        StringBuilder text = new StringBuilder();
        for (int i = 0; stack != null && i < stack.size(); i++)
        {
            CUndoGroup group = stack.At(i);
            if (group != null)
                text.AppendFormat("  {0} {1} ({2}, level {3}, {4} ops)\n", group.ID, group.GroupName,
                                  group.IsOpen ? "open" : "closed", group.Level, group.OpCount);
        }
        return text.ToString();
    }
}
