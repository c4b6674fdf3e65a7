// Designs and functions: found through the library tables, compiled from IntentParser's tree, and
// their source written back to the library files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Autodesk.Intent.Language;

namespace Autodesk.Intent.Kernel
{
    internal static unsafe partial class Engine
    {
        /// <summary>The first line of every source file.</summary>
        public const string FileHeader = "'! Intent Language(tm) 3.0";

        private static readonly Dictionary<EngineRule, EngineFunction> s_methods = new Dictionary<EngineRule, EngineFunction>();
        /// <summary>The text of each declaration (by kind and name) as it was last compiled from its file or stored.</summary>
        private static readonly Dictionary<KeyValuePair<uint, uint>, string> s_storedTexts = new Dictionary<KeyValuePair<uint, uint>, string>();

        #region Parsing

        /// <summary>Source with "\r\n" line ends, as the parser needs, ending with a line end.</summary>
        public static string Normalize(string source)
        {
            string text = (source ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n");
            return text.EndsWith("\r\n") ? text : text + "\r\n";
        }

        /// <summary>IntentParser's tree of the source; null on a syntax error, which is kept as LastError.</summary>
        public static XmlElement Parse(string source)
        {
            try
            {
                IntentParser parser = new IntentParser();
                if (parser.parseString(Normalize(source)))
                    return parser.xmlDoc().DocumentElement;
                LastError = new ParserException(ParserStatus.SyntaxError);
            }
            catch (IntentException e)
            {
                LastError = e;
            }
            return null;
        }

        /// <summary>The declarations (Design, Function, Node) of a parsed source.</summary>
        public static List<XmlElement> Elements(XmlNode parent)
        {
            List<XmlElement> elements = new List<XmlElement>();
            if (parent != null)
                foreach (XmlNode node in parent.ChildNodes)
                    if (node is XmlElement)
                        elements.Add((XmlElement)node);
            return elements;
        }

        private static XmlElement Find(XmlElement root, string kind, uint name)
        {
            return Elements(root).Find(e => e.Name == kind && Token(e.GetAttribute("name")) == name);
        }

        /// <summary>One text of an element's SourceBlock: InitialComment, MainSource or TailComment.</summary>
        private static string Text(XmlElement element, string part)
        {
            XmlNode node = element.SelectSingleNode("SourceBlock/" + part);
            return node != null ? node.InnerText : string.Empty;
        }

        private static string StripHeader(string text)
        {
            return text.StartsWith(FileHeader, StringComparison.OrdinalIgnoreCase)
                ? text.Substring(text.IndexOf('\n') + 1) : text;
        }

        /// <summary>The source text of a declaration: comments, main source, rules and tail, without the file header.</summary>
        public static string DeclarationText(XmlElement element)
        {
            StringBuilder text = new StringBuilder(StripHeader(Text(element, "InitialComment")) + Text(element, "MainSource"));
            foreach (XmlElement rule in Elements(element.SelectSingleNode("Rules")))
                text.Append(Text(rule, "InitialComment") + Text(rule, "MainSource") + Text(rule, "TailComment"));
            return text.Append(Text(element, "TailComment")).ToString();
        }

        private static List<string> Names(XmlElement element, string path)
        {
            List<string> names = new List<string>();
            foreach (XmlElement id in element.SelectNodes(path))
                names.Add(id.GetAttribute("name"));
            return names;
        }

        private static Dictionary<string, string> Annotations(XmlElement element)
        {
            Dictionary<string, string> annotations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (XmlElement assignment in element.SelectNodes("Annotation/Assignment"))
            {
                XmlElement value = assignment.FirstChild as XmlElement;
                annotations[assignment.GetAttribute("name")] = value == null ? assignment.InnerText
                    : value.HasAttribute("value") ? value.GetAttribute("value") : value.InnerText;
            }
            return annotations;
        }

        #endregion

        #region Compiling

        /// <summary>
        /// Compiles the designs and functions of a source. Those of a library file take the
        /// library and path; others keep theirs, or take the library that holds them or the top
        /// one of the search path, and count as modified.
        /// </summary>
        public static int CompileSource(string source, string library, string path)
        {
            XmlElement root = Parse(source);
            if (root == null)
                return EngineError.CompileError;
            // Source compiled from a string may not replace a locked design or function.
            if (path == null && Elements(root).Exists(e => IsLocked(Token(e.GetAttribute("name")), e.Name)))
                return EngineError.Fail(EngineError.Locked);
            foreach (XmlElement element in Elements(root))
            {
                if (element.Name == "Design")
                    Place(InstallDesign(element), library, path);
                else if (element.Name == "Function")
                    Place(InstallFunction(element), library, path);
            }
            return 0;
        }

        /// <summary>Is the design or function of the name (compiled, or in the search path) locked?</summary>
        private static bool IsLocked(uint name, string kind)
        {
            EngineDesign design;
            EngineFunction function;
            if (kind == "Design" && Designs.TryGetValue(name, out design))
                return design.Locked;
            if (kind == "Function" && Functions.TryGetValue(name, out function))
                return function.Locked;
            uint objType = kind == "Design" ? DesignType : FunctionType;
            EngineLibrary library = LibraryHolding(name, objType);
            return library != null && IsLocked(library.Name, Table(library, objType).getFileForName(name));
        }

        private static void Place(EngineDesign design, string library, string path)
        {
            uint name = Token(design.Name);
            if (path != null || design.LoadPath == null && design.Library == null)
            {
                EngineLibrary holder = library != null ? FindLibrary(library) : LibraryHolding(name, DesignType);
                design.Library = holder != null ? holder.Name : NewItemLibrary();
                design.LoadPath = path ?? (holder != null ? Table(holder, DesignType).getFileForName(name) : null);
            }
            design.ModificationCount = path != null ? 0 : design.ModificationCount + 1;
            design.Locked = IsLocked(design.Library, design.LoadPath);
        }

        private static void Place(EngineFunction function, string library, string path)
        {
            uint name = Token(function.Name);
            if (path != null || function.LoadPath == null && function.Library == null)
            {
                EngineLibrary holder = library != null ? FindLibrary(library) : LibraryHolding(name, FunctionType);
                function.Library = holder != null ? holder.Name : NewItemLibrary();
                function.LoadPath = path ?? (holder != null ? Table(holder, FunctionType).getFileForName(name) : null);
            }
            function.ModificationCount = path != null ? 0 : function.ModificationCount + 1;
            function.Locked = IsLocked(function.Library, function.LoadPath);
        }

        /// <summary>Compiles a Design element into the design of its name, made new or replaced in place.</summary>
        public static EngineDesign InstallDesign(XmlElement element)
        {
            uint name = Token(element.GetAttribute("name"));
            EngineDesign design;
            if (!Designs.TryGetValue(name, out design))
            {
                design = new EngineDesign();
                Designs[name] = design;
                DesignOrder.Add(design);
            }
            design.Name = element.GetAttribute("name");
            design.Mixins = Names(element, "ID_List[@type='mixins']/ID");
            design.Annotations = Annotations(element);
            design.Rules = new List<EngineRule>();
            foreach (XmlElement rule in Elements(element.SelectSingleNode("Rules")))
                design.Rules.Add(NewRule(rule, design));
            design.Comment = StripHeader(Text(element, "InitialComment"));
            design.Header = Text(element, "MainSource");
            design.EndComment = Regex.Replace(Text(element, "TailComment"), @"^\s*End\s+Design", string.Empty, RegexOptions.IgnoreCase);
            design.Source = DesignText(design);
            design.Valid = true;
            InvalidDesigns.Remove(name);
            if (DesignChanged != null)
                DesignChanged(design);
            return design;
        }

        /// <summary>A rule of a design compiled from its element: BasicRule, Child, Method or Group.</summary>
        public static EngineRule NewRule(XmlElement element, EngineDesign design)
        {
            EngineRule rule = new EngineRule();
            rule.Name = element.GetAttribute("name");
            rule.Kind = element.Name == "Child" ? EngineRuleKind.Child : element.Name == "Method" ? EngineRuleKind.Method
                : element.Name == "Group" ? EngineRuleKind.Group : EngineRuleKind.Basic;
            rule.Flags = Names(element, "Flags/ID");
            XmlElement type = element["Type"];
            rule.TypeName = type != null ? type.GetAttribute("name") : rule.Kind == EngineRuleKind.Child ? "Part" : "Any";
            rule.Element = element;
            rule.Source = Text(element, "MainSource");
            rule.Design = design;
            rule.Annotations = Annotations(element);
            return rule;
        }

        public static EngineFunction InstallFunction(XmlElement element)
        {
            uint name = Token(element.GetAttribute("name"));
            EngineFunction function;
            if (!Functions.TryGetValue(name, out function))
            {
                function = new EngineFunction();
                Functions[name] = function;
                FunctionOrder.Add(function);
            }
            function.Name = element.GetAttribute("name");
            function.Element = element;
            XmlElement type = element["Type"];
            function.ReturnType = type != null ? type.GetAttribute("name") : "Any";
            function.Annotations = Annotations(element);
            function.Source = DeclarationText(element);
            function.Valid = true;
            InvalidFunctions.Remove(name);
            return function;
        }

        /// <summary>The source text of a design as it is compiled now.</summary>
        public static string DesignText(EngineDesign design)
        {
            StringBuilder text = new StringBuilder(design.Comment + design.Header);
            foreach (EngineRule rule in design.Rules)
                text.Append(Text(rule.Element, "InitialComment") + rule.Source + Text(rule.Element, "TailComment"));
            return text.Append("End Design" + design.EndComment).ToString();
        }

        /// <summary>Writes the design's annotations into its source: one block before its Design line, as the parser reads them.</summary>
        public static void WriteAnnotations(EngineDesign design)
        {
            List<string> entries = new List<string>();
            foreach (KeyValuePair<string, string> pair in design.Annotations)
                entries.Add(pair.Key + "(\"" + pair.Value.Replace("\"", "\"\"") + "\")");
            Match line = Regex.Match(design.Header, @"^[ \t]*Design\b", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            design.Header = (entries.Count != 0 ? "<" + string.Join(", ", entries.ToArray()) + "> _\r\n" : string.Empty)
                + design.Header.Substring(line.Index);
            design.Source = DesignText(design);
        }

        /// <summary>The design of the name: compiled already, or compiled now from the library that holds it.</summary>
        public static EngineDesign LoadDesign(uint name)
        {
            EngineDesign design;
            if (Designs.TryGetValue(name, out design))
                return design;
            EngineLibrary library = LibraryHolding(name, DesignType);
            if (library == null || InvalidDesigns.ContainsKey(name))
                return null;
            return Load(name, DesignType, library.Name, library.Designs.getFileForName(name)) == 0 ? Designs[name] : null;
        }

        public static EngineFunction LoadFunction(uint name)
        {
            EngineFunction function;
            if (Functions.TryGetValue(name, out function))
                return function;
            EngineLibrary library = LibraryHolding(name, FunctionType);
            if (library == null || InvalidFunctions.ContainsKey(name))
                return null;
            return Load(name, FunctionType, library.Name, library.Functions.getFileForName(name)) == 0 ? Functions[name] : null;
        }

        /// <summary>Compiles one design or function from its file; a failure marks the name invalid.</summary>
        public static int Load(uint name, uint objType, string library, string path)
        {
            string kind = objType == DesignType ? "Design" : "Function";
            Dictionary<uint, Exception> invalid = objType == DesignType ? InvalidDesigns : InvalidFunctions;
            if (IsBinary(path))
                return LoadBinary(name, objType, library, path);
            string source;
            try
            {
                source = File.ReadAllText(path);
            }
            catch (Exception e)
            {
                LastError = e;
                return EngineError.FileError;
            }
            XmlElement root = Parse(source);
            if (root == null)
            {
                invalid[name] = LastError;
                return EngineError.CompileError;
            }
            XmlElement element = Find(root, kind, name);
            if (element == null)
                return objType == DesignType ? EngineError.NoSuchDesign : EngineError.NoSuchFunction;
            if (objType == DesignType)
                Place(InstallDesign(element), library, path);
            else
                Place(InstallFunction(element), library, path);
            s_storedTexts[new KeyValuePair<uint, uint>(objType, name)] = DeclarationText(element);
            return 0;
        }

        #endregion

        #region Mixins and rules

        /// <summary>
        /// The design and its mixins in the order their rules count: the design, then each mixin
        /// with its own mixins, left to right; a design met twice keeps its last place.
        /// </summary>
        public static List<EngineDesign> Linearize(EngineDesign design)
        {
            List<EngineDesign> order = new List<EngineDesign>();
            Linearize(design, order, new List<EngineDesign>());
            return order;
        }

        private static void Linearize(EngineDesign design, List<EngineDesign> order, List<EngineDesign> path)
        {
            if (path.Contains(design))
                return;
            path.Add(design);
            order.Remove(design);
            order.Add(design);
            foreach (string mixin in design.Mixins)
            {
                EngineDesign next = LoadDesign(Token(mixin));
                if (next != null)
                    Linearize(next, order, path);
            }
            path.Remove(design);
        }

        /// <summary>The rules of a design with those it inherits: its own first, then each mixin's not yet overridden.</summary>
        public static List<EngineRule> AllRules(EngineDesign design)
        {
            List<EngineRule> rules = new List<EngineRule>();
            HashSet<uint> names = new HashSet<uint>();
            foreach (EngineDesign each in Linearize(design))
                foreach (EngineRule rule in each.Rules)
                    if (names.Add(Token(rule.Name)))
                        rules.Add(rule);
            return rules;
        }

        /// <summary>The rule of the name that is in force for the design, or null.</summary>
        public static EngineRule FindRule(EngineDesign design, uint name)
        {
            foreach (EngineDesign each in Linearize(design))
            {
                EngineRule rule = each.Rules.Find(r => Token(r.Name) == name);
                if (rule != null)
                    return rule;
            }
            return null;
        }

        /// <summary>The function object of a method rule, with its arguments and return type.</summary>
        public static EngineFunction MethodOf(EngineRule rule)
        {
            EngineFunction method;
            if (!s_methods.TryGetValue(rule, out method))
            {
                method = new EngineFunction();
                method.Name = rule.Name;
                method.Element = rule.Element;
                method.ReturnType = rule.TypeName;
                method.Source = rule.Source;
                s_methods[rule] = method;
            }
            return method;
        }

        /// <summary>
        /// The formula of a rule: the right-hand side of a short rule without its comment, else
        /// the lines between the rule's first line and its End line.
        /// </summary>
        public static string Formula(EngineRule rule)
        {
            string formula = rule.Kind == EngineRuleKind.Basic ? IntentSourceUtil.getRuleFormula(rule.Source) : null;
            if (formula == null)
            {
                List<string> lines = new List<string>(rule.Source.TrimEnd().Split(new string[] { "\r\n" }, StringSplitOptions.None));
                while (lines.Count != 0 && lines[0].TrimEnd().EndsWith(" _"))
                    lines.RemoveAt(0);
                if (lines.Count != 0)
                    lines.RemoveAt(0);
                if (lines.Count != 0 && lines[lines.Count - 1].TrimStart().StartsWith("End ", StringComparison.OrdinalIgnoreCase))
                    lines.RemoveAt(lines.Count - 1);
                return string.Join("\r\n", lines.ToArray()).Trim();
            }
            if (formula.IndexOf('\n') >= 0)
                return formula;
            bool quoted = false;
            for (int i = 0; i < formula.Length; i++)
            {
                if (formula[i] == '"')
                    quoted = !quoted;
                else if (formula[i] == '\'' && !quoted)
                    return formula.Substring(0, i).Trim();
            }
            return formula;
        }

        /// <summary>The parameters given to a child rule: names and formulas.</summary>
        public static List<KeyValuePair<string, string>> Parameters(EngineRule rule)
        {
            List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
            if (rule.Kind == EngineRuleKind.Child)
                foreach (XmlElement assignment in rule.Element.SelectNodes("ParamList/Assignment"))
                {
                    XmlNode formula = assignment.LastChild;
                    parameters.Add(new KeyValuePair<string, string>(assignment.GetAttribute("name"),
                        formula is XmlCDataSection ? formula.Value.Trim() : string.Empty));
                }
            return parameters;
        }

        #endregion

        #region Storage

        /// <summary>The stored text of a design or function in its file, without the header; the whole file if it doesn't compile.</summary>
        public static string StoredText(string path, uint objType, uint name)
        {
            string source = Normalize(File.ReadAllText(path));
            Exception lastError = LastError;
            XmlElement root = Parse(source);
            LastError = lastError;
            XmlElement element = root != null ? Find(root, objType == DesignType ? "Design" : "Function", name) : null;
            return element != null ? DeclarationText(element) : StripHeader(source);
        }

        /// <summary>
        /// Writes a declaration's text to a file with the header, in place of the declaration of
        /// that name or after the others; null text removes it, and a file left empty is deleted.
        /// In a file that does not parse, only the declaration's text of its last compile from the
        /// file or store is replaced or removed, and the rest is kept; where that text is not in
        /// the file, the store is refused and the file left. The text of a declaration that has
        /// none and never compiled is the whole file (StoredText), which it replaces.
        /// </summary>
        public static int Store(string path, uint objType, uint name, string text)
        {
            KeyValuePair<uint, uint> key = new KeyValuePair<uint, uint>(objType, name);
            text = text != null ? Normalize(text) : null;
            try
            {
                StringBuilder file = new StringBuilder(FileHeader + "\r\n");
                bool replaced = false, others = false;
                if (File.Exists(path))
                {
                    Exception lastError = LastError;
                    string source = Normalize(File.ReadAllText(path)), known = null, rest = StripHeader(source);
                    XmlElement root = Parse(source);
                    int at = root == null && s_storedTexts.TryGetValue(key, out known) ? rest.IndexOf(known, StringComparison.Ordinal) : -1;
                    if (root == null && at < 0 && (known != null || (objType == DesignType ? Designs.ContainsKey(name) : Functions.ContainsKey(name))))
                        return EngineError.CompileError;
                    LastError = lastError;
                    if (at >= 0)
                    {
                        rest = rest.Remove(at, known.Length).Insert(at, text ?? string.Empty);
                        file.Append(rest);
                        replaced = true;
                        others = rest.Trim().Length != 0;
                    }
                    foreach (XmlElement element in Elements(root))
                    {
                        if (Token(element.GetAttribute("name")) == name && element.Name == (objType == DesignType ? "Design" : "Function"))
                        {
                            replaced = true;
                            if (text != null)
                                file.Append(text);
                        }
                        else
                        {
                            others = true;
                            file.Append(Normalize(DeclarationText(element)));
                        }
                    }
                }
                if (!replaced && text != null)
                    file.Append(text);
                if (text == null && !others)
                    File.Delete(path);
                else
                    File.WriteAllText(path, file.ToString());
                if (text != null)
                    s_storedTexts[key] = text;
                else
                    s_storedTexts.Remove(key);
                return 0;
            }
            catch (Exception e)
            {
                LastError = e;
                return EngineError.FileError;
            }
        }

        /// <summary>The file for a new design or function in a library's folder.</summary>
        public static string NewPath(string library, string name)
        {
            EngineLibrary holder = library != null ? FindLibrary(library) : null;
            return holder != null ? Path.Combine(holder.Location, name + ".iks") : null;
        }

        #endregion
    }
}
