/*
 * Parses Intent source text with a GoldParser grammar loaded from an embedded resource and builds
 * an XML document from it. While parsing, the parser calls back once per source line into Peel,
 * which splits the same text into source blocks of lead comment, main source and tail comment, in
 * source order. parseString prepends a CRLF and runs the parse loop. On accept, MergeSources
 * attaches each block as a SourceBlock element to the XML element whose "ord" attribute equals the
 * block's index, and PostParse then rejects duplicate rule names within a Design. The Extract
 * methods recover raw expression text from the block line, the current block or the stored source
 * string.
 */
using System;
using System.Text.RegularExpressions;
using System.Reflection;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using GoldParser;
using GParser = GoldParser.Parser;

using System.Xml;
using System.Text;
using Autodesk.Intent.Language.Properties;

namespace Autodesk.Intent.Language
{
    /// <summary>
    /// The <c>IntentParser</c> class wraps all access to GoldParser.
    /// An instance of the <c>IntentParser</c> is used to create an XML document
    /// representation of the Intent source.
    /// </summary>
    /// <example>
    /// Here is an example of creatating an instance of IntentParser and
    /// invoking the parse.
    /// <code>
    /// String path = @"../../../IntentSnippets/Sample2.source";
    /// StreamReader inputStream = new System.IO.StreamReader(path);
    /// String input = inputStream.ReadToEnd();
    /// inputStream.Close();
    /// IntentParser iparse = new IntentParser();
    /// iparse.parseString(input);
    /// XmlDocument doc = iparse.xmlDoc();
    /// </code>
    /// </example>
    /// 
    /// <see cref="Autodesk.Intent.Language.IntentSourceUtil"/>
    /// <see cref="Autodesk.Intent.Language.ParserStatus"/>
    public class IntentParser
    {
        /// <summary>
        /// Static and shared by all instances: the first constructor loads it, and later instances
        /// reuse it.
        /// </summary>
        private static GoldParser.Grammar m_grammar = null;
        /// <summary>
        /// Created anew by each parseString and owner of the output document, so it is null until
        /// the first parse.
        /// </summary>
        IntentContext m_context;
        /// <summary>
        /// Tracks the line number where the current block of source started for the code being 
        /// parsed. This member is used to help reposition the text cursor to the start of the block
        /// so that a compile error can be iterated.
        /// </summary>
        /// <remarks>
        /// A block is a complete statement in Intent's source language.  Usually it is a single line
        /// but the language grammar allows statement to span a continuation character.
        /// <see cref="ExtractCurrentSourceLines(int, int)"/> is used to pick lines out of the block.
        /// </remarks>
        private int m_curBlockInitialLineNumber;

        #region parser members
        /// <summary>
        /// Parser for the current parse; reset clears it, so the line and token members below mean
        /// something only during or after parseString.
        /// </summary>
        GParser m_parser;
        /// <summary>
        /// Pushes the current token's line and character position; parseString pushes one entry
        /// before the first token is read.
        /// </summary>
        public void PushPostion()
        {
            Postions.Push(new Position(m_parser.TokenLineNumber, m_parser.TokenCharPosition));
        }
        /// <summary>
        /// Returns the latest pushed position; Stack.Pop throws InvalidOperationException when the
        /// stack is empty.
        /// </summary>
        public Position PopPosition()
        {
            return Postions.Pop();
        }
        /// <summary>
        /// Current state of Peel's line classifier; reset starts it at TOP_COMMENT.
        /// </summary>
        PeelState m_peelState;
        /// <summary>
        /// current block: a contiguous run of lines appended to and flushed by Peel
        /// </summary>
        StringBuilder m_curBlock;
        /// <summary>
        /// normal start state, always empty by the time we exit the parser
        /// could have been lead or main if parsing a Design or Function hadn't
        /// started
        /// </summary>
        StringBuilder m_topLeadComment;
        /// <summary>
        /// receives main source of Design or Function, only set at end of same 
        /// </summary>
        StringBuilder m_topMainSource;
        /// <summary>
        /// normal end state, always empty by the time we exit the parser
        /// could have been main or tail if we hadn't finished processing
        /// a Design or Function
        /// </summary>
        StringBuilder m_topTailComment;
        /// <summary>
        /// innner comments
        /// </summary>
        StringBuilder m_leadComment;
        /// <summary>
        /// Staging area for a member's main text; pushSourceBlock copies it into a block and then
        /// clears it.
        /// </summary>
        StringBuilder m_mainSource;
        /// <summary>
        /// Blank and comment lines seen after a short-form rule, held until the next line shows
        /// whether they trail the Design or Node or lead the next member.
        /// </summary>
        StringBuilder m_tailComment;

        /// <summary>
        /// Blocks pushed by Peel in source order; a block's index is the ord value MergeSources
        /// matches against XML elements, so push order must agree with ord numbering.
        /// </summary>
        List<SourceBlock> m_sourceBlocks;
        /// <summary>
        /// Index of the latest Design, Node or Function block, whose tail comment collects end
        /// lines and trailing comments.
        /// </summary>
        int m_curTopIndex;
        /// <summary>
        /// Line where the latest assignment began; ExtractAssignmentExpression makes it relative to
        /// curBlockInitialLineNumber.
        /// </summary>
        int m_lastAssignmentLine;
        /// <summary>
        /// Character offset into SourceString where an Optional parameter starts;
        /// ExtractDefaultExpression consumes it and sets it to -1.
        /// </summary>
        int m_OptionTokenPosition;
        /// <summary>
        /// The m_sourceString member is a copy of the source being parsed,
        /// with a leading newline.
        /// </summary>
        String m_sourceString;

