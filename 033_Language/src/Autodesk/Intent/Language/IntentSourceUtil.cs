/*
 * Classifies and inspects lines of .di source text with regular expressions that are built on
 * first use. It also pulls rule parameters, formulas and names out of a rule fragment: the
 * fragment is wrapped in a temporary Design block, parsed with IntentParser, and the resulting XML
 * tree is read by path. The Child, Design, Group, Method, Node, Function and Rule line checks
 * first remove a leading angle-bracket annotation. isShortFormRule and isContinuationLine first
 * collapse string literals, so quotes, apostrophes and '=' inside strings are not mistaken for
 * structure. Name validation checks emptiness, length and spaces, then tries parsing the name as a
 * Design name, caching each outcome by lower-cased name. A fixed keyword table supplies the
 * failure reason.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using GoldParser;
using Autodesk.Intent.Language.Properties;

namespace Autodesk.Intent.Language
{
    /// <summary>
    /// Utility functions for manipulating .di source
    /// </summary>
    public static class IntentSourceUtil
    {
       #region Local Utilities

        /// <summary>
        /// Normalize string comparison for case sensitively etc
        /// </summary>
        /// <param name="a">string must be non-null</param>
        /// <param name="b">string must be non-null</param>
        /// <returns>true for equal strings</returns>
        internal static bool streql(String a, String b)
        {
            // The third argument makes the comparison ignore case in the current culture, so
            // "design" and "Design" compare equal.
            return String.Compare(a, b, true) == 0;
        }

        #endregion

        #region Regex/Static property accessors

        /// <summary>
        /// Backing field for RegexAnnotation; it stays null until the property getter first runs.
        /// </summary>
        static Regex _RegexAnnotation;

        /// <summary>
        /// Matches a leading &lt;...&gt; annotation up to its first '&gt;', then optional
        /// whitespace, an optional '_' and further whitespace. For "&lt;Hidden&gt; _\r\n  Rule x =
        /// 1" the match covers everything before "Rule", so an annotation on its own continued line
        /// is removed along with the line break.
        /// </summary>
        static Regex RegexAnnotation
        {
            get
            {
                if ( _RegexAnnotation == null ) 
                { _RegexAnnotation = new Regex(@"^\s*<[^>]+?>\s*_?\s*", RegexOptions.Singleline); }
                return _RegexAnnotation;
            }
        }

        static Regex _RegexContinuation;
        /// <summary>
        /// Matches a '_' at the end of the text that follows a non-word character, with optional
        /// trailing whitespace. "a _" and "(b)_" match, but "name_" does not, because there the
        /// underscore is part of an identifier.
        /// </summary>
        static Regex RegexContinuation
        {
            get
            {
                if (_RegexContinuation == null)
                {
                    _RegexContinuation = new Regex(@"\W_\s*$", RegexOptions.Singleline);
                }
                return _RegexContinuation;
            }
        }

        #endregion

        #region Line classification

        /// <summary>
        /// Result of classifyLine; a line gets exactly one of these values.
        /// </summary>
        public enum LineClass
        {
            Blank,
            Comment,
            Source
        }

        static Regex RegexCommentLine;
        static Regex RegexBlankLine;

        /// <summary>
        /// Classify a line as blank (only whitespace), comment, or source.
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static IntentSourceUtil.LineClass classifyLine(String line)
        {
            // Both regexes are created together, so checking one of them for null covers both.
            if (RegexCommentLine == null)
            {
                RegexCommentLine = new Regex("^\\s*['‘’].*$");
                RegexBlankLine = new Regex("^\\s*$");
            }

            // Blank is tested first, so a line holding only whitespace is never reported as a
            // comment.
            Match mBlank = RegexBlankLine.Match(line);
            if (mBlank.Success)
            {
                return LineClass.Blank;
            }

            // A comment line starts, after optional whitespace, with an ASCII apostrophe or a left
            // or right curly single quote, matching the characters accepted by isCommentChar.
            Match mComment = RegexCommentLine.Match(line);
            if (mComment.Success)
            {
                return LineClass.Comment;
            }

            return LineClass.Source;
        }

        #endregion

        #region Language queries

        static Regex RegexQuantity;
        static Regex RegexLeader;
        static Regex RegexEndRule;

        /// <summary>
        /// Extract the formula for the named Rule parameters
        /// </summary>
        /// <param name="paramName">must be a non-null string</param>
        /// <param name="ruleSource">must be a non-null string</param>
        /// <returns>the left hand or right hand side of a Rule</returns>
        public static String findParameterSource(String paramName, String ruleSource)
        {
            // ".+," is greedy, so the match runs to the last comma that is followed by "Quantity
            // =". Everything after that "=" is then taken as the quantity formula.
            if (RegexQuantity == null)
            {
                RegexQuantity = new Regex(@".+,\s*Quantity\s*=", RegexOptions.IgnoreCase);
            }

            // The rule fragment is wrapped in a temporary Design so the parser sees a complete
            // declaration. The rule then appears under Declarations/Design/Rules in the XML.
            StringBuilder sb = new StringBuilder(ruleSource);
            sb.Insert(0, "\r\nDesign Foo\r\n");
            sb.Append( "End Design\r\n");
            IntentParser parser = new IntentParser();
            Boolean isOk = parser.parseString(sb.ToString());
            if (isOk)
            {
                // Only a Child rule is searched. With any other rule kind, or when the parse
                // fails, the method returns null.
                XmlNode ruleChild = parser.xmlDoc()
                        .SelectSingleNode("Declarations/Design/Rules/Child");
                if (ruleChild != null )
                {
                    // "Design" is matched case-insensitively. A plain design ID returns its name
                    // attribute. Otherwise the last child of the Design node is read as CDATA
                    // holding the expression text, which is returned trimmed.
                    if (IntentSourceUtil.streql(paramName, "Design"))
                    {
                        XmlElement designId = (XmlElement)ruleChild.SelectSingleNode("Design/ID");
                        if (designId != null)
                        {
                            return designId.GetAttribute("name");
                        }
                        else
                        {
                            XmlElement designExpr = (XmlElement)ruleChild.SelectSingleNode("Design");
                            XmlCDataSection stub = (XmlCDataSection)designExpr.LastChild;
                            String formula = stub.Value;
                            formula = formula.Trim();
                            return formula;
                        }
                    }
                    else if (IntentSourceUtil.streql(paramName, "Quantity") )
                    {
                        // The quantity CDATA text is returned from just after "Quantity =" and is
                        // not trimmed. For text ending "a, Quantity = 3" the result is " 3". If
                        // there is no such match, control falls through to the final null.
                        XmlElement quantity = (XmlElement)ruleChild.SelectSingleNode("Quantity");
                        XmlCDataSection stub = (XmlCDataSection)quantity.LastChild;
                        String formula = stub.Value;
                        Match m = RegexQuantity.Match(formula);
                        if (m.Success)
                        {
                            return formula.Substring(m.Index + m.Length);
                        }
                    }
                    else
                    {
                        // Any other name is looked up in ParamList by comparing each child's name
                        // attribute case-insensitively. The first match's last child is returned
                        // as raw CDATA text, untrimmed.
                        XmlElement paramList = (XmlElement)ruleChild.SelectSingleNode("ParamList");
                        XmlNodeList nl = paramList.ChildNodes;
                        int N = nl.Count;
                        for (int i = 0; i < N; ++i)
                        {
                            XmlElement p = (XmlElement)nl.Item(i);
                            String name = p.GetAttribute("name");
                            if (IntentSourceUtil.streql(name, paramName))
                            {
                                XmlCDataSection src = (XmlCDataSection)p.LastChild;
                                return src.Value;
                            }
                        }
                    }
                }
            }

            // Reached when parsing fails, no Child rule exists, the Quantity text does not match,
            // or no parameter has the requested name.
            return null;
        }

        /// <summary>
        /// Returns the trimmed formula of a basic rule. The rule is parsed inside a temporary
        /// Design, its main source text is read, the annotation and header are removed, and then
        /// either the leading '=' or the trailing "End Rule" is cut off.
        /// </summary>
        public static String getRuleFormula(String ruleSource)
        {
            if (RegexLeader == null)
            {
                // RegexLeader matches the first run of characters that are neither '=' nor a line
                // break, which is the rule header. RegexEndRule is greedy and Singleline, so it
                // reaches the last "End Rule" in the text.
                RegexLeader = new Regex(@"[^=\r\n]+", RegexOptions.Singleline);
                RegexEndRule = new Regex(@".*End Rule", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }

            StringBuilder sb = new StringBuilder(ruleSource);
            sb.Insert(0, "\r\nDesign %%getRuleFormula_temp\r\n");
            sb.Append("End Design\r\n");
            IntentParser parser = new IntentParser();
            Boolean isOk = parser.parseString(sb.ToString());
            if (isOk)
            {
                XmlNode basicRule = parser.xmlDoc()
                        .SelectSingleNode("Declarations/Design/Rules/BasicRule");
                if (basicRule != null)
                {
                    // The rule's full source text is expected as the first child of
                    // SourceBlock/MainSource, read as a CDATA section.
                    XmlElement src = (XmlElement)basicRule.SelectSingleNode("SourceBlock/MainSource");

                    XmlCDataSection stub = (XmlCDataSection)src.FirstChild;
                    String formula = stub.Value;

                    Match m = RegexAnnotation.Match(formula);
                    if (m.Success)
                    {
                        formula = formula.Substring(m.Index + m.Length);
                    }

                    // After the header is removed, a short-form rule starts with '=' and a block
                    // rule starts with its line break. For "Rule x = a + 1", the header "Rule x "
                    // goes and "= a + 1" remains.
                    m = RegexLeader.Match(formula);
                    if (m.Success)
                    {
                        formula = formula.Substring(m.Index + m.Length);
                    }

                    // Short form: only the '=' is dropped, so "= a + 1" becomes "a + 1" after the
                    // final Trim.
                    if (formula[0] == '=')
                    {
                        formula = formula.Substring(1);
                    }
                    else
                    {
                        // Block form: for "\r\n  a + 1\r\nEnd Rule" the match ends after "End
                        // Rule". Cutting those eight characters off leaves "\r\n  a + 1\r\n",
                        // which trims to "a + 1".
                        m = RegexEndRule.Match(formula);
                        if (m.Success)
                        {
                            formula = formula.Substring(0, m.Index + m.Length - "End Rule".Length);
                        }
                    }
                    return formula.Trim();
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the name attribute of the first rule element under Rules, whatever kind of rule
        /// it is. Null is returned when parsing fails or no Rules node exists.
        /// </summary>
        public static String getRuleName(String ruleSource)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Design %%getRuleName_temp");
            sb.AppendLine(ruleSource);
            sb.AppendLine("End Design");
            IntentParser parser = new IntentParser();
            Boolean isOk = parser.parseString(sb.ToString());
            if (isOk)
            {
                XmlNode rules = parser.xmlDoc()
                        .SelectSingleNode("Declarations/Design/Rules");
                if (rules != null)
                {
                    XmlElement rule = (XmlElement)rules.FirstChild;
                    return rule.GetAttribute("name");
                }
            }
            return null;
        }

        /// <summary>
        /// Remove a trailing comment, assuming comments are normalized.
        /// Strings must be "collapsed" first for this to work correctly.
        /// This also assumes that $ section annotations are not attached to the line.
        /// Does not handle loop + comment lines.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        static Regex RegexComment;
        /// <summary>
        /// With Multiline, '$' ends the current line, so the match runs from the first ASCII
        /// apostrophe to the end of that line. Only that first match is removed; "x = 1 ' note"
        /// becomes "x = 1 ". Curly quotes are not treated as comment starts here.
        /// </summary>
        public static String stripComments(String s)
        {
            if ( RegexComment == null )
            {RegexComment = new Regex( "'.*$", RegexOptions.Multiline );}

            Match m = RegexComment.Match(s);
            if (m.Success)
            {
                return s.Remove(m.Index, m.Length);
            }
            else
            {
                return s;
            }
        }

        static Regex RegexAnnotationForStrip;

        /// <summary>
        /// Removes one leading &lt;...&gt; annotation and keeps any whitespace after it.
        /// "&lt;Hidden&gt; Rule x = 1" becomes " Rule x = 1". The keyword checks that call this
        /// allow leading whitespace, so that space does no harm.
        /// </summary>
        public static String stripAnnotations(String s)
        {
            if (RegexAnnotationForStrip == null)
            { RegexAnnotationForStrip = new Regex(@"^\s*<[^>]+>", RegexOptions.Singleline); }

            Match m = RegexAnnotationForStrip.Match(s);
            if (m.Success)
            {
                return s.Remove(m.Index, m.Length);
            }
            else
            {
                return s;
            }
        }

        static Regex RegexChild;

        /// <summary>
        /// Leading underscores and whitespace are allowed before "Child", and whitespace must
        /// follow it. "_ Child part" matches; "Children x" and a bare "Child" do not.
        /// </summary>
        public static bool isChildLine(String s)
        {
            if (RegexChild == null)
            { RegexChild = new Regex(@"^[_\s]*Child\s+", RegexOptions.IgnoreCase); }

            String noAnnotationsStr = IntentSourceUtil.stripAnnotations(s);

            Match m = RegexChild.Match(noAnnotationsStr);
            return m.Success;
        }

        static Regex RegexDesign;
        
        /// <summary>
        /// True when the line, after its annotation is removed, starts with "Design" followed by
        /// whitespace, in any case.
        /// </summary>
        public static bool isDesignLine(String s)
        {
            if (RegexDesign == null)
            { RegexDesign = new Regex(@"^\s*Design\s+", RegexOptions.IgnoreCase); }

            Match m = RegexDesign.Match(IntentSourceUtil.stripAnnotations(s));
            return m.Success;
        }

        static Regex RegexEndDesign;
        static Regex RegexEndNode;
        static Regex RegexEndFunction;
        static Regex RegexEndRuleForIsEndLine;
        static Regex RegexEndChild;
        static Regex RegexEndGroup;
        static Regex RegexEndMethod;

        /// <summary>
        /// The end kind is chosen by the upper-cased first letter of endType, so "design", "D" and
        /// "Dx" all select End Design. An unrecognised letter returns false. The line is not
        /// stripped of annotations, and only its start is matched, so any text after the keyword is
        /// ignored.
        /// </summary>
        public static bool isEndLine(String line, String endType)
        {
            // All seven patterns are created together, so one null check covers them all.
            if (RegexEndDesign == null)
            {
                RegexEndDesign = new Regex(@"^\s*End\s+Design", RegexOptions.IgnoreCase);
                RegexEndNode = new Regex(@"^\s*End\s+Node", RegexOptions.IgnoreCase);
                RegexEndFunction = new Regex(@"^\s*End\s+Function", RegexOptions.IgnoreCase);
                RegexEndRuleForIsEndLine = new Regex(@"^\s*End\s+Rule", RegexOptions.IgnoreCase);
                RegexEndChild = new Regex(@"^\s*End\s+Child", RegexOptions.IgnoreCase);
                RegexEndGroup = new Regex(@"^\s*End\s+Group", RegexOptions.IgnoreCase);
                RegexEndMethod = new Regex(@"^\s*End\s+Method", RegexOptions.IgnoreCase);
            }

            Regex r;
            switch (endType.ToUpper()[0])
            {
                case 'D':
                    r = RegexEndDesign;
                    break;
                case 'N':
                    r = RegexEndNode;
                    break;
                case 'F':
                    r = RegexEndFunction;
                    break;
                case 'R':
                    r = RegexEndRuleForIsEndLine;
                    break;
                case 'C':
                    r = RegexEndChild;
                    break;
                case 'G':
                    r = RegexEndGroup;
                    break;
                case 'M':
                    r = RegexEndMethod;
                    break;
                default:
                    return false;
            }

            Match m = r.Match(line);

            return m.Success;

        }

        static Regex RegexGroup;

        /// <summary>
        /// True when the line, after its annotation is removed, starts with "Group" followed by
        /// whitespace.
        /// </summary>
        public static bool isGroupLine(String s)
        {
            if (RegexGroup == null)
            { RegexGroup = new Regex(@"^\s*Group\s+", RegexOptions.IgnoreCase); }

            Match m = RegexGroup.Match(IntentSourceUtil.stripAnnotations(s));
            return m.Success;
        }

        static Regex RegexLoopEnd;

        /// <summary>
        /// True when the first non-whitespace character is '}'. Annotations are not removed first.
        /// </summary>
        public static bool isLoopEnd(String s)
        {
            if (RegexLoopEnd == null)
            { RegexLoopEnd = new Regex(@"^\s*\}", RegexOptions.IgnoreCase); }

            Match m = RegexLoopEnd.Match(s);
            return m.Success;
        }

        static Regex RegexLoopStart;

        /// <summary>
        /// Requires "%%Loop {" at the very end of the line, preceded by '=' or whitespace. "Rule x
        /// = %%Loop {" matches, but anything after the brace, such as a comment, prevents the
        /// match.
        /// </summary>
        public static bool isLoopStart(String s)
        {
            if (RegexLoopStart == null)
            { RegexLoopStart = new Regex(@"(=|\s)%%Loop\s+\{\s*$", RegexOptions.IgnoreCase); }

            Match m = RegexLoopStart.Match(s);
            return m.Success;
        }


        static Regex RegexMethod;

        /// <summary>
        /// Any number of leading words, each followed by whitespace, may come before "Method". So
        /// "A B Method m" matches as well as "Method m".
        /// </summary>
        public static bool isMethodLine(String s)
        {
            if (RegexMethod == null)
            { RegexMethod = new Regex(@"^\s*(\w+\s+)*Method\s+", RegexOptions.IgnoreCase); }

            Match m = RegexMethod.Match(IntentSourceUtil.stripAnnotations(s));
            return m.Success;
        }

        static Regex RegexNode;

        /// <summary>
        /// True when the line, after its annotation is removed, starts with "Node" followed by
        /// whitespace.
        /// </summary>
        public static bool isNodeLine(String s)
        {
            if (RegexNode == null)
            { RegexNode = new Regex(@"^\s*Node\s+", RegexOptions.IgnoreCase); }

            Match m = RegexNode.Match(IntentSourceUtil.stripAnnotations(s));
            return m.Success;
        }

        static Regex RegexFunction;

        /// <summary>
        /// True when the line, after its annotation is removed, starts with "Function" followed by
        /// whitespace.
        /// </summary>
        public static bool isFunctionLine(String s)
        {
            if (RegexFunction == null)
            { RegexFunction = new Regex(@"^\s*Function\s+", RegexOptions.IgnoreCase); }

            Match m = RegexFunction.Match(IntentSourceUtil.stripAnnotations(s));
            return m.Success;
        }

        static Regex RegexRule;

        /// <summary>
        /// "Rule" must be followed by whitespace and preceded either by only whitespace or by any
        /// text ending in whitespace. "X Rule y" matches, and so does "Rule y". '.' does not cross
        /// line breaks here.
        /// </summary>
        public static bool isRuleLine(String s)
        {
            if (RegexRule == null)
            { RegexRule = new Regex(@"^((.*\s+)|(\s*))Rule\s+", RegexOptions.IgnoreCase); }

            Match m = RegexRule.Match(stripAnnotations(s));
            return m.Success;
        }

        static Regex RegexShortRule;
        /// <summary>
        /// Rule something =
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>

        public static bool isShortFormRule(String s)
        {
            // A name without '=' must follow "Rule", then an '='. "Rule x = 1" matches; "Rule x As
            // Number" does not.
            if (RegexShortRule == null)
            { RegexShortRule = new Regex(@"^((.*\s+)|(\s*))Rule\s+[^=]+=", RegexOptions.IgnoreCase); }

            // String literals are collapsed first and comments stripped next, so an '=' inside a
            // string or a comment cannot make a block rule look like a short-form rule.
            String t = IntentSourceUtil.collapseStrings(s);
            String u = IntentSourceUtil.stripComments(t);
            String v = IntentSourceUtil.stripAnnotations(u);

            Match m = RegexShortRule.Match(v);
            return m.Success;
        }

        /// <summary>
        /// Contains "_" at end
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool isContinuationLine(String s)
        {
            // A line starting with a comment character is never a continuation, even if it ends in
            // '_'.
            if (isCommentLine(s))
            {
                return false;
            }

            Match m = RegexContinuation.Match(s);
            if (m.Success)
            {
                // Strings are collapsed before searching for comment characters, so apostrophes
                // inside literals are ignored. `x = "a'b" _` counts as a continuation, while `x =
                // 1 ' note _` does not, because its underscore sits after a comment marker.
                String collapsedLine = collapseStrings(s);
                int i = collapsedLine.IndexOfAny(new char[] { '\'', '‘', '’' });
                bool hasComment = i > -1;
                return !hasComment;
            }
            else
            {
                return false;
            }
        }

        public static bool isCommentLine(String s)
        {
            // TrimStart(null) removes leading whitespace. An empty or all-whitespace line is not a
            // comment.
            String ts = s.TrimStart(null);
            if (ts.Length < 1)
            {
                return false;
            }
            Char ch = ts[0];
            return isCommentChar(ch);
        }

        public static bool isCommentChar(char c)
        {
            // Accepts the ASCII apostrophe and U+2018 and U+2019, the left and right single
            // quotation marks.
            switch ((int)c)
            {
                case '\'':
                case 0x2018:
                case 0x2019:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Censor any strings so they can't intefere with structural analysis of a line
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        static Regex RegexStringLiteral;

        public static String collapseStrings(String s)
        {
            // Matches a double-quoted literal in which a doubled quote ("") stands for an embedded
            // quote, so "a""b" is one literal. An unmatched quote is left as it is.
            if (RegexStringLiteral == null)
            { RegexStringLiteral = new Regex(@"""((""""|[^""])*)""", RegexOptions.Multiline); }

            StringBuilder sb = new StringBuilder();
            MatchCollection matches = RegexStringLiteral.Matches(s);
            if (matches.Count == 0)
            {
                return s;
            }

            // Each literal is replaced by the three characters quote-dot-quote, and the text
            // between literals is copied. After the last match the rest of the input is appended.
            // `a = "x""y" & "z"` becomes `a = "." & "."`.
            int i = 0;
            int indexMatch = 1;
            foreach (Match m in matches)
            {
                sb.Append(s.Substring(i, m.Index - i));
                sb.Append("\".\"");
                if (indexMatch == matches.Count)
                {
                    sb.Append(s.Substring(m.Index + m.Length));
                }
                i = m.Index + m.Length;
                indexMatch++;
            }
            return sb.ToString();
        }
        #endregion

        #region Val names (necessary but not sufficient)

        /// <summary>
        /// Caches each IsValidIdentifier outcome, true or false, keyed by the lower-cased name. It
        /// is shared by all callers and grows with every distinct name checked.
        /// </summary>
        private static Dictionary<String,bool> m_idCache = new Dictionary<string,bool>();

        /// <summary>
        /// A single parser instance, reused for every identifier check; it is created on the first
        /// cache miss.
        /// </summary>
        static IntentParser m_nameParser;

        /// <summary>
        /// An identifier is a Language.Identifier by grammar.  Is it a valid Identifier?
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool IsValidIdentifier(String name)
        {
            // Lower-casing with the invariant culture lets "Foo" and "FOO" share one cache entry.
            string nameLower = name.ToLowerInvariant();
            if (m_idCache.ContainsKey( nameLower ))
            {
                return m_idCache[nameLower];
            }
            else
            {
                if (m_nameParser == null)
                {
                    m_nameParser = new IntentParser();
                }

                // A lone underscore, which this file treats as the continuation marker, and any
                // name containing an apostrophe, a comment character, are rejected before parsing.
                // These rejections return without adding a cache entry.
                if ( IntentSourceUtil.streql("_", name) )
                {  return false; }

                if ( name.Contains("'") )
                {  return false; }

                // discard results, just see if it parses
                Boolean isOk = true;
                try
                {
                    // The name is validated by parsing it as a Design name. A ParserException or
                    // a failing result from parseString counts as invalid.
                    isOk = m_nameParser.parseString("\r\nDesign " + name + "\r\nEnd Design\r\n");
                }
                catch (ParserException)
                {
                    isOk = false;
                }
                // Parse success or failure is stored, so later checks of the same name in any case
                // skip the parser.
                m_idCache[nameLower] = isOk;
                return isOk;
            }
        }

        /// <summary>
        /// Upper limit checked by IsValidName. A name of 101 characters is reported as TooLong.
        /// </summary>
        public const int MaxTokenLength = 100;

        #region IsValidVal
        /// <summary>
        /// Carries the reason set by IsValidName. It starts as Valid, and IsValidName assigns a
        /// status only on failure, so a fresh instance still reads Valid after a successful check.
        /// </summary>
        [CLSCompliant(true)]
        public class NameValidationResult
        {
            public enum Status
            {
                Valid,
                Empty,
                EmbeddedSpaces,
                InvalidFirstCharacter,
                InvalidCharacters,
                TooLong,
                Keyword,
                Unknown
            }

            public NameValidationResult()
            {
                _Status = NameValidationResult.Status.Valid;
            }

            private NameValidationResult.Status _Status;

            public NameValidationResult.Status ValidationStatus
            {
                get { return _Status; }
                set { _Status = value; }
            }

            public String StatusDescription
            {
                get 
                {
                    // The resource key is "Status" followed by the enum name; Status.TooLong, for
                    // example, looks up "StatusTooLong".
                    return Autodesk.Intent.Language.Properties.Resources.ResourceManager.GetString("Status" + _Status.ToString());
                }
            }

            public override string  ToString()
            {
                return StatusDescription;
            }
        }

        /// <summary>
        /// Used when the caller does not supply a NameValidationResult
        /// </summary>
        static NameValidationResult unusedNameValidationResult = new NameValidationResult();

        /// <summary>
        /// If false, does not indicate the reason for failure
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool IsValidName(String name)
        {
            // Delegates with the shared instance, so the failure reason is written there and not
            // returned to the caller.
            return IsValidName(name, unusedNameValidationResult);
        }

        /// <summary>
        /// Checks run in order: null or empty gives Empty, more than MaxTokenLength characters
        /// gives TooLong, and a space character gives EmbeddedSpaces. Only then is the name parsed.
        /// A parse failure defaults to InvalidCharacters and becomes Keyword when the name is in
        /// the keyword table, compared in any case.
        /// </summary>
        public static bool IsValidName(String name, NameValidationResult nvr)
        {
            if (String.IsNullOrEmpty(name))
            {
                nvr.ValidationStatus = NameValidationResult.Status.Empty;
                return false;
            }

            if (name.Length > MaxTokenLength)
            {
                nvr.ValidationStatus = NameValidationResult.Status.TooLong;
                return false;
            }

            if (name.Contains(" ")) 
            {
                nvr.ValidationStatus = NameValidationResult.Status.EmbeddedSpaces;
                return false;
            }

            if (IsValidIdentifier(name))
            {
                return true;
            }
            else
            {
                nvr.ValidationStatus = NameValidationResult.Status.InvalidCharacters;
                if (IsKeyword(name))
                {
                    nvr.ValidationStatus = NameValidationResult.Status.Keyword;
                }
                return false;
            }
        }

        #endregion

        #region IsValidParameterName

        /// <summary>
        /// Determine if the name is valid for a parameter name in a Rule/Variable/Method/etc statement
        /// Unkown what (if any) Keywords interfere with this grammar
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool IsValidParameterName(String name)
        {
            // "Design" and "Quantity", in any case, are accepted because findParameterSource
            // handles them specially. Every other name must pass IsValidIdentifier.
            if (streql(name,"Design") || streql(name,"Quantity"))
            { return true; }
            else
            { return IsValidIdentifier(name); }
        }

        #endregion

        #region IsValidNameLiteral

        /// <summary>
        /// Assume name is not quoted.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool IsValidNameLiteral(String name)
        {
            // Accepts a keyword as well as an identifier, so "Rule" is valid here even though
            // IsValidName rejects it when it fails to parse.
            return IsKeyword(name) || IsValidIdentifier(name);
        }

        #endregion

        /// <summary>
        /// uses KeywordValue
        /// </summary> 
        static Dictionary<String, int> m_keywordTable = null;

        /// <summary>
        /// Name must be an unquoted string, case insensitive
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static bool IsKeyword(String name)
        {
            // The table is built on the first call. Its comparer ignores case, so "RULE", "rule"
            // and "elseif" all match. Only the keys matter; every value is 0.
            if (m_keywordTable == null)
            {
                m_keywordTable = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
                m_keywordTable["%%append"] = 0;
                m_keywordTable["%%by"] = 0;
                m_keywordTable["%%collect"] = 0;
                m_keywordTable["%%do"] = 0;
                m_keywordTable["%%for"] = 0;
                m_keywordTable["%%from"] = 0;
                m_keywordTable["%%if"] = 0;
                m_keywordTable["%%in"] = 0;
                m_keywordTable["%%into"] = 0;
                m_keywordTable["%%is"] = 0;
                m_keywordTable["%%loop"] = 0;
                m_keywordTable["%%max_of"] = 0;
                m_keywordTable["%%min_of"] = 0;
                m_keywordTable["%%return"] = 0;
                m_keywordTable["%%sum"] = 0;
                m_keywordTable["%%then"] = 0;
                m_keywordTable["%%to"] = 0;
                m_keywordTable["%%with"] = 0;
                m_keywordTable["and"] = 0;
                m_keywordTable["as"] = 0;
                m_keywordTable["begin"] = 0;
                m_keywordTable["case"] = 0;
                m_keywordTable["catch"] = 0;
                m_keywordTable["child"] = 0;
                m_keywordTable["continue"] = 0;
                m_keywordTable["design"] = 0;
                m_keywordTable["dim"] = 0;
                m_keywordTable["do"] = 0;
                m_keywordTable["each"] = 0;
                m_keywordTable["else"] = 0;
                m_keywordTable["elseIf"] = 0;
                m_keywordTable["end"] = 0;
                m_keywordTable["exit"] = 0;
                m_keywordTable["false"] = 0;
                m_keywordTable["finally"] = 0;
                m_keywordTable["for"] = 0;
                m_keywordTable["function"] = 0;
                m_keywordTable["group"] = 0;
                m_keywordTable["if"] = 0;
                m_keywordTable["in"] = 0;
                m_keywordTable["loop"] = 0;
                m_keywordTable["method"] = 0;
                m_keywordTable["next"] = 0;
                m_keywordTable["node"] = 0;
                m_keywordTable["not"] = 0;
                m_keywordTable["novalue"] = 0;
                m_keywordTable["optional"] = 0;
                m_keywordTable["or"] = 0;
                m_keywordTable["quantity"] = 0;
                m_keywordTable["required"] = 0;
                m_keywordTable["return"] = 0;
                m_keywordTable["rule"] = 0;
                m_keywordTable["select"] = 0;
                m_keywordTable["step"] = 0;
                m_keywordTable["then"] = 0;
                m_keywordTable["to"] = 0;
                m_keywordTable["true"] = 0;
                m_keywordTable["try"] = 0;
                m_keywordTable["until"] = 0;
                m_keywordTable["while"] = 0;
            }
            return m_keywordTable.ContainsKey(name);
        }

        #endregion
    }

}
