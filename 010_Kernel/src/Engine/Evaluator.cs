// The rule evaluator of the managed engine: a rule's value is computed when first read, cached in
// its slot (CSlot) with the slots it read as dependencies, and unbound when one of those changes.
// Expressions and statements are IntentParser's XML elements.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using Autodesk.Intent;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent.Kernel
{
    /// <summary>An evaluation error, with the rules (part, rule) that were being evaluated, innermost first.</summary>
    internal sealed class EvaluationError : Exception
    {
        public readonly bool Circular;
        public readonly List<KeyValuePair<string, string>> Stack = new List<KeyValuePair<string, string>>();

        public EvaluationError(string message) : this(message, false)
        {
        }

        public EvaluationError(string message, bool circular) : base(message)
        {
            Circular = circular;
        }

        /// <summary>The kernel's exception for the API: the message names the innermost rule and its part.</summary>
        public IntentException ToIntent()
        {
            string message = Stack.Count == 0 ? Message
                : string.Format("Rule \"{0}\" of {1}: {2}", Stack[0].Value, Stack[0].Key, Message);
            IntentException error = Circular ? new CircularReferenceException(message) : new EvaluatorException(0, message);
            foreach (KeyValuePair<string, string> item in Stack)
            {
                EvaluationStackItem entry = new EvaluationStackItem();
                entry.PartRef = item.Key;
                entry.RuleName = item.Value;
                error.ErrorDetail.AddStackItem(entry);
            }
            return error;
        }
    }

    /// <summary>The value behind a kernel Value record.</summary>
    internal sealed class ValueBox
    {
        public readonly object Value;

        public ValueBox(object value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// Runs rule, method and function bodies and evaluates expressions in the context of a part
    /// (Me), with the child part whose parameters a child rule gives (Child), and local variables.
    /// </summary>
    internal sealed class Evaluator
    {
        private const int MaxDepth = 300;
        private static int s_depth;

        private enum Flow { Next, Return, Exit, Continue }

        private readonly EnginePart m_self;
        private readonly EnginePart m_child;
        private readonly string m_resultName;
        private readonly Dictionary<string, object> m_locals;
        private object m_result;
        private string m_clause;

        public Evaluator(EnginePart self, EnginePart child, string resultName)
            : this(self, child, resultName, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase))
        {
        }

        private Evaluator(EnginePart self, EnginePart child, string resultName, Dictionary<string, object> locals)
        {
            m_self = self;
            m_child = child;
            m_resultName = resultName;
            m_locals = locals;
        }

        public void SetLocal(string name, object value)
        {
            m_locals[name] = value;
        }

        /// <summary>Runs a body (its statements) and returns what it assigned to the result name or returned.</summary>
        public object Run(XmlElement body)
        {
            if (++s_depth > MaxDepth)
            {
                s_depth = 0;
                throw new EvaluationError("The evaluation nests too deep (a method or function that calls itself without end?)");
            }
            try
            {
                Block(body);
                return m_result;
            }
            finally
            {
                if (s_depth > 0)
                    s_depth--;
            }
        }

        #region Statements

        private Flow Block(XmlElement block)
        {
            foreach (XmlElement statement in Engine.Elements(block))
            {
                Flow flow = Statement(statement);
                if (flow != Flow.Next)
                    return flow;
            }
            return Flow.Next;
        }

        private Flow Statement(XmlElement s)
        {
            List<XmlElement> k = Engine.Elements(s);
            switch (s.Name)
            {
                case "statements":
                case "Statements":
                case "Body":
                case "BeginEnd":
                    return Block(s);
                case "Debug":
                    return Flow.Next;
                case "VarDec":
                {
                    XmlElement init = k.Find(e => e.Name != "Type");
                    XmlElement type = s["Type"];
                    m_locals[s.GetAttribute("name")] = Engine.Coerce(init != null ? Eval(init) : null, type != null ? type.GetAttribute("name") : null);
                    return Flow.Next;
                }
                case "Assignment":
                    Assign(s.GetAttribute("name"), Eval(k[0]));
                    return Flow.Next;
                case "ExitCont":
                    return Exit(s, k);
                case "ForNext":
                    return ForNext(s, k);
                case "ForEach":
                {
                    List<object> items = Eval(k[0]) as List<object>;
                    if (items == null)
                        throw new EvaluationError("For Each needs a list");
                    foreach (object item in items.ToArray())
                    {
                        m_locals[s.GetAttribute("name")] = item;
                        Flow flow;
                        if (k.Count > 1 && Ends(Statement(k[1]), "For", out flow))
                            return flow;
                    }
                    return Flow.Next;
                }
                case "DoWhile":
                {
                    bool top = s.GetAttribute("isTop") == "True", until = s.GetAttribute("testType") == "Until";
                    string block = s.GetAttribute("blockName");
                    while (true)
                    {
                        if (top && Truth(Eval(k[0])) == until)
                            return Flow.Next;
                        Flow flow;
                        if (k.Count > 1 && Ends(Statement(k[1]), block, out flow))
                            return flow;
                        if (!top && Truth(Eval(k[0])) == until)
                            return Flow.Next;
                    }
                }
                case "If_Statement":
                    if (Truth(Eval(k[0])))
                        return Statement(k[1]);
                    return k.Count > 2 ? Statement(k[2]) : Flow.Next;
                case "SelectStatement":
                    return Select(k);
                case "Try":
                    return Try(s);
                default:
                    Eval(s);
                    return Flow.Next;
            }
        }

        private void Assign(string name, object value)
        {
            if (!m_locals.ContainsKey(name) && string.Equals(name, m_resultName, StringComparison.OrdinalIgnoreCase))
                m_result = value;
            else
                m_locals[name] = value;
        }

        private Flow Exit(XmlElement s, List<XmlElement> k)
        {
            string clause = s.GetAttribute("clause");
            switch (s.GetAttribute("type"))
            {
                case "Return":
                    if (k.Count != 0)
                        m_result = Eval(k[0]);
                    return Flow.Return;
                case "Exit":
                    if (clause == "Method" || clause == "Function" || clause == "Rule")
                        return Flow.Return;
                    m_clause = clause;
                    return Flow.Exit;
                default:
                    m_clause = clause;
                    return Flow.Continue;
            }
        }

        /// <summary>Whether a loop ends after its body gave the flow, and what the loop passes on.</summary>
        private bool Ends(Flow body, string loop, out Flow flow)
        {
            flow = Flow.Next;
            if (body == Flow.Next)
                return false;
            if (body != Flow.Return && string.Equals(m_clause, loop, StringComparison.OrdinalIgnoreCase))
                return body == Flow.Exit;
            flow = body;
            return true;
        }

        private Flow ForNext(XmlElement s, List<XmlElement> k)
        {
            XmlElement body = string.Equals(k[k.Count - 1].Name, "statements", StringComparison.OrdinalIgnoreCase) ? k[k.Count - 1] : null;
            object from = Eval(k[0]), to = Eval(k[1]), step = k.Count > (body != null ? 3 : 2) ? Eval(k[2]) : 1;
            bool integers = from is int && to is int && step is int;
            double first = Num(from), last = Num(to), by = Num(step);
            if (by == 0)
                throw new EvaluationError("For ... Step 0 never ends");
            for (double i = first; by > 0 ? i <= last : i >= last; i += by)
            {
                m_locals[s.GetAttribute("name")] = integers ? (object)(int)i : i;
                Flow flow;
                if (body != null && Ends(Block(body), "For", out flow))
                    return flow;
            }
            return Flow.Next;
        }

        private Flow Select(List<XmlElement> k)
        {
            object value = Eval(k[0]);
            foreach (XmlElement option in Engine.Elements(k[1]))
            {
                XmlElement tests = option["CaseExprs"];
                if (option.HasAttribute("Else") || tests != null && Engine.Elements(tests).Exists(e => Engine.Equal(value, Eval(e))))
                {
                    XmlElement body = option["statements"];
                    Flow flow = body != null ? Block(body) : Flow.Next;
                    return flow == Flow.Exit && m_clause == "Select" ? Flow.Next : flow;
                }
            }
            return Flow.Next;
        }

        private Flow Try(XmlElement s)
        {
            XmlElement final = s["Finally"];
            try
            {
                Flow flow = Block(s["Body"]);
                return flow == Flow.Exit && m_clause == "Try" ? Flow.Next : flow;
            }
            catch (EvaluationError e)
            {
                XmlElement handler = s["Catches"] != null ? s["Catches"]["Catch"] : null;
                if (handler == null || e.Circular)
                    throw;
                m_locals[handler.GetAttribute("name")] = e.Message;
                Flow flow = handler["statements"] != null ? Block(handler["statements"]) : Flow.Next;
                return flow == Flow.Exit && m_clause == "Try" ? Flow.Next : flow;
            }
            finally
            {
                if (final != null)
                    Block(final);
            }
        }

        #endregion

        #region Expressions

        public object Eval(XmlElement e)
        {
            List<XmlElement> k = Engine.Elements(e);
            switch (e.Name)
            {
                case "LiteralExpr":
                    return Literal(e);
                case "ID":
                    return Name(e.GetAttribute("name"));
                case "RefChain":
                {
                    object value = k[0].Name == "FunCall" ? Call(k[0], null) : Eval(k[0]);
                    for (int i = 1; i < k.Count; i++)
                    {
                        EnginePart part = value as EnginePart;
                        string name = k[i].GetAttribute("name");
                        if (part == null)
                            throw new EvaluationError(string.Format("{0} is {1}, not a part, so it has no \"{2}\"", Engine.Show(value), Engine.TypeName(value), name));
                        value = k[i].Name == "FunCall" ? Call(k[i], part) : Member(part, name);
                    }
                    return value;
                }
                case "FunCall":
                    return Call(e, null);
                case "BinaryExpr":
                    return Binary(e.GetAttribute("op"), k);
                case "UnaryExpr":
                {
                    object value = Eval(k[0]);
                    if (e.GetAttribute("op") != "-")
                        return !Truth(value);
                    if (value is int)
                        return -(int)value;
                    return -Num(value);
                }
                case "If_Expr":
                    return Truth(Eval(k[0])) ? Eval(k[1]) : Eval(k[2]);
                case "ListLiteral":
                    return k.ConvertAll<object>(Eval);
                case "BeginEnd":
                    return new Evaluator(m_self, m_child, null, m_locals).Run(e);
                case "CLoop":
                    return Loop(k);
                default:
                    throw new EvaluationError("An expression of the kind " + e.Name + " can't be evaluated");
            }
        }

        /// <summary>
        /// A %%loop { ... } expression, run like a Lisp loop: each pass runs its LoopClauses in order. %%with binds
        /// once; a %%for binds its variable on the first pass and steps it on the next, and the loop ends when a
        /// %%for runs out (past %%to, at the end of its %%in list). %%for ... %%from without %%to and %%is ... %%then
        /// never run out: an %%if ... %%return ends them (%%is alone takes its expression anew each pass).
        /// %%collect, %%append, %%sum, %%max_of and %%min_of gather into the loop's value, or with %%into into
        /// that variable. %%if c %%return e ends the loop with e at once; %%return %%is e is the loop's value when
        /// it ends (Lisp's "finally return"). The loop's variables are its own.
        /// </summary>
        private object Loop(List<XmlElement> clauses)
        {
            Dictionary<string, object> outer = new Dictionary<string, object>(m_locals, StringComparer.OrdinalIgnoreCase);
            object total = null;
            string totalKind = null;
            XmlElement final = null;
            foreach (XmlElement c in clauses)
            {
                string kind = c.GetAttribute("type").Replace("Into", string.Empty).Replace("If", string.Empty);
                if (c.GetAttribute("type") == "Return")
                    final = Engine.Elements(c)[0];
                else if (c.GetAttribute("type").EndsWith("Into"))
                    m_locals[c.GetAttribute("var")] = StartOf(kind);
                else if (totalKind == null && kind != "Return" && kind != "Do" && kind != "With" && !kind.StartsWith("For"))
                    total = StartOf(totalKind = kind);
            }
            object[] to = new object[clauses.Count], by = new object[clauses.Count];
            try
            {
                for (int pass = 0; ; pass++)
                {
                    for (int i = 0; i < clauses.Count; i++)
                    {
                        List<XmlElement> k = Engine.Elements(clauses[i]);
                        string type = clauses[i].GetAttribute("type"), name = clauses[i].GetAttribute("var");
                        switch (type)
                        {
                            case "With":
                                if (pass == 0)
                                    m_locals[name] = Eval(k[0]);
                                break;
                            case "ForFrom":
                            case "ForFromTo":
                            case "ForFromToBy":
                                if (pass == 0)
                                {
                                    m_locals[name] = Eval(k[0]);
                                    to[i] = k.Count > 1 ? Eval(k[1]) : null;
                                    by[i] = k.Count > 2 ? Eval(k[2]) : 1;
                                    if (Num(by[i]) == 0)
                                        throw new EvaluationError("%%for ... %%by 0 never ends");
                                }
                                else
                                    m_locals[name] = Add(m_locals[name], by[i]);
                                if (to[i] != null && (Num(by[i]) > 0 ? Num(m_locals[name]) > Num(to[i]) : Num(m_locals[name]) < Num(to[i])))
                                    return final != null ? Eval(final) : total;
                                break;
                            case "ForIn":
                                if (pass == 0 && (to[i] = Eval(k[0]) as List<object>) == null)
                                    throw new EvaluationError("%%for ... %%in needs a list");
                                if (pass >= ((List<object>)to[i]).Count)
                                    return final != null ? Eval(final) : total;
                                m_locals[name] = ((List<object>)to[i])[pass];
                                break;
                            case "ForIs":
                            case "ForIsThen":
                                m_locals[name] = Eval(k[pass == 0 || k.Count == 1 ? 0 : 1]);
                                break;
                            case "Do":
                                Eval(k[0]);
                                break;
                            case "Return":
                                break;
                            case "IfReturn":
                                if (Truth(Eval(k[0])))
                                    return Eval(k[1]);
                                break;
                            default:
                                if (type.StartsWith("If") && !Truth(Eval(k[0])))
                                    break;
                                string kind = type.Replace("Into", string.Empty).Replace("If", string.Empty);
                                object item = Eval(k[k.Count - 1]);
                                if (type.EndsWith("Into"))
                                    m_locals[name] = Gather(kind, m_locals[name], item);
                                else
                                    total = Gather(kind, total, item);
                                break;
                        }
                    }
                }
            }
            finally
            {
                foreach (XmlElement c in clauses)
                {
                    object old;
                    if (outer.TryGetValue(c.GetAttribute("var"), out old))
                        m_locals[c.GetAttribute("var")] = old;
                    else
                        m_locals.Remove(c.GetAttribute("var"));
                }
            }
        }

        /// <summary>What a loop gathers into before its first value: a list for %%collect and %%append, 0 for %%sum, else NoValue.</summary>
        private static object StartOf(string kind)
        {
            if (kind == "Collect" || kind == "Append")
                return new List<object>();
            return kind == "Sum" ? (object)0 : null;
        }

        /// <summary>Gathers a loop value: collects it, appends a list's elements, adds it, or keeps the larger or smaller.</summary>
        private static object Gather(string kind, object total, object item)
        {
            List<object> list = total as List<object>;
            switch (kind)
            {
                case "Collect":
                case "Append":
                    if (list == null)
                        throw new EvaluationError("%%" + kind.ToLowerInvariant() + " can't gather into " + Engine.Show(total) + ", which %%sum, %%max_of or %%min_of gave");
                    if (kind == "Collect")
                        list.Add(item);
                    else if (item is List<object>)
                        list.AddRange((List<object>)item);
                    else
                        throw new EvaluationError("Type mismatch: %%append needs a list, not " + Engine.Show(item));
                    return list;
                case "Sum":
                    return Add(total, item);
                default:
                    return total == null || (Compare(kind, item, total) > 0) == (kind == "Max") ? item : total;
            }
        }

        /// <summary>The sum of two numbers: an Integer while it fits.</summary>
        private static object Add(object a, object b)
        {
            if (a is int && b is int && (long)(int)a + (int)b == (int)a + (int)b)
                return (int)a + (int)b;
            return Num(a) + Num(b);
        }

        private static object Literal(XmlElement e)
        {
            string value = e.GetAttribute("value");
            switch (e.GetAttribute("type"))
            {
                case "Integer":
                    int i;
                    if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                        return i;
                    return double.Parse(value, CultureInfo.InvariantCulture);
                case "Hexidecimal":
                    return int.Parse(value.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
                case "Number":
                    return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
                case "String":
                    return e.InnerText;
                case "Name":
                    return new DataTypeNameHelper(value);
                case "Boolean":
                    return string.Equals(value, "True", StringComparison.OrdinalIgnoreCase);
                case "NoValue":
                    return null;
                default:
                    throw new EvaluationError("A literal of the kind " + e.GetAttribute("type") + " can't be evaluated");
            }
        }

        private EnginePart Self(string name)
        {
            if (m_self == null)
                throw new EvaluationError("\"" + name + "\" is no argument or variable here, and a function has no part to find it in");
            return m_self;
        }

        private object Name(string name)
        {
            object value;
            if (m_locals.TryGetValue(name, out value))
                return value;
            if (string.Equals(name, "Child", StringComparison.OrdinalIgnoreCase) && m_child != null)
                return m_child;
            return Member(Self(name), name);
        }

        /// <summary>A name in a part: Me, Parent (nha), Root, or a rule or child of the part.</summary>
        private static object Member(EnginePart part, string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "me":
                    return part;
                case "parent":
                case "nha":
                    return part.Parent;
                case "root":
                    return Engine.RootOf(part);
                default:
                    return Engine.ReadRule(part, name);
            }
        }

        /// <summary>A method of the part, a user function, a rule function of the host library, a built-in, or an element of a child list.</summary>
        private object Call(XmlElement e, EnginePart target)
        {
            string name = e.GetAttribute("name");
            List<KeyValuePair<string, object>> args = new List<KeyValuePair<string, object>>();
            XmlElement actuals = e["ActualArgs"];
            foreach (XmlElement arg in Engine.Elements(actuals))
                args.Add(new KeyValuePair<string, object>(arg.HasAttribute("name") ? arg.GetAttribute("name") : null, Eval(Engine.Elements(arg)[0])));

            EnginePart part = target ?? m_self;
            EngineRule rule = part != null ? Engine.FindPartRule(part, Engine.Token(name)) : null;
            if (rule != null && rule.Kind == EngineRuleKind.Method)
                return Engine.CallMethod(part, rule, args);
            if (rule != null && args.Count == 1 && args[0].Key == null)
            {
                List<object> list = Engine.ReadRule(part, name) as List<object>;
                object index = Engine.Coerce(args[0].Value, "Integer");
                if (list != null && index is int && (int)index >= 1 && (int)index <= list.Count)
                    return list[(int)index - 1];
            }
            if (target != null)
                throw new EvaluationError("No method \"" + name + "\" in " + Engine.Show(target));
            EngineFunction function = Engine.LoadFunction(Engine.Token(name));
            if (function != null)
                return Engine.Call(function.Element, null, name, args);
            Engine.HostEntryPoint host = Engine.HostFunction(name);
            if (host != null)
                return Engine.CallHost(host, m_self, args);
            return Builtin(name, args);
        }

        /// <summary>The built-in functions: those the system designs and the values' formulas name.</summary>
        private object Builtin(string name, List<KeyValuePair<string, object>> args)
        {
            switch (name.ToLowerInvariant())
            {
                case "%%partchildren":
                    return Engine.PartChildren(Self(name));
                case "point_":
                    return new Point(Num(Arg(args, 0, name)), Num(Arg(args, 1, name)), Num(Arg(args, 2, name)));
                case "vector_":
                    return new Vector(Num(Arg(args, 0, name)), Num(Arg(args, 1, name)), Num(Arg(args, 2, name)));
                case "worldframe":
                    return new Frame();
                default:
                    throw new EvaluationError("No function or method \"" + name + "\"");
            }
        }

        private static object Arg(List<KeyValuePair<string, object>> args, int index, string function)
        {
            if (index >= args.Count)
                throw new EvaluationError(string.Format("{0} needs argument {1}", function, index + 1));
            return args[index].Value;
        }

        private object Binary(string op, List<XmlElement> k)
        {
            if (string.Equals(op, "And", StringComparison.OrdinalIgnoreCase))
                return Truth(Eval(k[0])) && Truth(Eval(k[1]));
            if (string.Equals(op, "Or", StringComparison.OrdinalIgnoreCase))
                return Truth(Eval(k[0])) || Truth(Eval(k[1]));
            object a = Eval(k[0]), b = Eval(k[1]);
            switch (op)
            {
                case "&":
                    return Engine.Text(a) + Engine.Text(b);
                case "=":
                    return Engine.Equal(a, b);
                case "<>":
                    return !Engine.Equal(a, b);
                case "<":
                    return Compare(op, a, b) < 0;
                case ">":
                    return Compare(op, a, b) > 0;
                case "<=":
                    return Compare(op, a, b) <= 0;
                case ">=":
                    return Compare(op, a, b) >= 0;
            }
            if (op == "+" && a is string && b is string)
                return (string)a + (string)b;
            if (!Engine.IsNumber(a) || !Engine.IsNumber(b))
                throw new EvaluationError(string.Format("Type mismatch: {0} {1} {2} needs two numbers", Engine.Show(a), op, Engine.Show(b)));
            if (a is int && b is int && op != "/" && op != "^")
            {
                long x = (int)a, y = (int)b, r = op == "+" ? x + y : op == "-" ? x - y : x * y;
                if (r >= int.MinValue && r <= int.MaxValue)
                    return (int)r;
            }
            double p = Num(a), q = Num(b);
            switch (op)
            {
                case "+":
                    return p + q;
                case "-":
                    return p - q;
                case "*":
                    return p * q;
                case "/":
                    if (q == 0)
                        throw new EvaluationError("Division by zero: " + Engine.Show(a) + " / " + Engine.Show(b));
                    return p / q;
                default:
                    return Math.Pow(p, q);
            }
        }

        private static int Compare(string op, object a, object b)
        {
            if (Engine.IsNumber(a) && Engine.IsNumber(b))
                return Num(a).CompareTo(Num(b));
            if (a is string && b is string)
                return string.CompareOrdinal((string)a, (string)b);
            throw new EvaluationError(string.Format("Type mismatch: {0} {1} {2} compares no numbers or strings", Engine.Show(a), op, Engine.Show(b)));
        }

        private static bool Truth(object value)
        {
            if (value is bool)
                return (bool)value;
            throw new EvaluationError("Type mismatch: " + Engine.Show(value) + " is " + Engine.TypeName(value) + ", not a Boolean");
        }

        private static double Num(object value)
        {
            if (value is int)
                return (int)value;
            if (value is double)
                return (double)value;
            throw new EvaluationError("Type mismatch: " + Engine.Show(value) + " is " + Engine.TypeName(value) + ", not a Number");
        }

        #endregion
    }

    /// <summary>Rule values through the slots, child parts, calls, and the kernel's Value records.</summary>
    internal static unsafe partial class Engine
    {
        /// <summary>The slots whose values are being computed, innermost last.</summary>
        private static readonly List<CSlot> s_computing = new List<CSlot>();
        /// <summary>The Value record each bound slot holds.</summary>
        private static readonly Dictionary<CSlot, IntPtr> s_values = new Dictionary<CSlot, IntPtr>();
        private static readonly HashSet<IntPtr> s_registered = new HashSet<IntPtr>();
        private static readonly Dictionary<string, XmlElement> s_expressions = new Dictionary<string, XmlElement>();

        #region Slots

        /// <summary>The slot of a part's rule, made when first asked for.</summary>
        internal static CSlot Slot(EnginePart part, uint rule)
        {
            Session();
            CiPart* record = (CiPart*)part.Handle;
            if (s_registered.Add(part.Handle))
                AllPartsSlots.Instance.AddPart(record);
            return AllPartsSlots.Instance.FindSlot(record, rule, true, false);
        }

        /// <summary>The slot of a part's rule if it was made, else null.</summary>
        internal static CSlot ExistingSlot(EnginePart part, uint rule)
        {
            Session();
            return s_registered.Contains(part.Handle) ? AllPartsSlots.Instance.FindSlot((CiPart*)part.Handle, rule, false, false) : null;
        }

        /// <summary>The slot being computed depends on the slot read now.</summary>
        private static void Depend(CSlot slot)
        {
            CSlot reader = s_computing.Count != 0 ? s_computing[s_computing.Count - 1] : null;
            if (reader != null && reader != slot)
                slot.addDependent(reader);
        }

        /// <summary>The value of a part's rule: the bound value, or the value computed now and bound.</summary>
        internal static object SlotValue(EnginePart part, uint name)
        {
            CSlot slot = Slot(part, name);
            Depend(slot);
            if (slot.m_bound)
                return ValueOf(slot.m_value);
            int cycle = s_computing.IndexOf(slot);
            if (cycle >= 0)
            {
                StringBuilder path = new StringBuilder("Circular reference: ");
                for (int i = cycle; i < s_computing.Count; i++)
                    path.Append(s_computing[i].RefChainString).Append(" -> ");
                throw new EvaluationError(path.Append(slot.RefChainString).ToString(), true);
            }

            EngineRule rule = FindPartRule(part, name);
            s_computing.Add(slot);
            AllPartsSlots.BindingSet.Add(slot);
            object value;
            try
            {
                value = Compute(part, rule, name);
            }
            catch (EvaluationError e)
            {
                e.Stack.Add(new KeyValuePair<string, string>(RefChainOf(part).AsString, Name(name)));
                throw;
            }
            finally
            {
                s_computing.Remove(slot);
                AllPartsSlots.BindingSet.Remove(slot);
            }
            if (rule == null || !rule.Has("Uncached"))
                Bind(slot, value);
            return value;
        }

        private static void Bind(CSlot slot, object value)
        {
            IntPtr record;
            if (s_values.TryGetValue(slot, out record))
                Handles.Release(record);
            record = Handles.New(new ValueBox(value), 16);
            s_values[slot] = record;
            slot.m_value = (global::Value*)record;
            slot.m_bound = true;
        }

        /// <summary>Unbinds a part's slot and what depends on it, if the slot was made.</summary>
        internal static void Unbind(EnginePart part, uint rule)
        {
            CSlot slot = ExistingSlot(part, rule);
            if (slot != null)
                slot.unbind(true);
        }

        /// <summary>Computes a rule of a part: a parameter its parent's child rule gives, or the rule itself.</summary>
        private static object Compute(EnginePart part, EngineRule rule, uint name)
        {
            XmlElement given = rule == null || !rule.Dynamic && rule.Kind == EngineRuleKind.Basic ? Supplied(part, Name(name)) : null;
            if (given != null)
            {
                // The parameter is the parent's: it goes when the child rule changes.
                Depend(Slot(part.Parent, Token(part.ChildRule.Name)));
                object value = new Evaluator(part.Parent, part, null).Eval(Elements(given)[0]);
                return Coerce(value, rule != null ? rule.TypeName : null);
            }
            if (rule == null)
                throw new EvaluationError("No rule \"" + Name(name) + "\" in " + RefChainOf(part).AsString);
            switch (rule.Kind)
            {
                case EngineRuleKind.Child:
                    return ChildParts(part, rule);
                case EngineRuleKind.Method:
                    throw new EvaluationError("\"" + rule.Name + "\" is a method: call it with its arguments");
                case EngineRuleKind.Group:
                    throw new EvaluationError("\"" + rule.Name + "\" is a group and has no value");
            }
            XmlElement body = rule.Element["Body"];
            if (body == null)
                throw new EvaluationError("The parameter \"" + rule.Name + "\" is not given");
            return Coerce(new Evaluator(part, null, rule.Name).Run(body), rule.TypeName);
        }

        /// <summary>The parameter assignment that the child rule which made the part gives for the name, or null.</summary>
        private static XmlElement Supplied(EnginePart part, string name)
        {
            if (part.ChildRule == null || part.Parent == null)
                return null;
            foreach (XmlElement assignment in part.ChildRule.Element.SelectNodes("ParamList/Assignment"))
                if (string.Equals(assignment.GetAttribute("name"), name, StringComparison.OrdinalIgnoreCase))
                    return assignment;
            return null;
        }

        /// <summary>
        /// The rule in force for a parameter that the parent's child rule gives the part: that child
        /// rule under the parameter's name, with the flags, type and annotations of the part's own rule
        /// (own, which FindPartRule gives) and the Parent flag, owned by the parent part's design, which
        /// gives its formula; null when the part's own rule is in force.
        /// </summary>
        internal static EngineRule GivenRule(EnginePart part, uint name, EngineRule own)
        {
            if (own != null && (own.Dynamic || own.Kind != EngineRuleKind.Basic) || Supplied(part, Name(name)) == null)
                return null;
            EngineRule child = part.ChildRule, given;
            if (child.Given == null)
                child.Given = new Dictionary<uint, EngineRule>();
            if (!child.Given.TryGetValue(name, out given))
                child.Given[name] = given = new EngineRule { Name = Name(name), Kind = child.Kind, Element = child.Element,
                                                             Source = child.Source };
            given.Flags = new List<string>(own != null ? own.Flags : new List<string>()) { "Parent" };
            given.TypeName = own != null ? own.TypeName : "Any";
            given.Design = part.Parent.Design;
            given.Annotations = own != null ? own.Annotations : child.Annotations;
            return given;
        }

        /// <summary>The value of a name in a part: a rule or given parameter, a child of a child list, a part made at start, or its index.</summary>
        internal static object ReadRule(EnginePart part, string name)
        {
            uint token = Token(name);
            if (FindPartRule(part, token) != null || Supplied(part, name) != null)
                return SlotValue(part, token);
            EnginePart child = Child(part, name, true);
            if (child != null)
                return child;
            if (string.Equals(name, "index", StringComparison.OrdinalIgnoreCase))
                return part.Index;
            throw new EvaluationError("No rule \"" + name + "\" in " + RefChainOf(part).AsString);
        }

        #endregion

        #region Child parts

        /// <summary>The part or parts of a child rule: its design, and the parts of a Quantity named name_1, name_2, ...</summary>
        private static object ChildParts(EnginePart part, EngineRule rule)
        {
            Evaluator evaluator = new Evaluator(part, null, null);
            object named = evaluator.Eval(Elements(rule.Element["Design"])[0]);
            string designName = named is DataTypeNameHelper ? ((DataTypeNameHelper)named).NameString : named as string;
            if (designName == null)
                throw new EvaluationError("Type mismatch: the design of a child is " + Show(named) + ", not a Name");
            uint designToken = Token(designName);
            EngineDesign design = LoadDesign(designToken);
            if (design == null)
            {
                Exception why;
                throw new EvaluationError("No design \"" + designName + "\"" + (InvalidDesigns.TryGetValue(designToken, out why) && why != null ? ": " + why.Message : string.Empty));
            }

            List<EnginePart> made = new List<EnginePart>();
            object value;
            XmlElement quantity = rule.Element["Quantity"];
            if (quantity == null)
            {
                made.Add(MakeChild(part, rule, rule.Name, design, 1));
                value = made[0];
            }
            else
            {
                object count = Coerce(evaluator.Eval(Elements(quantity)[0]), "Integer");
                if (!(count is int))
                    throw new EvaluationError("Type mismatch: the quantity of a child list is NoValue, not an Integer");
                for (int i = 1; i <= (int)count; i++)
                    made.Add(MakeChild(part, rule, rule.Name + "_" + i, design, i));
                value = made.ConvertAll(p => (object)p);
            }
            foreach (EnginePart old in part.Children.FindAll(c => c.ChildRule != null && !made.Contains(c)
                     && string.Equals(c.ChildRule.Name, rule.Name, StringComparison.OrdinalIgnoreCase)))
                DeletePart(old);
            return value;
        }

        /// <summary>The child of the name: the one made before if the rule and design are the same, else a new one.</summary>
        private static EnginePart MakeChild(EnginePart parent, EngineRule rule, string name, EngineDesign design, int index)
        {
            EnginePart child = parent.Children.Find(c => c.ChildRule != null && string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
            if (child != null && child.ChildRule == rule && child.Design == design)
                return child;
            if (child != null)
                DeletePart(child);
            child = NewPart(name, design, parent);
            child.ChildRule = rule;
            child.Index = index;
            child.DynamicRules = NodeRules(RefChainOf(child), true);
            return child;
        }

        /// <summary>The child parts of a part: those made at start, then those of its child rules in rule order.</summary>
        internal static List<object> PartChildren(EnginePart part)
        {
            List<object> children = new List<object>();
            List<EngineRule> rules = RulesOf(part);
            foreach (EnginePart made in part.Children.FindAll(c => c.ChildRule == null))
                if (!rules.Exists(r => string.Equals(r.Name, made.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    Depend(Slot(part, Token(made.Name)));
                    children.Add(made);
                }
            foreach (EngineRule rule in rules)
                if (rule.Kind == EngineRuleKind.Child)
                {
                    object value = SlotValue(part, Token(rule.Name));
                    if (value is List<object>)
                        children.AddRange((List<object>)value);
                    else if (value != null)
                        children.Add(value);
                }
            return children;
        }

        #endregion

        #region Calls

        /// <summary>Calls a method of a part with its arguments.</summary>
        internal static object CallMethod(EnginePart part, EngineRule rule, List<KeyValuePair<string, object>> args)
        {
            return Call(rule.Element, part, rule.Name, args);
        }

        /// <summary>
        /// Runs a method's or function's body with the arguments bound to its formal arguments:
        /// by position, then by name, then the defaults; the result has the declared type.
        /// </summary>
        internal static object Call(XmlElement element, EnginePart part, string name, List<KeyValuePair<string, object>> args)
        {
            Evaluator evaluator = new Evaluator(part, null, name);
            List<XmlElement> formals = Elements(element["FormalArgs"]);
            bool[] bound = new bool[formals.Count];
            int position = 0;
            foreach (KeyValuePair<string, object> arg in args)
            {
                int index = arg.Key == null ? position++
                    : formals.FindIndex(f => string.Equals(f.GetAttribute("name"), arg.Key, StringComparison.OrdinalIgnoreCase));
                if (index < 0 || index >= formals.Count)
                    throw new EvaluationError(arg.Key == null ? name + " takes " + formals.Count + " arguments" : name + " has no argument \"" + arg.Key + "\"");
                bound[index] = true;
                evaluator.SetLocal(formals[index].GetAttribute("name"), Coerce(arg.Value, ArgType(formals[index])));
            }
            for (int i = 0; i < formals.Count; i++)
            {
                if (bound[i])
                    continue;
                XmlElement fallback = Elements(formals[i]).Find(e => e.Name != "Type");
                if (fallback == null)
                    throw new EvaluationError(name + " needs the argument \"" + formals[i].GetAttribute("name") + "\"");
                evaluator.SetLocal(formals[i].GetAttribute("name"), Coerce(evaluator.Eval(fallback), ArgType(formals[i])));
            }
            XmlElement type = element["Type"];
            return Coerce(evaluator.Run(element["Body"]), type != null ? type.GetAttribute("name") : null);
        }

        private static string ArgType(XmlElement formal)
        {
            return formal["Type"] != null ? formal["Type"].GetAttribute("name") : null;
        }

        /// <summary>IntentParser's tree of an expression, parsed once.</summary>
        internal static XmlElement Expression(string text)
        {
            XmlElement expression;
            if (!s_expressions.TryGetValue(text, out expression))
            {
                XmlElement root = Parse("Design %%Evaluate\r\nRule %%EVAL_TEMP_1 = " + text.Trim() + "\r\nEnd Design\r\n");
                XmlElement assignment = root != null ? (XmlElement)root.SelectSingleNode("Design/Rules/BasicRule/Body/Assignment") : null;
                if (assignment == null)
                    return null;
                expression = Elements(assignment)[0];
                s_expressions[text] = expression;
            }
            return expression;
        }

        #endregion

        #region Values

        /// <summary>The value of a Value record, or of the record that a Value filled by a call holds in its first word.</summary>
        internal static object ValueOf(global::Value* value)
        {
            ValueBox box = Handles.Get<ValueBox>(value) ?? (value != null ? Handles.Get<ValueBox>(*(void**)value) : null);
            return box != null ? box.Value : null;
        }

        /// <summary>A value as it leaves the engine: parts as their ref strings, lists as arrays.</summary>
        internal static object ToApi(object value)
        {
            if (value is EnginePart)
                return new DataTypePartHelper(RefChainOf((EnginePart)value).AsString);
            if (value is List<object>)
                return ((List<object>)value).ConvertAll(ToApi).ToArray();
            return value;
        }

        internal static bool IsNumber(object value)
        {
            return value is int || value is double;
        }

        /// <summary>The value in the rule's type: an Integer is a Number too; NoValue is of every type.</summary>
        internal static object Coerce(object value, string type)
        {
            if (value == null || string.IsNullOrEmpty(type))
                return value;
            switch (type.ToLowerInvariant())
            {
                case "number":
                    if (value is int)
                        return (double)(int)value;
                    if (value is double)
                        return value;
                    break;
                case "integer":
                    if (value is int)
                        return value;
                    if (value is double && Math.Floor((double)value) == (double)value && Math.Abs((double)value) <= int.MaxValue)
                        return (int)(double)value;
                    break;
                case "boolean":
                    if (value is bool)
                        return value;
                    break;
                case "string":
                    if (value is string)
                        return value;
                    break;
                case "name":
                    if (value is DataTypeNameHelper)
                        return value;
                    break;
                case "list":
                    if (value is List<object>)
                        return value;
                    break;
                case "point":
                    if (value is Point)
                        return value;
                    break;
                case "vector":
                    if (value is Vector)
                        return value;
                    break;
                case "frame":
                    if (value is Frame)
                        return value;
                    break;
                case "part":
                    if (value is EnginePart)
                        return value;
                    break;
                default:
                    return value;
            }
            throw new EvaluationError("Type mismatch: " + Show(value) + " is " + TypeName(value) + ", not " + type);
        }

        internal static string TypeName(object value)
        {
            if (value == null)
                return "NoValue";
            if (value is int)
                return "an Integer";
            if (value is double)
                return "a Number";
            if (value is string)
                return "a String";
            if (value is bool)
                return "a Boolean";
            if (value is DataTypeNameHelper)
                return "a Name";
            if (value is List<object>)
                return "a List";
            if (value is EnginePart)
                return "a Part";
            return "a " + value.GetType().Name;
        }

        /// <summary>A value as a formula shows it: strings quoted, names with a colon, lists in braces.</summary>
        internal static string Show(object value)
        {
            if (value is string)
                return "\"" + ((string)value).Replace("\"", "\"\"") + "\"";
            if (value is DataTypeNameHelper)
                return ":" + ((DataTypeNameHelper)value).NameString;
            if (value is List<object>)
                return "{" + string.Join(", ", ((List<object>)value).ConvertAll(Show).ToArray()) + "}";
            return Text(value);
        }

        /// <summary>A value as text, as the &amp; operator joins it.</summary>
        internal static string Text(object value)
        {
            if (value == null)
                return "NoValue";
            if (value is bool)
                return (bool)value ? "True" : "False";
            if (value is int)
                return ((int)value).ToString(CultureInfo.InvariantCulture);
            if (value is double)
                return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            if (value is DataTypeNameHelper)
                return ((DataTypeNameHelper)value).NameString;
            if (value is EnginePart)
                return RefChainOf((EnginePart)value).AsString;
            if (value is List<object>)
                return Show(value);
            return value.ToString();
        }

        internal static bool Equal(object a, object b)
        {
            if (a == null || b == null)
                return a == b;
            if (a is int && b is int)
                return (int)a == (int)b;
            if (IsNumber(a) && IsNumber(b))
                return Conversion.IsEqual(Convert.ToDouble(a), Convert.ToDouble(b));
            if (a is DataTypeNameHelper && b is DataTypeNameHelper)
                return string.Equals(((DataTypeNameHelper)a).NameString, ((DataTypeNameHelper)b).NameString, StringComparison.OrdinalIgnoreCase);
            List<object> x = a as List<object>, y = b as List<object>;
            if (x != null && y != null)
            {
                if (x.Count != y.Count)
                    return false;
                for (int i = 0; i < x.Count; i++)
                    if (!Equal(x[i], y[i]))
                        return false;
                return true;
            }
            return a.Equals(b);
        }

        #endregion
    }
}

/// <summary>The evaluation natives of the kernel library `dfk`.</summary>
internal static unsafe partial class Module1
{
    /// <summary>Evaluates an expression in a part; an evaluation error is kept for dfk_throwLastIntentException.</summary>
    public static int dfk_evaluateExpression(void* part, char* expression, Value* value_out)
    {
        EnginePart self = Engine.PartOf(part);
        if (self == null)
            return EngineError.InvalidArgument;
        try
        {
            XmlElement tree = Engine.Expression(new string(expression));
            if (tree == null)
                return EngineError.CompileError;
            object value = new Autodesk.Intent.Kernel.Evaluator(self, null, null).Eval(tree);
            *(IntPtr*)value_out = Handles.New(new ValueBox(value), 16);
            return 0;
        }
        catch (EvaluationError e)
        {
            Engine.LastError = e.ToIntent();
            return EngineError.Internal;
        }
    }

    /// <summary>The managed object of a Value, as the API takes it.</summary>
    public static object ToApiObject(Value* v)
    {
        return Engine.ToApi(Engine.ValueOf(v));
    }

    /// <summary>Frees the record a Value filled by a call holds.</summary>
    public static int dfk_valueFreeContents(Value* val)
    {
        IntPtr record = *(IntPtr*)val;
        if (record != IntPtr.Zero && Handles.Get<ValueBox>((void*)record) != null)
            Handles.Release(record);
        *(IntPtr*)val = IntPtr.Zero;
        return 0;
    }

    public static char* dfk_valueString(Value* val)
    {
        return Handles.String(Engine.Show(Engine.ValueOf(val)));
    }

    /// <summary>The child parts of a part as a list Value.</summary>
    public static int dfk_partChildrenList(void* p, Value* v, void* bci)
    {
        EnginePart part = Engine.PartOf(p);
        if (part == null)
            return EngineError.InvalidArgument;
        try
        {
            *(IntPtr*)v = Handles.New(new ValueBox(Engine.PartChildren(part)), 16);
            return 0;
        }
        catch (EvaluationError e)
        {
            throw e.ToIntent();
        }
    }
}