        /// <summary>
        /// Replaced by reset, so positions do not carry over between parses.
        /// </summary>
        private Stack<Position> Postions;

        /// <summary>
        /// Reads the compiled grammar from the manifest resource named after this type's namespace
        /// plus ".Intent3.cgt"; the stream is opened on each construction but the grammar is built
        /// only while the static field is null. Debug.AutoFlush makes Debug listeners flush after
        /// every write, a process-wide setting.
        /// </summary>
        public IntentParser()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            using (Stream stream = assembly.GetManifestResourceStream(GetType().Namespace + ".Intent3.cgt"))
            {
                BinaryReader reader = new BinaryReader(stream);
                if (m_grammar == null)
                    m_grammar = new GoldParser.Grammar(reader);
            }
            reset();
            Debug.AutoFlush = true;
        }

        /// <summary>
        /// The TokenLineNumber is zero-based whereas the LineNumber property is 1-based
        /// as the token appears on the current line after it has been returned - because of
        /// lookahead processing.  The current line is LineNumber - 1 so that your display can
        /// be zero-based as it is in most text editors.
        /// </summary>
        public int currentLine
        {
            get { return m_parser.LineNumber - 1; }
        }

        public int lastAssignmentLine
        {
            get { return m_lastAssignmentLine; }
            set { m_lastAssignmentLine = value; }
        }

        public int curBlockInitialLineNumber
        {
            get
            {
                return m_curBlockInitialLineNumber;
            }
            set
            {
                m_curBlockInitialLineNumber = value;
            }
        }

        #endregion parser members

        public String SourceString
        {
            get { return m_sourceString; }
            set { m_sourceString = value; }
        }

        /// <summary>
        /// Built on first use and shared by all instances, as are the other static regexes below.
        /// </summary>
        static Regex RegexNewline;
        /// <summary>
        /// Returns lines start through end of the current block, counted from 1 and split at CRLF,
        /// without the CRLF that ends line end. Example: block "a\r\nb\r\nc\r\n" with start 2, end
        /// 2: the first match moves curPos to 3, the second match at index 4 arrives with curLine
        /// 2, so Substring(3, 1) gives "b". With end -1 the text runs to src.Length - 1.
        /// </summary>
        public string ExtractCurrentSourceLines(int start, int end)
        {
            if (RegexNewline == null)
                RegexNewline = new Regex("\r\n", RegexOptions.Multiline);

            string src = m_curBlock.ToString();
            int curPos = 0,
                afterEnd = src.Length - 1,
                curLine = 1;
            Match m = RegexNewline.Match(src);
            // A block without CRLF is one line: it is returned whole only for start 1 with end 1
            // or -1, otherwise null.
            if (!m.Success)
            {
                if (start == 1)
                    if (end == 1 || end == -1)
                        return src;
                return null;
            }
            while(m.Success)
            {
                // Each newline passed before line start moves curPos just past it, so curPos ends
                // on the first character of line start.
                if (curLine < start)
                    curPos = m.Index + m.Length;
                m = m.NextMatch();
                ++curLine;
                if (m.Success && curLine == end)
                {
                    afterEnd = m.Index;
                    break;
                }
            }
            return src.Substring(curPos, afterEnd - curPos);
        }
        
        /// <summary>
        /// Replaces the builders, block list and position stack, zeroes the counters and returns
        /// the peel state to TOP_COMMENT, so one instance can parse several sources in turn;
        /// m_context is replaced later by parseString.
        /// </summary>
        private void reset()
        {
            curBlockInitialLineNumber = 0;
            m_parser = null;
            m_curBlock = new StringBuilder();
            m_peelState = PeelState.TOP_COMMENT;
            m_topLeadComment = new StringBuilder();
            m_topMainSource = new StringBuilder();
            m_topTailComment = new StringBuilder();
            m_leadComment = new StringBuilder();
            m_mainSource = new StringBuilder();
            m_tailComment = new StringBuilder();
            m_sourceBlocks = new List<SourceBlock>();
            m_curTopIndex = 0;
            m_OptionTokenPosition = 0;
            Postions = new Stack<Position>();

            m_blockLine = new StringBuilder();

            m_sourceString = null;
        }

        /// <summary>
        /// Empty logging hooks; Conditional("DEBUG") removes calls to them from builds without
        /// DEBUG defined.
        /// </summary>
        [Conditional("DEBUG")]
        static void Log(string text, params object[] args) { }
        [Conditional("DEBUG")]
        static void Log(string text) { }

        /// <summary>
        /// Returns the document of the last parse; m_context exists only after parseString has run.
        /// </summary>
        public XmlDocument xmlDoc()
        {
            return m_context.xmlDoc;
        }
        /// <summary>
        /// Installed as the parser's SourceLineReadCallback, so Peel sees each source line as the
        /// parser reads it, interleaved with token and reduction handling.
        /// </summary>
        private void myReadCallback(GParser parser, Int32 lineStart, Int32 lineLength)
        {
            Peel(parser);
        }
        /// <summary>
        /// Returns true when every '\n' is preceded by '\r'; a '\n' at index 0 or after any other
        /// character returns false, and text with no '\n' returns true. Example: "a\r\nb" gives
        /// true, "a\nb" gives false.
        /// </summary>
        public bool checkNewlines(string source)
        {
            // source to check
            int start = 0;
            // look for newlines
            while (true)
            {
                // next newline
                int n = source.IndexOf('\n', start);

                // if not found, no problem
                if (n == -1) break;

                if (n == 0 || source[n - 1] != '\r')
                    return false;

                // not done yet
                start = n + 1;
            }
            return true;
        }

        /// <summary>
        /// Resets state, parses source and builds the XML document, returning true on accept; every
        /// error message from the parser throws a ParserException or CompilerException instead, so
        /// the loop ends only by return or throw.
        /// </summary>
        public bool parseString(string source)
        {
            reset();

            checkNewlines(source);
            // fortify source with newline at head, make parsing simpler: terminating
            // newlines eliminated by lookahead
            StringBuilder sb = new StringBuilder(source);
            // The prepended CRLF ends up in the first block's lead comment, where MergeSources
            // removes it, and shifts parser line numbers by one, which the error reports below
            // subtract.
            sb.Insert(0, "\r\n");

            // SourceString is exactly the text the parser reads, so the parser's character
            // positions index it directly, as ExtractDefaultExpression needs.
            SourceString = sb.ToString();

            StringReader sr = new System.IO.StringReader(sb.ToString());
            m_parser = new GParser(sr, m_grammar);
            m_parser.TrimReductions = true; // Critical step - Trims the parse tree on reductions

            m_parser.SourceLineReadCallback = myReadCallback;

            // A new context per parse, given this parser and the GoldParser instance; xmlDoc
            // returns its document.
            m_context = new IntentContext(this, m_parser);

            // Seeds the position stack before any token has been read.
            PushPostion();

            for (;;)
            {
                ParseMessage reduction;
                reduction = m_parser.Parse();
                switch (reduction)
                {
                    // Each token and reduction result is stored back as TokenSyntaxNode, so at
                    // Accept the node on top of the token stack is the root of the whole tree.
                    case ParseMessage.TokenRead:
                        // for syntax highlighting
                        // You need the true token value to highlight it accordingly
                        m_parser.TokenSyntaxNode = m_context.GetTokenText();
                        break;
                    case ParseMessage.Reduction:
                        // Build from the bottom-up
                        // Create a node with the Production
                        m_parser.TokenSyntaxNode = m_context.GetTreeNode();
                        break;
                    case ParseMessage.Accept:
                        // Entire tree has been parsed - Accept node is on top of the Token Stack
                        XmlElement root = (XmlElement)m_parser.TokenSyntaxNode;
                        // Source blocks are merged into the tree before it is attached; PostParse
                        // then checks the finished document and can still throw after the tree is
                        // built.
                        MergeSources(root);
                        m_context.xmlDoc.AppendChild(root);

                        XmlDeclaration declaration = m_context.xmlDoc.CreateXmlDeclaration("1.0", "UTF-16", null);
                        m_context.xmlDoc.InsertBefore(declaration, root);
                        PostParse();
                        return true;
                    case ParseMessage.SyntaxError:
                        // Subtracting one from the line cancels the line that parseString
                        // prepended.
                        throw new ParserException(ParserStatus.TokenError, m_parser.TokenLineNumber - 1, m_parser.TokenLinePosition, m_parser.LineText, m_parser.TokenText);
                    case ParseMessage.LexicalError:
                        m_parser.PopInputToken(); //fix a blocking issue in the syntax error recovery
                        throw new ParserException(ParserStatus.SyntaxError, m_parser.LineNumber - 1, m_parser.LinePosition, m_parser.LineText, m_parser.TokenText);
                    case ParseMessage.CommentError:
                        throw new ParserException(ParserStatus.CommentError);
                    case ParseMessage.InternalError:
                        throw new ParserException(ParserStatus.InternalError);
                    case ParseMessage.NotLoadedError:
                        throw new ParserException(ParserStatus.GrammarError);
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// For each Design under the document element, collects its rule names upper-cased and
        /// throws DuplicateRuleName on a repeat, so "Width" and "WIDTH" collide; the list restarts
        /// for each Design, so two Designs may share a rule name.
        /// </summary>
        private void PostParse()
        {
            XmlNodeList Designs = m_context.xmlDoc.DocumentElement.SelectNodes("Design");
            for (int i = 0, n = Designs.Count; i < n; i++)
            {
                XmlNodeList rules = ((XmlElement)Designs.Item(i)).SelectSingleNode("Rules").ChildNodes;
                List<string> ruleNames = new List<string>();
                for (int j = 0, m = rules.Count; j < m; j++)
                {
                    XmlElement rule = (XmlElement)rules.Item(j);
                    string type = rule.Name;
                    string name = rule.GetAttribute("name");
                    if (ruleNames.Contains(name.ToUpper()))
                    {
                        throw new CompilerException(CompilerStatus.DuplicateRuleName, name);
                    }
                    ruleNames.Add(name.ToUpper());
                }
            }
        }

        static Regex RegexChildAs;
        /// <summary>
        /// Returns the type text after "Child name As", taken from the parser's line text if it is
        /// a Child line, else from the block line that holds continued lines; when neither is a
        /// Child line an InternalError is thrown. Example: "Child arm As :Arm," gives ":Arm" after
        /// trimming and dropping one trailing comma.
        /// </summary>
        public string ExtractDesignExpression(string parserLineText)
        {
            if (RegexChildAs == null)
                RegexChildAs = new Regex(@".*Child\s+[^\s]+\s+As\s+", RegexOptions.IgnoreCase);
            string src;
            if (IntentSourceUtil.isChildLine(parserLineText))
                src = parserLineText;
            else
            {
                src = m_blockLine.ToString();
                if (!IntentSourceUtil.isChildLine(src))
                {
                    ParserException ex = new ParserException(ParserStatus.InternalError, m_parser.LineNumber, m_parser.LinePosition, m_curBlock.ToString(), m_parser.TokenText);
                    ex.Context = "attempting to parse Design expression";
                    throw ex;
                }
            }
            Match m = RegexChildAs.Match(src);
            if (m.Success)
            {
                string result = src.Substring(m.Length);
                result = result.Trim();
                int resultLength = result.Length;
                if (result[resultLength - 1] == ',')
                {
                    result = result.Substring(0, resultLength - 1);
                    result = result.Trim();
                }
                return result;
            }
            // Reached when the Child line does not match the pattern; reported with position 0, 0
            // and the given line text.
            throw new ParserException(ParserStatus.SyntaxError, 0, 0, parserLineText, null);
        }
        static Regex RegexQuantity;
        /// <summary>
        /// Returns the text after the last "Quantity =" in the block line: Singleline lets the
        /// greedy .* cross the newlines of continued lines. Example: "Quantity = n + 1" gives "n +
        /// 1"; no match gives "&lt;unknown&gt;".
        /// </summary>
        public string ExtractQuantityExpression()
        {
            if (RegexQuantity == null)
                RegexQuantity = new Regex(@".*Quantity\s*=", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            string src = m_blockLine.ToString();
            Match m = RegexQuantity.Match(src);
            if (m.Success)
                return src.Substring(m.Length).Trim();
            return "<unknown>";
        }

        static Regex RegexAssignment;
        /// <summary>
        /// The pattern runs from a line start to the first '=' with no apostrophe before it, so "x
        /// = a + b" gives "a + b".
        /// </summary>
        public string ExtractAssignmentExpression()
        {
            if (RegexAssignment == null)
                RegexAssignment = new Regex(@"^[^'=]*=", RegexOptions.Multiline);
            string src = m_blockLine.ToString();
            Match m = RegexAssignment.Match(src);
            if (m.Success)
            {
                return src.Substring(m.Length).Trim();
            }
            // This is a line continuation scenario; look in the current block
            int lineno = lastAssignmentLine - curBlockInitialLineNumber;
            string expression = ExtractCurrentSourceLines(lineno + 1, -1);
            m = RegexAssignment.Match(expression);
            if (m.Success)
                expression = expression.Substring(m.Index + m.Length).Trim();
            return expression;
        }

        static Regex RegexOptional;
        public int OptionTokenPosition
        {
            get
            {
                return m_OptionTokenPosition;
            }
            set
            {
                m_OptionTokenPosition = value;
            }
        }
        /// <summary>
        /// Takes the SourceString span from the recorded Optional position up to the current token
        /// and returns what follows "Optional name =", so "Optional width = 10 " gives "10". A
        /// position of -1 means none was recorded since the last call and is an InternalError; the
        /// position is cleared before matching, so each recording serves one call.
        /// </summary>
        public string ExtractDefaultExpression()
        {
            if (RegexOptional == null)
                RegexOptional = new Regex(@".*Optional\s+[^=]+=", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            if (OptionTokenPosition == -1)
                throw new ParserException(ParserStatus.InternalError);

            // Span length: an Optional at offset 40 with the current token at 60 gives the 20
            // characters from offset 40.
            int n = m_parser.TokenCharPosition - OptionTokenPosition;
            string mySource = SourceString;

            string source = mySource.Substring(OptionTokenPosition, n);
            OptionTokenPosition = -1;
            Match m = RegexOptional.Match(source);
            if (m.Success)
                return source.Substring(m.Length).Trim();
            return "<unknown>";
        }

        /// <summary>
        /// Only when the root's first child is a Node, numbers the root's children and, inside the
        /// second child of each, its BasicRule and Child elements in one running sequence. Example:
        /// Node A holding a BasicRule and a Child, then Node B, gives A 0, BasicRule 1, Child 2, B
        /// 3, the same order in which Peel pushes a header and then its members.
        /// </summary>
        private void FixupOrdinals(XmlElement xmlRoot)
        {
            XmlNode node = xmlRoot.FirstChild;
            if (node.Name != "Node")
                return;
            int ordinal = 0;
            foreach (XmlElement rule in xmlRoot.ChildNodes)
            {
                rule.SetAttribute("ord", ordinal.ToString());
                ordinal++;

                foreach (XmlElement child in rule.ChildNodes[1].ChildNodes)
                {
                    switch (child.Name)
                    {
                        case "BasicRule":
                        case "Child":
                            child.SetAttribute("ord", ordinal.ToString());
                            ordinal++;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Attaches Peel's source blocks to the matching elements of the finished tree after ords
        /// are fixed up; without any blocks the tree is left with its ords only.
        /// </summary>
        private void MergeSources(XmlElement xmlRoot)
        {

            FixupOrdinals(xmlRoot);

            if (m_sourceBlocks.Count == 0)
                return;

            // Lines still in m_curBlock after the last top-level end, such as trailing comments,
            // join the latest top-level block's tail.
            m_sourceBlocks[m_curTopIndex].TailComment.Append(m_curBlock);

            // Removes the CRLF that parseString prepended, which Peel collected into the first
            // lead comment.
            m_sourceBlocks[0].LeadComment.Remove(0, "\r\n".Length);

            // Only a Declarations root gets SourceBlock elements.
            if (xmlRoot.Name != "Declarations")
                return;
            // Designs give blocks to their BasicRule, Child, Group and Method members, Nodes only
            // to BasicRule and Child members, and Functions only to themselves.
            XmlNodeList declarations = xmlRoot.ChildNodes;
            for (int i = 0, n = declarations.Count; i < n; i++)
            {
                XmlElement decl = (XmlElement)xmlRoot.ChildNodes[i];
                if (IntentSourceUtil.streql(decl.Name, "Design"))
                {
                    addSourceByOrdinal(decl);
                    XmlElement rules = (XmlElement)decl.SelectSingleNode("Rules");
                    for (int j = 0; j < rules.ChildNodes.Count; j++)
                    {
                        XmlElement rule = (XmlElement)rules.ChildNodes[j];
                        if (IntentSourceUtil.streql(rule.Name, "BasicRule")
                            || IntentSourceUtil.streql(rule.Name, "Child")
                            || IntentSourceUtil.streql(rule.Name, "Group")
                            || IntentSourceUtil.streql(rule.Name, "Method"))
                        {
                            addSourceByOrdinal(rule);
                        }
                    }
                }
                else if (IntentSourceUtil.streql(decl.Name, "Function"))
                    addSourceByOrdinal(decl);
                else if (IntentSourceUtil.streql(decl.Name, "Node"))
                {
                    addSourceByOrdinal(decl);
                    XmlElement rules = (XmlElement)decl.SelectSingleNode("Rules");
                    for (int j = 0; j < rules.ChildNodes.Count; j++)
                    {
                        XmlElement rule = (XmlElement)rules.ChildNodes[j];
                        if (IntentSourceUtil.streql(rule.Name, "BasicRule")
                            || IntentSourceUtil.streql(rule.Name, "Child"))
                        {
                            addSourceByOrdinal(rule);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Appends to e a SourceBlock element of version 3 whose InitialComment, MainSource and
        /// TailComment children hold block ord's texts as CDATA. An ord at or past the block count
        /// throws MergeError, and e needs an ord attribute because Convert.ToInt32 throws
        /// FormatException on the empty string GetAttribute returns for a missing one.
        /// </summary>
        private void addSourceByOrdinal(XmlElement e)
        {
            int i = Convert.ToInt32(e.GetAttribute("ord"));
            if (i >= m_sourceBlocks.Count)
                throw new ParserException(ParserStatus.MergeError, m_parser.TokenLineNumber - 1, m_parser.TokenLinePosition, m_parser.LineText, m_parser.TokenText);
            XmlElement jupiter = m_context.CreateElement("SourceBlock");
            jupiter.SetAttribute("version", "3");
            SourceBlock block = m_sourceBlocks[i];

            XmlElement jf;
            jf = m_context.CreateElement("InitialComment");
            if (block.LeadComment != null)
            {
                XmlCDataSection cf;
                cf = xmlDoc().CreateCDataSection(block.LeadComment.ToString());
                jf.AppendChild(cf);
            }
            jupiter.AppendChild(jf);

            XmlElement ms;
            ms = m_context.CreateElement("MainSource");
            if (block.MainSource != null)
            {
                XmlCDataSection cms;
                cms = xmlDoc().CreateCDataSection(block.MainSource.ToString());
                ms.AppendChild(cms);
            }
            jupiter.AppendChild(ms);

            XmlElement tc = m_context.CreateElement("TailComment");
            if (block.TailComment != null)
            {
                XmlCDataSection cTailComment;
                cTailComment = xmlDoc().CreateCDataSection(block.TailComment.ToString());
                tc.AppendChild(cTailComment);
            }
            jupiter.AppendChild(tc);

            e.AppendChild(jupiter);
        }
        /// <summary>
        /// Copies the three texts into a new block, with null giving empty text, then clears the
        /// non-null sources so the caller's builders start empty for the next block; returns the
        /// new block's index, which is its ordinal.
        /// </summary>
        private int pushSourceBlock(StringBuilder lead, StringBuilder main, StringBuilder tail)
        {
            SourceBlock block = new SourceBlock();
            block.LeadComment = new StringBuilder();
            block.MainSource = new StringBuilder();
            block.TailComment = new StringBuilder();

            copySB(lead, block.LeadComment);
            copySB(main, block.MainSource);
            copySB(tail, block.TailComment);
            if (lead != null)
                lead.Length = 0;
            if (main != null)
                main.Length = 0;
            if (tail != null)
                tail.Length = 0;
            int ret = m_sourceBlocks.Count;
            m_sourceBlocks.Add(block);
            return ret;
        }
        /// <summary>
        /// Replaces to's content with a copy of from's, or empties it when from is null, and
        /// returns to.
        /// </summary>
        private StringBuilder copySB(StringBuilder from, StringBuilder to)
        {
            to.Length = 0;
            if (from != null)
                to.Append(from);
            return to;
        }
        /// <summary>
        /// return the last non-empty line in string builder.
        /// </summary>
        /// <param name="sb"></param>
        /// <returns></returns>
        private string lastLine(StringBuilder sb)
        {
            if (sb.Length < 1)
                return null;

            // addLine adds an unconditional CRLF to the block
            int idx = sb.Length - 1;
            if (sb[idx] == '\n' && sb[idx - 1] == '\r')
                idx -= 2;

            // Example: "a\r\nbc\r\n" skips one trailing CRLF (idx 6 to 4), stops at the '\n' at
            // index 2, and returns "bc\r\n" with its CRLF; an empty builder returns null.
            while (idx >= 0 && sb[idx] != '\n')
                idx--;

            return sb.ToString(idx + 1, sb.Length - (idx + 1));
        }
        /// <summary>
        /// The logical line: continued physical lines joined with their trailing underscore
        /// removed; Peel classifies this text.
        /// </summary>
        StringBuilder m_virtLine;
        /// <summary>
        /// The same lines as read, CRLFs and underscores kept; this is the text that goes into
        /// source blocks.
        /// </summary>
        StringBuilder m_blockLine;
        public string BlockLine
        {
            get
            {
                return m_blockLine.ToString();
            }
        }
        /// <summary>
        /// True when the last line added carries on to the next, either by IntentSourceUtil's test
        /// or because Peel forced it for an unrecognised line.
        /// </summary>
        bool m_isContinued;
        /// <summary>
        /// currentLine at the first physical line of the block line.
        /// </summary>
        int m_blockLineNumber;
        /// <summary>
        /// Appends a source line to the current block line; continuation lines
        /// are joined into the virtual line without their continuation character.
        /// </summary>
        /// <param name="line"></param>
        private void addLine(string line)
        {
            // Example: "a = 1 _\r\n" then "+ 2\r\n": the virtual line trims to "a = 1 _", loses
            // the underscore and becomes "a = 1 + 2\r\n", while the block line keeps both lines.
            // When Peel forced continuation and no underscore ends the virtual line, the new line
            // simply follows the old one's CRLF.
            if (m_isContinued)
            {
                m_blockLine.Append(line);
                string magic = m_virtLine.ToString().TrimEnd(null);
                if (magic[magic.Length - 1] == '_')
                    m_virtLine = new StringBuilder(magic.Remove(magic.Length - 1));
                m_virtLine.Append(line);
            }
            else
            {
                m_blockLine = new StringBuilder(line);
                m_virtLine = new StringBuilder(line);
                m_blockLineNumber = currentLine;
            }
            m_isContinued = IntentSourceUtil.isContinuationLine(line);
        }
        /// <summary>
        /// Sorts each complete logical line into the current source block by m_peelState: top-level
        /// comments, a Design or Node body, a Function, or one of the member forms. Comment and
        /// blank lines are held until the next code line shows whether they trail one block or lead
        /// the next, and finished blocks are pushed in source order. States with no case here, such
        /// as ERROR, leave all later lines unsorted.
        /// </summary>
        private void Peel(GParser parser)
        {
            // A CRLF is added to each line so the blocks rebuilt from lines are CRLF-separated
            // text.
            String text = parser.LineText + "\r\n";
            addLine(text);
            // A line that continues waits until its logical line is complete.
            if (m_isContinued)
                return;
            String virt = m_virtLine.ToString();

            IntentSourceUtil.LineClass yy_lineClass = IntentSourceUtil.classifyLine(virt);
            // True for blank and comment-only logical lines.
            bool yy_error = yy_lineClass == IntentSourceUtil.LineClass.Blank
                            || yy_lineClass == IntentSourceUtil.LineClass.Comment;

            switch (m_peelState)
            {
                case PeelState.TOP_COMMENT:
                    // Comments and blank lines before a declaration build up in m_curBlock.
                    if (yy_error)
                    {
                        m_curBlock.Append(m_blockLine);
                        return;
                    }
                    else if (IntentSourceUtil.isDesignLine(virt) || IntentSourceUtil.isNodeLine(virt))
                    {
                        // A Design or Node header is pushed at once as a top-level block, with the
                        // collected comments as lead and the header line as main source, so it
                        // takes a lower ordinal than its members.
                        copySB(m_curBlock, m_topLeadComment);
                        m_curTopIndex = pushSourceBlock(m_topLeadComment, m_blockLine, null);
                        m_curBlock.Length = 0;

                        // set block line number to include all comments leading-in to Design / Node
                        curBlockInitialLineNumber = m_blockLineNumber;
                        m_peelState = PeelState.DESIGN_NODE;
                        return;
                    }
                    else if (IntentSourceUtil.isFunctionLine(virt))
                    {
                        // A Function is pushed only at its end line, so its comments wait in
                        // m_topLeadComment while its text builds up in m_curBlock from the header.
                        copySB(m_curBlock, m_topLeadComment);
                        copySB(m_blockLine, m_curBlock);

                        // set block line number to include all comments leading-in to Function
                        curBlockInitialLineNumber = m_blockLineNumber;
                        m_peelState = PeelState.FUNCTION;
                        return;
                    }
                    // Any other code at the top level stops the sorting, since ERROR has no case
                    // below.
                    m_peelState = PeelState.ERROR;
                    return;

                case PeelState.FUNCTION:
                    // The whole function, header to end line, becomes the main source of its
                    // block.
                    if (IntentSourceUtil.isEndLine(virt, "Function"))
                    {
                        m_curBlock.Append(m_blockLine);
                        copySB(m_curBlock, m_topMainSource);
                        m_curBlock.Length = 0;
                        m_curTopIndex = pushSourceBlock(m_topLeadComment, m_topMainSource, m_topTailComment);
                        m_peelState = PeelState.TOP_COMMENT;
                        return;
                    }
                    m_curBlock.Append(m_blockLine);
                    return;

                case PeelState.DESIGN_NODE:
                    // An end line right after the header or a long member: any pending comments
                    // and the end line are added to the top-level block's tail.
                    if (IntentSourceUtil.isEndLine(virt, "Design") || IntentSourceUtil.isEndLine(virt, "Node"))
                    {
                        copySB(m_leadComment, m_topTailComment);
                        m_leadComment.Length = 0;
                        m_topTailComment.Append(m_blockLine);
                        m_sourceBlocks[m_curTopIndex].TailComment.Append(m_topTailComment);
                        m_topTailComment.Length = 0;
                        m_peelState = PeelState.TOP_COMMENT;
                        return;
                    }
                    // A comment after a header or a closed member starts an INNER_COMMENT run in
                    // m_curBlock.
                    if (yy_error)
                    {
                        copySB(m_blockLine, m_curBlock);
                        m_peelState = PeelState.INNER_COMMENT;
                        return;
                    }
                    if (IntentSourceUtil.isShortFormRule(virt))
                    {
                        copySB(m_blockLine, m_curBlock);
                        curBlockInitialLineNumber = m_blockLineNumber;
                        m_peelState = PeelState.SHORT_FORM;
                        return;
                    }
                    if (IntentSourceUtil.isRuleLine(virt))
                    {
                        copySB(m_blockLine, m_curBlock);
                        curBlockInitialLineNumber = m_blockLineNumber;
                        m_peelState = PeelState.LONG_FORM;
                        return;
                    }
                    if (IntentSourceUtil.isGroupLine(virt) || IntentSourceUtil.isMethodLine(virt))
                    {
                        copySB(m_blockLine, m_curBlock);
                        curBlockInitialLineNumber = m_blockLineNumber;
                        m_peelState = PeelState.GROUP_METHOD;
                        return;
                    }
                    if (IntentSourceUtil.isChildLine(virt))
                    {
                        copySB(m_blockLine, m_curBlock);
                        curBlockInitialLineNumber = m_blockLineNumber;
                        m_peelState = PeelState.CHILD;
                        return;
                    }
                    // An unrecognised line is treated as continued, so the next line joins it and
                    // the joined logical line is classified again.
                    m_isContinued = true;
                    return;

                case PeelState.INNER_COMMENT:
                    if (yy_error)
                    {
                        m_curBlock.Append(m_blockLine);
                        return;
                    }
                    // At the end line the collected comments plus the end line replace the
                    // top-level block's tail.
                    if (IntentSourceUtil.isEndLine(virt, "Design") || IntentSourceUtil.isEndLine(virt, "Node"))
                    {
                        copySB(m_curBlock, m_topTailComment);
                        m_curBlock.Length = 0;
                        m_topTailComment.Append(m_blockLine);
                        copySB(m_topTailComment, m_sourceBlocks[m_curTopIndex].TailComment);
                        m_topTailComment.Length = 0;
                        m_peelState = PeelState.TOP_COMMENT;
                        return;
                    }
                    // A member start turns the collected comments into its lead comment and
                    // restarts m_curBlock with its header line.
                    if (IntentSourceUtil.isShortFormRule(virt))
                    {
                        copySB(m_curBlock, m_leadComment);
                        copySB(m_blockLine, m_curBlock);
                        curBlockInitialLineNumber = m_blockLineNumber;
                        m_peelState = PeelState.SHORT_FORM;
                        return;
                    }
                    if (IntentSourceUtil.isRuleLine(virt))
                    {
                        copySB(m_curBlock, m_leadComment);
                        copySB(m_blockLine, m_curBlock);
                        curBlockInitialLineNumber = m_blockLineNumber;
                        m_peelState = PeelState.LONG_FORM;
                        return;
                    }
                    if (IntentSourceUtil.isGroupLine(virt) || IntentSourceUtil.isMethodLine(virt))
                    {
                        copySB(m_curBlock, m_leadComment);
                        copySB(m_blockLine, m_curBlock);
                        curBlockInitialLineNumber = m_blockLineNumber;
                        m_peelState = PeelState.GROUP_METHOD;
                        return;
                    }
                    if (IntentSourceUtil.isChildLine(virt))
                    {
                        copySB(m_curBlock, m_leadComment);
                        copySB(m_blockLine, m_curBlock);
                        curBlockInitialLineNumber = m_blockLineNumber;
                        m_peelState = PeelState.CHILD;
                        return;
                    }
                    m_isContinued = true;
                    return;

                case PeelState.SHORT_FORM:
                    // Comments after a short-form rule wait in m_tailComment.
                    if (yy_error)
                    {
                        m_tailComment.Append(m_blockLine);
                        return;
                    }
                    if (IntentSourceUtil.isEndLine(virt, "Design") || IntentSourceUtil.isEndLine(virt, "Node"))
                    {
                        // The pending rule is pushed first; its held comments and the end line
                        // then go to the top-level block's tail.
                        pushSourceBlock(m_leadComment, m_curBlock, null);
                        copySB(m_tailComment, m_topTailComment);
                        m_tailComment.Length = 0;
                        m_topTailComment.Append(m_blockLine);
                        copySB(m_topTailComment, m_sourceBlocks[m_curTopIndex].TailComment);
                        m_topTailComment.Length = 0;
                        m_peelState = PeelState.TOP_COMMENT;
                        return;
                    }
                    // The tests exclude each other in the same priority as in DESIGN_NODE:
                    // short-form rule, then rule, then group or method, then child.
                    bool isBasicRule = IntentSourceUtil.isShortFormRule(virt),
                         isLongRule = !isBasicRule && IntentSourceUtil.isRuleLine(virt),
                         isGroup = !isBasicRule && !isLongRule && (IntentSourceUtil.isGroupLine(virt) || IntentSourceUtil.isMethodLine(virt)),
                         isChild = !isBasicRule && !isLongRule && !isGroup && IntentSourceUtil.isChildLine(virt);
                    // A code line that starts no member belongs to the pending rule: the held
                    // comments and the line are added to its text.
                    if (!(isBasicRule || isLongRule || isGroup || isChild))
                    {
                        m_curBlock.Append(m_tailComment);
                        m_tailComment.Length = 0;
                        m_curBlock.Append(m_blockLine);
                        return;
                    }
                    // A new member closes the pending rule, and comments held between the two
                    // become the new member's lead comment.
                    copySB(m_curBlock, m_mainSource);

                    pushSourceBlock(m_leadComment, m_mainSource, null);

                    copySB(m_blockLine, m_curBlock);
                    curBlockInitialLineNumber = m_blockLineNumber;

                    copySB(m_tailComment, m_leadComment);
                    m_tailComment.Length = 0;
                    if (isBasicRule) { m_peelState = PeelState.SHORT_FORM; return; }
                    if (isLongRule) { m_peelState = PeelState.LONG_FORM; return; }
                    if (isGroup) { m_peelState = PeelState.GROUP_METHOD; return; }
                    if (isChild) { m_peelState = PeelState.CHILD; return; }
                    m_peelState = PeelState.ERROR;
                    return;

                // A Group or Method runs to an End Group or End Method line; after its push,
                // INNER_COMMENT collects what follows.
                case PeelState.GROUP_METHOD:
                    m_curBlock.Append(m_blockLine);
                    if (!(IntentSourceUtil.isEndLine(virt, "Group")
                        || IntentSourceUtil.isEndLine(virt, "Method")))
                        return;
                    copySB(m_curBlock, m_mainSource);
                    m_curBlock.Length = 0;
                    pushSourceBlock(m_leadComment, m_mainSource, null);
                    m_peelState = PeelState.INNER_COMMENT;
                    return;

                // A long-form rule runs to its End Rule line.
                case PeelState.LONG_FORM:
                    m_curBlock.Append(m_blockLine);
                    if (!(IntentSourceUtil.isEndLine(virt, "Rule")))
                        return;
                    copySB(m_curBlock, m_mainSource);
                    m_curBlock.Length = 0;
                    pushSourceBlock(m_leadComment, m_mainSource, null);
                    m_peelState = PeelState.INNER_COMMENT;
                    return;

                // A Child runs to its End Child line.
                case PeelState.CHILD:
                    m_curBlock.Append(m_blockLine);
                    if (IntentSourceUtil.isEndLine(virt, "Child"))
                    {
                        copySB(m_curBlock, m_mainSource);
                        m_curBlock.Length = 0;
                        pushSourceBlock(m_leadComment, m_mainSource, null);
                        m_peelState = PeelState.INNER_COMMENT;
                    }
                    return;
            }
            return;
        }

        /// <summary>
        /// Holds one line and character position pushed by PushPostion.
        /// </summary>
        public class Position
        {
            private int m_line;
            private int m_char;

            public Position(int line, int charPos)
            {
                m_line = line;
                m_char = charPos;
            }
        }

        /// <summary>
        /// States of Peel; ASSIGN, LOOP, BEGIN_END and ERROR have no case in Peel, so lines
        /// arriving in them are not sorted into blocks.
        /// </summary>
        private enum PeelState
        {
            TOP_COMMENT,
            DESIGN_NODE,
            FUNCTION,
            INNER_COMMENT,
            SHORT_FORM,
            LONG_FORM,
            GROUP_METHOD,
            CHILD,
            ASSIGN,
            LOOP,
            BEGIN_END,
            ERROR
        }
    }
}
