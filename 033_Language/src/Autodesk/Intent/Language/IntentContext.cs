/*
 * Turns the reductions of a GoldParser Parser into an XML tree. For each grammar reduction,
 * GetTreeNode reads the rule index and the values already produced for that rule's symbols:
 * treeNode(i) reads a value as an element and Token(i) reads it as a string. It then returns the
 * element built for the reduction. GetTokenText supplies the string values for terminals, trimming
 * quotes or a leading character where needed. The Create* helpers build fixed element shapes, all
 * owned by one XmlDocument, and EnsureList, EnsureBody and RenameElement reshape fragments so the
 * next reduction finds the wrapper it expects. Because reductions run bottom-up, state set by an
 * inner reduction (child design and quantity text, the ordinal counter) is read by an enclosing
 * one.
 */
using System;
using System.Xml;
using System.Text;
using GoldParser;
using System.Collections.Generic;

namespace Autodesk.Intent.Language
{
    /// <summary>
    /// One instance serves one parse: it keeps the engine it reads reductions and tokens from, the
    /// IntentParser it asks for raw source text, and the single document that owns every element it
    /// creates.
    /// </summary>
    public class IntentContext
    {
        /// <summary>
        /// Companion parser used to extract raw source text for parameter values, default values,
        /// quantities and child designs, and to read or record positions such as currentLine,
        /// lastAssignmentLine and OptionTokenPosition.
        /// </summary>
        IntentParser m_IntentParser;
        /// <summary>
        /// Engine whose current reduction (ReductionRule, GetReductionSyntaxNode) drives
        /// GetTreeNode and whose current token (TokenSymbol, TokenText, line and position data)
        /// drives GetTokenText and error reporting.
        /// </summary>
        Parser m_parser;
        /// <summary>
        /// Owner of every node built here; XmlDocument refuses to append nodes created by another
        /// document, so all elements and CDATA sections are created through this one.
        /// </summary>
        XmlDocument m_xmldoc;
        /// <summary>
        /// Counter behind every ord attribute on Child, Function, Group, Method, BasicRule and
        /// mixin lists; each NextOrdinal call hands out a value not given before in this context,
        /// in the order the reductions run.
        /// </summary>
        int m_ordinal;
        Stack<int> m_SourceLine;
        /// <summary>
        /// Raw text of a child's design expression, set by the child-design reduction and read,
        /// then reset to null, by the enclosing child-rule reduction that runs after it.
        /// </summary>
        string m_childDesignSource;
        /// <summary>
        /// Raw text of a child's quantity expression, set by the quantity reduction and read, then
        /// reset to null, by CreateChild, but only when that child has a quantity expression.
        /// </summary>
        string m_childQuantitySource;

        /// <summary>
        /// Starts with an empty document and ordinal 0. No document element is created here, so
        /// DocumentElement stays null until a root is added, and the stream reductions in
        /// GetTreeNode need that root.
        /// </summary>
        public IntentContext(IntentParser iParser, Parser parser)
        {
            m_IntentParser = iParser;
            m_parser = parser;
            m_xmldoc = new XmlDocument();
            // Whitespace is kept as given when this document is loaded or saved rather than being
            // dropped or re-indented.
            m_xmldoc.PreserveWhitespace = true;
            m_ordinal = 0;
            m_SourceLine = new Stack<int>(10);
        }

        /// <summary>
        /// Gives callers the document so they can add the root element and read the finished tree.
        /// </summary>
        public XmlDocument xmlDoc
        {
            get { return m_xmldoc; }
        }

        /// <summary>
        /// Post-increment: returns the current value and then advances it, so the first call gives
        /// 0, the second 1, and so on.
        /// </summary>
        public int NextOrdinal()
        {
            return m_ordinal++;
        }

        bool NotNull(Object n)
        {
            return true;
        }

        int pushSourceLineNumber()
        {
            m_SourceLine.Push(m_parser.LineNumber - 1); // Gold Parser starts at line 1. 
            return m_SourceLine.Peek();
        }

        int popSourceLineNumber()
        {
            return m_SourceLine.Pop();
        }

        /// <summary>
        /// Rejects an annotation list that repeats a name, ignoring case. Names are compared after
        /// ToUpperInvariant, so entries named Label and LABEL collide and raise DuplicateSlot. A
        /// list with exactly one entry returns at once, and an empty list passes because the loop
        /// never runs. Every entry must carry a name attribute; the annotation-entry reduction sets
        /// one through CreateAssignment.
        /// </summary>
        void CheckAnnotationBlock(XmlNode annots)
        {
            List<string> names = new List<string>();
            int count = annots.ChildNodes.Count;

            if (count == 1)
                return;

            string name;

            foreach (XmlNode entry in annots.ChildNodes)
            {
                name = entry.Attributes["name"].Value;

                if (names.Contains(name.ToUpperInvariant()))
                    throw new ParserException((ParserStatus)ErrorID.DuplicateSlot, m_parser.TokenLineNumber - 1, 0, null, name);

                names.Add(name.ToUpperInvariant());
            }
        }

        /// <summary>
        /// Wraps an argument expression in ActualArg. The name attribute is set only for named
        /// arguments (ID := expr), so positional arguments carry no name.
        /// </summary>
        XmlElement CreateActualArg(XmlNode expr, string ID)
        {
            NotNull(expr);
            XmlElement actual = CreateElement("ActualArg");

            if (ID != null)
                actual.SetAttribute("name", ID);

            actual.AppendChild(expr);

            return actual;
        }

        /// <summary>
        /// Flattens the reference chain to a dotted target name; ID elements a and b give an
        /// assignment named a.b.
        /// </summary>
        XmlElement CreateAssignment(XmlElement dotChain, XmlNode expr, string source)
        {
            string ID = stringFromDotChain(dotChain);
            return CreateAssignment(ID, expr, source);
        }

        /// <summary>
        /// Produces Assignment with the target name, the value expression as first child and, when
        /// source is given, the raw source text as a following CDATA section. Parameter lines pass
        /// that text; statement assignments and annotation entries pass null.
        /// </summary>
        XmlElement CreateAssignment(string ID, XmlNode expr, string source)
        {
            NotNull(ID);
            NotNull(expr);
            XmlElement assign = CreateElement("Assignment");

            assign.SetAttribute("name", ID);
            assign.AppendChild(expr);

            if (source != null)
            {
                XmlCDataSection wrapper = this.xmlDoc.CreateCDataSection(source);
                assign.AppendChild(wrapper);
            }

            return assign;
        }

        /// <summary>
        /// Wraps a Begin ... End statements block so it can stand where an expression is expected.
        /// </summary>
        XmlElement CreateBeginEnd(XmlNode body)
        {
            NotNull(body);
            XmlElement begEnd = CreateElement("BeginEnd");

            begEnd.AppendChild(body);

            return begEnd;
        }

        /// <summary>
        /// Operands are positional: left first, right second, with op holding the operator text.
        /// For example, a - b gives BinaryExpr op=- with a then b as children.
        /// </summary>
        XmlElement CreateBinaryExpression(string op, XmlNode leftexpr, XmlNode rightexpr)
        {
            NotNull(op);
            NotNull(leftexpr);
            NotNull(rightexpr);
            XmlElement binExpr = CreateElement("BinaryExpr");

            binExpr.SetAttribute("op", op);
            binExpr.AppendChild(leftexpr);
            binExpr.AppendChild(rightexpr);

            return binExpr;
        }

        /// <summary>
        /// Serves both catch blocks and the finally block. The finally reduction passes the name
        /// Finally, and CreateTryBlock later renames that element to Finally.
        /// </summary>
        XmlElement CreateCatch(string ID, XmlElement body)
        {
            NotNull(ID);
            NotNull(body);
            XmlElement catchE = CreateElement("Catch");

            catchE.SetAttribute("name", ID);
            catchE.AppendChild(body);

            return catchE;
        }

        /// <summary>
        /// Builds Child in a fixed child order: optional flags, the Design wrapper, an optional
        /// Quantity, optional annotations, then the parameter list. Each child takes a fresh ord.
        /// </summary>
        XmlElement CreateChild(string ID, XmlNode flags, XmlElement design, XmlNode quanexpr, XmlNode annots, XmlNode paramlist)
        {
            NotNull(ID);
            NotNull(design);
            NotNull(paramlist);

            XmlElement child = CreateElement("Child");

            child.SetAttribute("name", ID);
            child.SetAttribute("ord", NextOrdinal().ToString());

            if (flags != null)
                child.AppendChild(flags);

            child.AppendChild(design); /* Mixins */

            // The Quantity holds the parsed expression followed by its raw text. That text was
            // stored in m_childQuantitySource by the quantity reduction earlier in the same
            // bottom-up parse, and the field is then cleared so the text is used once.
            if (quanexpr != null)
            {
                XmlElement quan = CreateElement("Quantity");
                quan.AppendChild(quanexpr);

                XmlCDataSection wrapper = this.xmlDoc.CreateCDataSection(m_childQuantitySource);
                quan.AppendChild(wrapper);
                m_childQuantitySource = null;

                child.AppendChild(quan);
            }

            if (annots != null)
                child.AppendChild(annots);

            child.AppendChild(paramlist);

            return child;
        }

        XmlElement CreateDebug()
        {
            return CreateElement("Debug");
        }

        /// <summary>
        /// Builds Design from its mixin list, annotations and rules. It first refuses, with
        /// RecursiveMixinisation, any mixin whose name matches the design's own name as judged by
        /// IntentSourceUtil.streql.
        /// </summary>
        XmlElement CreateDesign(string ID, XmlElement mixins, XmlNode annots, XmlNode rules)
        {
            NotNull(ID);
            NotNull(mixins);

            XmlElement design = CreateElement("Design");

            design.SetAttribute("name", ID);

            XmlNodeList mixinList = mixins.ChildNodes;

            // Each child of the mixin list is cast to XmlElement and read for its name attribute.
            foreach (XmlElement mixin in mixinList)
            {
                string compName = mixin.GetAttribute("name");

                if (IntentSourceUtil.streql(compName, ID))
                {
                    // The line comes from the line attribute that the non-empty mixin reduction
                    // stamps on the list. The empty mixin list has no children, so this branch
                    // never runs for it and its missing line attribute is never converted.
                    string lineNumAttr = mixins.GetAttribute("line");
                    throw new ParserException((ParserStatus)ErrorID.RecursiveMixinisation, Convert.ToInt32(lineNumAttr), 0, String.Empty, compName);
                }
            }

            // Appending moves the mixin list into the design. The design's ord is copied from the
            // list, whose ord was taken when the mixins were reduced, so a design is ordered by
            // where its mixin clause was reduced rather than by when the whole design finished.
            design.AppendChild(mixins);
            design.SetAttribute("ord", mixins.GetAttribute("ord"));

            if (annots != null)
                design.AppendChild(annots);

            if (rules != null)
                design.AppendChild(rules);

            return design;
        }

        /// <summary>
        /// blockName records the keyword that opened the loop (Do or While), and testType records
        /// whether the test is While or Until. isTop is written as True when the test runs before
        /// the body and False when it runs after. Children are the test, then the statements.
        /// </summary>
        XmlElement CreateDoWhile(string whileuntil, XmlElement testexpr, XmlElement stmts, bool isTopTest, string blockName)
        {
            NotNull(whileuntil);
            NotNull(testexpr);
            NotNull(stmts);
            XmlElement doWhile = CreateElement("DoWhile");

            doWhile.SetAttribute("blockName", blockName);
            doWhile.SetAttribute("testType", whileuntil);
            doWhile.SetAttribute("isTop", isTopTest.ToString());

            doWhile.AppendChild(testexpr);
            doWhile.AppendChild(stmts);

            return doWhile;
        }

        /// <summary>
        /// Single factory for elements, so every node belongs to m_xmldoc. It is public so other
        /// code can build nodes that will later be appended into this tree.
        /// </summary>
        public XmlElement CreateElement(string name)
        {
            return this.xmlDoc.CreateElement(name);
        }

        /// <summary>
        /// Covers Exit, Continue and Return. type holds the keyword and clause holds the block
        /// kind, so Exit For gives type Exit and clause For; Return instead carries its value
        /// expression as a child.
        /// </summary>
        XmlElement CreateExitCont(string exitcont, string clause, XmlElement expr)
        {
            NotNull(exitcont);
            XmlElement exitConst = CreateElement("ExitCont");

            exitConst.SetAttribute("type", exitcont);

            if (clause != null)
                exitConst.SetAttribute("clause", clause);

            if (expr != null)
                exitConst.AppendChild(expr);

            return exitConst;
        }

        /// <summary>
        /// A missing body becomes an empty Statements element, so a ForEach always has two
        /// children: the list expression, then the body.
        /// </summary>
        XmlElement CreateForEach(string var, XmlElement listexpr, XmlElement stmts, string var2)
        {
            NotNull(var);
            NotNull(listexpr);

            XmlElement forEach = CreateElement("ForEach");

            forEach.SetAttribute("name", var);
            forEach.AppendChild(listexpr);

            if (stmts == null)
                forEach.AppendChild(CreateElement("Statements"));
            else
                forEach.AppendChild(stmts);

            return forEach;
        }

        /// <summary>
        /// RestArg=t marks the ellipsis parameter. The Type is always the first child. A default
        /// value adds its expression and then a CDATA section holding that expression's source
        /// text.
        /// </summary>
        XmlElement CreateFormalArg(string ID, XmlNode type, XmlNode expr, bool isRest, string optionalSource)
        {
            NotNull(ID);
            NotNull(type);

            XmlElement formal = CreateElement("FormalArg");

            formal.SetAttribute("name", ID);

            if (isRest)
                formal.SetAttribute("RestArg", "t");

            formal.AppendChild(type);

            if (expr != null)
            {
                formal.AppendChild(expr);

                XmlCDataSection wrapper = this.xmlDoc.CreateCDataSection(optionalSource);
                formal.AppendChild(wrapper);
            }

            return formal;
        }

        /// <summary>
        /// Children are from, to, step and body, in that order. The step is supplied even without a
        /// Step clause, because the empty-step reduction returns a literal Integer 1.
        /// </summary>
        XmlElement CreateForNext(string var, XmlElement fromexpr, XmlElement toexpr, XmlElement step, XmlElement stmts, string var2)
        {
            NotNull(var);
            NotNull(fromexpr);
            NotNull(toexpr);
            NotNull(step);

            XmlElement forNext = CreateElement("ForNext");

            forNext.SetAttribute("name", var);
            forNext.AppendChild(fromexpr);
            forNext.AppendChild(toexpr);
            forNext.AppendChild(step);

            if (stmts == null)
                forNext.AppendChild(CreateElement("Statements"));
            else
                forNext.AppendChild(stmts);

            return forNext;
        }

        /// <summary>
        /// Arguments are optional; when present they are the ActualArgs list produced by the
        /// argument-set reduction.
        /// </summary>
        XmlElement CreateFunCall(string ID, XmlNode args)
        {
            NotNull(ID);
            XmlElement funCall = CreateElement("FunCall");

            funCall.SetAttribute("name", ID);

            if (args != null)
                funCall.AppendChild(args);

            return funCall;
        }

        /// <summary>
        /// Function children are the formal arguments, the Type, optional annotations and a Body.
        /// EnsureBody turns a statements list, a single expression or null into that Body.
        /// </summary>
        XmlElement CreateFunction(string ID, XmlNode args, XmlNode type, XmlNode annots, XmlElement body)
        {
            NotNull(ID);
            NotNull(args);
            NotNull(type);
            XmlElement function = CreateElement("Function");

            function.SetAttribute("name", ID);
            function.SetAttribute("ord", NextOrdinal().ToString());
            function.AppendChild(args);
            function.AppendChild(type);

            if (annots != null)
                function.AppendChild(annots);

            function.AppendChild(EnsureBody(body));

            return function;
        }

        /// <summary>
        /// Group children are the given parameters, optional annotations and a Body normalised by
        /// EnsureBody; like other rule kinds it takes a fresh ord.
        /// </summary>
        XmlElement CreateGroup(string ID, XmlNode givens, XmlNode annots, XmlElement body)
        {
            NotNull(ID);
            NotNull(givens);

            XmlElement group = CreateElement("Group");

            group.SetAttribute("name", ID);
            group.SetAttribute("ord", NextOrdinal().ToString());
            group.AppendChild(givens);

            if (annots != null)
                group.AppendChild(annots);

            group.AppendChild(EnsureBody(body));

            return group;
        }

        /// <summary>
        /// Basic leaf for identifiers. Some reductions also use it to carry a keyword or operator,
        /// which later reductions read back from its name attribute.
        /// </summary>
        XmlElement CreateIDNode(string ID)
        {
            NotNull(ID);
            XmlElement idNode = CreateElement("ID");

            idNode.SetAttribute("name", ID);

            return idNode;
        }

        /// <summary>
        /// The expression form needs all three parts, placed as condition, then-value and
        /// else-value children.
        /// </summary>
        XmlElement CreateIfExpression(XmlNode ifexpr, XmlNode thenexpr, XmlNode elseexpr)
        {
            NotNull(ifexpr);
            NotNull(thenexpr);
            NotNull(elseexpr);

            XmlElement ifE = CreateElement("If_Expr");

            ifE.AppendChild(ifexpr);
            ifE.AppendChild(thenexpr);
            ifE.AppendChild(elseexpr);

            return ifE;
        }

        /// <summary>
        /// The statement form treats else as optional. An ElseIf arrives here as another
        /// If_Statement in the else slot.
        /// </summary>
        XmlElement CreateIfStatement(XmlNode ifexpr, XmlNode thenexpr, XmlNode elseexpr)
        {
            NotNull(ifexpr);
            NotNull(thenexpr);

            XmlElement ifS = CreateElement("If_Statement");

            ifS.AppendChild(ifexpr);
            ifS.AppendChild(thenexpr);

            if (elseexpr != null)
                ifS.AppendChild(elseexpr);

            return ifS;
        }

        /// <summary>
        /// Node holds its reference chain and, when present, its rules.
        /// </summary>
        XmlElement CreateIntentNode(XmlElement refChain, XmlElement rules)
        {
            NotNull(refChain);
            XmlElement node = CreateElement("Node");

            node.AppendChild(refChain);

            if (rules != null)
                node.AppendChild(rules);

            return node;
        }


        XmlElement CreateSourceFragment(string source, int lineNo, int charPos)
        {
            XmlElement frag = CreateElement("SourceFragment");

            frag.SetAttribute("line", lineNo.ToString());
            frag.SetAttribute("char", charPos.ToString());

            string trimmedSource = source.Replace("\"\"", "\"");
            XmlCDataSection wrapper = this.xmlDoc.CreateCDataSection(trimmedSource);
            frag.AppendChild(wrapper);

            return frag;
        }

        /// <summary>
        /// String literals go into a CDATA section with each doubled quote collapsed to one, so
        /// a""b becomes a"b. Every other type keeps the token text unchanged in a value attribute.
        /// The match on String is exact and case-sensitive.
        /// </summary>
        XmlElement CreateLiteralExpression(string value, string type)
        {
            NotNull(value);
            NotNull(type);
            XmlElement literal = CreateElement("LiteralExpr");

            literal.SetAttribute("type", type);

            if (type == "String")
            {
                string trimmedStr = value.Replace("\"\"", "\"");
                XmlCDataSection wrapper = this.xmlDoc.CreateCDataSection(trimmedStr);
                literal.AppendChild(wrapper);
            }
            else
                literal.SetAttribute("value", value);

            return literal;
        }

        /// <summary>
        /// type names the loop-clause form, var is set only for forms that name a variable, and up
        /// to three expressions follow in source order, with the first always present.
        /// </summary>
        XmlElement CreateLoopClause(string clause, string var, XmlElement expr1, XmlElement expr2, XmlElement expr3)
        {
            NotNull(clause);
            NotNull(expr1);

            XmlElement loopClause = CreateElement("LoopClause");

            loopClause.SetAttribute("type", clause);

            if (var != null)
                loopClause.SetAttribute("var", var);

            loopClause.AppendChild(expr1);

            if (expr2 != null)
                loopClause.AppendChild(expr2);

            if (expr3 != null)
                loopClause.AppendChild(expr3);

            return loopClause;
        }

        /// <summary>
        /// Method children are optional flags, the formal arguments, the Type, optional annotations
        /// and a Body normalised by EnsureBody; it takes a fresh ord.
        /// </summary>
        XmlElement CreateMethod(string ID, XmlNode flags, XmlNode args, XmlNode type, XmlNode annots, XmlElement body)
        {
            NotNull(ID);
            NotNull(args);
            NotNull(type);

            XmlElement method = CreateElement("Method");

            method.SetAttribute("name", ID);
            method.SetAttribute("ord", NextOrdinal().ToString());

            if (flags != null)
                method.AppendChild(flags);

            method.AppendChild(args);
            method.AppendChild(type);

            if (annots != null)
                method.AppendChild(annots);

            method.AppendChild(EnsureBody(body));

            return method;
        }

        /// <summary>
        /// The type name is flattened with stringFromDotChain (ID elements a and b give a.b), and
        /// the argument list becomes the only child.
        /// </summary>
        XmlElement CreateNewExpression(XmlElement typeName, XmlElement arglist)
        {
            string id = stringFromDotChain(typeName);

            XmlElement newE = CreateElement("NewExpr");

            newE.SetAttribute("name", id);
            newE.AppendChild(arglist);

            return newE;
        }

        /// <summary>
        /// BasicRule gets flags, Type and annotations, then a body that depends on form and value.
        /// The long form always gets a Body, empty if body is null. The short form with a value
        /// gets Body/Assignment[name=ID]/value. The short form without a value, as the reduction
        /// passing null produces, gets no Body at all.
        /// </summary>
        XmlElement CreateRule(string ID, XmlNode flags, XmlNode type, XmlNode annots, XmlElement body, bool isShortForm)
        {
            NotNull(ID);
            NotNull(type);

            XmlElement rule = CreateElement("BasicRule");

            rule.SetAttribute("name", ID);
            rule.SetAttribute("ord", NextOrdinal().ToString());

            if (flags != null)
                rule.AppendChild(flags);

            rule.AppendChild(type);

            if (annots != null)
                rule.AppendChild(annots);

            // The value is wrapped in an Assignment to the rule's own name, so the rule body sets
            // the rule from that expression.
            if (isShortForm && body != null)
            {
                XmlElement assign = CreateAssignment(ID, body, null);
                rule.AppendChild(EnsureBody(assign));
            }
            else if (!isShortForm || body != null)
                rule.AppendChild(EnsureBody(body));

            return rule;
        }

        XmlElement CreateSelect(XmlElement testExpr, XmlElement cases)
        {
            NotNull(testExpr);
            NotNull(cases);

            XmlElement slct = CreateElement("SelectStatement");

            slct.AppendChild(testExpr);
            slct.AppendChild(cases);

            return slct;
        }

        /// <summary>
        /// The default case has no match list and is flagged with the Else attribute. Other cases
        /// have the CaseExprs list first, then the body.
        /// </summary>
        XmlElement CreateSelectCase(XmlElement matchList, XmlElement body, XmlElement ignore)
        {
            NotNull(body);

            XmlElement slct = CreateElement("SelectCase");

            if (matchList == null)
                slct.SetAttribute("Else", "1"); //arbitrary - note that if you specify "Else = false", it will evaluate to false anyway..
            else
                slct.AppendChild(matchList);

            slct.AppendChild(body);

            return slct;
        }

        /// <summary>
        /// Catches are normalised to a Catches list, so a single Catch gets wrapped. The finally
        /// part, built as a Catch named Finally, is renamed to a Finally element that keeps its
        /// name attribute and children.
        /// </summary>
        XmlElement CreateTryBlock(XmlElement body, XmlElement catches, XmlElement final)
        {
            NotNull(body);

            XmlElement tryE = CreateElement("Try");

            tryE.AppendChild(body);

            if (catches != null)
            {
                XmlElement catchs = EnsureList(catches, "Catches");
                tryE.AppendChild(catchs);
            }

            if (final != null)
            {
                XmlElement fin = RenameElement(final, "Finally");
                tryE.AppendChild(fin);
            }

            return tryE;
        }

        /// Just used to convert a reference chain into an escaped name string
        string stringFromDotChain(XmlNode typeNode)
        {
            // For example, an ID_List holding IDs Foo and Bar yields Foo.Bar, and an empty list
            // yields an empty string. A child that is not an element, or that lacks a name
            // attribute, throws.
            StringBuilder dotChain = new StringBuilder();

            foreach (XmlElement id in typeNode.ChildNodes)
            {
                // The first thing will not be a dot, but everything thereafter is
                if (dotChain.Length > 0)
                    dotChain.Append(".");

                // All of the children here should be 'ID' elements
                dotChain.Append(id.Attributes["name"].Value);
            }

            return dotChain.ToString();
        }

        /// <summary>
        /// Stores the whole dotted chain as one name string, so Foo.Bar becomes Type name=Foo.Bar.
        /// </summary>
        XmlElement CreateType(XmlElement typeNode)
        {
            XmlElement type = CreateElement("Type");
            string formattedName = stringFromDotChain(typeNode);

            type.SetAttribute("name", formattedName);

            return type;
        }

        /// <summary>
        /// Used where the name is already a plain string, such as the default Any type.
        /// </summary>
        XmlElement CreateType(string typeString)
        {
            XmlElement type = CreateElement("Type");

            type.SetAttribute("name", typeString);

            return type;
        }

        /// <summary>
        /// op holds the operator text (not or -), and the operand is the only child.
        /// </summary>
        XmlElement CreateUnaryExpression(string op, XmlNode expr)
        {
            NotNull(op);
            NotNull(expr);

            XmlElement unExpr = CreateElement("UnaryExpr");

            unExpr.SetAttribute("op", op);
            unExpr.AppendChild(expr);

            return unExpr;
        }

        /// <summary>
        /// VarDec holds the name, the Type and, when the declaration has an initialiser, the
        /// initial value expression.
        /// </summary>
        XmlElement CreateVarDec(string ID, XmlNode type, XmlNode expr)

        {
            NotNull(ID);
            NotNull(type);
            XmlElement varDec = CreateElement("VarDec");

            varDec.SetAttribute("name", ID);
            varDec.AppendChild(type);

            if (expr != null)
                varDec.AppendChild(expr);

            return varDec;
        }

        /// <summary>
        /// Normalises a rule body to one Body element. Null becomes an empty Body, an existing Body
        /// is returned as is, and a lowercase statements list is renamed with its children kept. A
        /// single expression, reference chain or assignment is wrapped. Any other element name
        /// yields an empty Body, and the passed node is not attached.
        /// </summary>
        XmlElement EnsureBody(XmlElement node)
        {
            XmlElement body = null;

            if (node == null)
                body = CreateElement("Body");
            else if (node.Name == "Body")
                body = node;
            else if (node.Name == "statements")
                body = RenameElement(node, "Body");
            else if (node.Name == "LiteralExpr"
                || node.Name == "BinaryExpr"
                || node.Name == "FunCall"
                || node.Name == "If_Expr"
                || node.Name == "UnaryExpr"
                || node.Name == "ExprList"
                || node.Name == "RefChain"
                || node.Name == "Assignment")
            {
                body = CreateElement("Body");
                body.AppendChild(node);
            }
            else
            {
                Log("Unimplemented body type in EnsureBody: " + node.Name);
                body = CreateElement("Body");
            }

            return body;
        }

        /// <summary>
        /// This function ensures that the passed list is a list of the type specified in the passed element name.
        /// If it is (or items), then it will return the same list.
        /// If null was specified, it will just create the empty list.
        /// Otherwise, it will convert the list into the specified type.
        /// </summary>
        XmlElement EnsureList(XmlElement e, string eName)
        {
            // A non-matching element is wrapped as the single child of a new list rather than
            // rebuilt, so EnsureList(Catch, Catches) gives Catches containing that Catch. If e
            // already had a parent, AppendChild moves it out of there.
            if (e == null)
                return CreateElement(eName);

            if (e.Name != eName)
            {
                XmlElement newE = CreateElement(eName);
                newE.AppendChild(e);
                return newE;
            }
            else
                return e;
        }

        /// <summary>
        /// A single-segment name passes only if IntentSourceUtil.streql matches it to one of the
        /// built-in names listed below; any other single segment fails. A multi-segment name such
        /// as Foo.Bar is valid only when AssemblyLoader.GetType returns a type for the whole dotted
        /// string.
        /// </summary>
        bool isValidTypeName(XmlNode typeName)
        {
            string typeString = stringFromDotChain(typeName);

            if (typeName.ChildNodes.Count == 1)
            {
                if (IntentSourceUtil.streql(typeString, "Any"))
                    return true;

                if (IntentSourceUtil.streql(typeString, "Boolean"))
                    return true;

                if (IntentSourceUtil.streql(typeString, "Frame"))
                    return true;

                if (IntentSourceUtil.streql(typeString, "Integer"))
                    return true;

                if (IntentSourceUtil.streql(typeString, "List"))
                    return true;

                if (IntentSourceUtil.streql(typeString, "Name"))
                    return true;

                if (IntentSourceUtil.streql(typeString, "Number"))
                    return true;

                if (IntentSourceUtil.streql(typeString, "Part"))
                    return true;

                if (IntentSourceUtil.streql(typeString, "Point"))
                    return true;

                if (IntentSourceUtil.streql(typeString, "String"))
                    return true;

                if (IntentSourceUtil.streql(typeString, "Vector"))
                    return true;

                if (IntentSourceUtil.streql(typeString, "User"))
                    return true;

                return false;
            }
            else
            {
                Type t = AssemblyLoader.GetType(typeString, false, true);

                return (t != null); // done
            }
        }

        void Log(string text)
        {
            // This gets around QAC 3201 warning.  We don't want ot write anything in the log unless we implement it,
            // and clearly we can't just comment out this function.  You have been warned.
            text = text.Replace("\n", Environment.NewLine);
        }

        /// <summary>
        /// Element names cannot be changed in place, so a new element is built and everything is
        /// moved onto it. Each loop takes the first attribute or child off e, so it ends once e is
        /// empty. If e was in a tree, the new element takes its place and e is left detached and
        /// empty. A call with the same name returns e itself.
        /// </summary>
        XmlElement RenameElement(XmlElement e, string newName)
        {
            string oldName = e.Name;

            if (oldName == newName)
                return e;

            XmlElement newE = CreateElement(newName);

            while (e.HasAttributes)
                newE.SetAttributeNode(e.RemoveAttributeNode(e.Attributes[0]));

            while (e.HasChildNodes)
                newE.AppendChild(e.FirstChild);

            if (e.ParentNode != null)
                e.ParentNode.ReplaceChild(newE, e);

            return newE;
        }

        /// <summary>
        /// Runs once per reduction and switches on the reduction rule index. It builds the element
        /// for that reduction from the reduction's values, read by position with treeNode and
        /// Token. The stream rules append the finished file to the document element instead, and
        /// they, like any rule index not handled here, return null.
        /// </summary>
        public XmlNode GetTreeNode()
        {
            XmlElement createdNode = null;

            // form: <source>*
            switch ((RuleConstants)m_parser.ReductionRule.Index)
            {
                 case RuleConstants.RULE_STREAM:                    /* <Stream> ::= <SourceFile> */
                    // Needs xmlDoc to have a document element already; the constructor does not
                    // create one.
                    xmlDoc.DocumentElement.AppendChild(treeNode(0));
                    break;

                case RuleConstants.RULE_STREAM2:                    /* <Stream> ::= <Stream> <SourceFile> */
                    xmlDoc.DocumentElement.AppendChild(treeNode(0));
                    break;

                case RuleConstants.RULE_SOURCEFILE:                /* <SourceFile> ::= <SourceDeclarations> */
                    return treeNode(1);

                case RuleConstants.RULE_SOURCEDECLARATIONS:        /* <SourceDeclarations> ::= <SourceFlags> Design UDType ID ';' <Nodes> */
                case RuleConstants.RULE_SOURCEDECLARATIONS2:       /* <SourceDeclarations> ::= <SourceFlags> Design ID ';' <Nodes> */
                    // Moves the first value to the front of the declarations element, so it
                    // precedes the nodes.
                    treeNode(1).PrependChild(treeNode(0));
                    return treeNode(1);

                case RuleConstants.RULE_SOURCEDECLARATIONS3:       /* <SourceDeclarations> ::= ';' <Nodes> */ /* huh?!! */
                    return CreateElement("Declarations");

                // form: (<Nodes> ';')?
                case RuleConstants.RULE_MODELFILE:                 /* <ModelFile> ::= <Nodes> */
                    return EnsureList(treeNode(1), "Declarations");

                case RuleConstants.RULE_NODES:                     /* <Nodes> ::= <Nodes> ';' <Node> */
                    createdNode = EnsureList(treeNode(1), "Declarations");
                    createdNode.PrependChild(treeNode(0));
                    return createdNode;

                case RuleConstants.RULE_NODES2:                    /* <Nodes> ::= <Node> */
                    return EnsureList(treeNode(0), "Declarations");

                // form <flags>?
                case RuleConstants.RULE_FLAGS:                     /* <Flags> ::= ID <Flags> */
                    // The first time, the trailing value is not yet a Flags list, so a new Flags
                    // takes it and the current ID is put before it. Later reductions prepend into
                    // the existing list.
                    if (treeNode(1).Name != "Flags")
                    {
                        XmlElement flagsNew = CreateElement("Flags");
                        flagsNew.AppendChild(treeNode(1));
                        flagsNew.PrependChild(treeNode(0));

                        return flagsNew;
                    }
                    treeNode(1).PrependChild(treeNode(0));

                    return treeNode(1);

                case RuleConstants.RULE_FLAGS2:                    /* <Flags> ::= ID */
                    return CreateElement("Flags");

                // form: <idlist>?
                case RuleConstants.RULE_FLAG_ID:                    /* <FlagID> ::= ID */
                    return CreateIDNode(Token(0));

                case RuleConstants.RULE_IDS_ID:                    /* <IDs> ::= ID ',' <IDs> */
                    treeNode(1).PrependChild(CreateIDNode(Token(0)));

                    return treeNode(1);

                case RuleConstants.RULE_IDS_ID2:                    /* <IDs> ::= ID */
                    createdNode = CreateElement("ID_List");
                    createdNode.AppendChild(CreateIDNode(Token(0)));

                    return createdNode;

                case RuleConstants.RULE_TYPE_AS:                    /* <Type> ::= As <SimpleDotChain> */

                    // An unknown type raises NoSuchTypeException carrying only the first segment's
                    // name, so an unknown Foo.Bar reports Foo.
                    if (!isValidTypeName(treeNode(1)))
                        throw new NoSuchTypeException(treeNode(1).FirstChild.Attributes["name"].Value);

                    createdNode = CreateType(treeNode(1));
                    return createdNode;


                case RuleConstants.RULE_TYPE:                    //I've replaced these rules with a Token rule, to save space.
                    createdNode = CreateType("Any");              // <SimpleType> ::= Any  
                    return createdNode;                           // <SimpleType> ::= Boolean

                //form <RefChain>
                case RuleConstants.RULE_SIMPLEDOTCHAIN_ID_DOT:      /* <SimpleDotChain> ::= ID '.' <SimpleDotChain> */
                    // Builds an ID_List right to left: the rest of the chain becomes the list, and
                    // the current ID is put in front, so a.b.c ends as IDs a, b, c in order.
                    createdNode = EnsureList(treeNode(2), "ID_List");
                    createdNode.PrependChild(CreateIDNode(Token(0)));
                    return createdNode;

                case RuleConstants.RULE_SIMPLEDOTCHAIN_ID:          /* <SimpleDotChain> ::= ID */
                    createdNode = CreateElement("ID_List");
                    createdNode.AppendChild(CreateIDNode(Token(0)));
                    return createdNode;

                // The operator text becomes the name attribute of an ID node; the
                // compare-expression reduction reads it back as the BinaryExpr op.
                case RuleConstants.RULE_COMPAREOP_EQ:               /* <CompareOp> ::= '=' */
                case RuleConstants.RULE_COMPAREOP_LTGT:             /* <CompareOp> ::= '<>' */
                case RuleConstants.RULE_COMPAREOP_LT:               /* <CompareOp> ::= '<' */
                case RuleConstants.RULE_COMPAREOP_GT:               /* <CompareOp> ::= '>' */
                case RuleConstants.RULE_COMPAREOP_GTEQ:             /* <CompareOp> ::= '>=' */
                case RuleConstants.RULE_COMPAREOP_LTEQ:             /* <CompareOp> ::= '<=' */
                    return CreateIDNode(Token(0));

                case RuleConstants.RULE_NODEREF2:                   /* <NodeRef> ::= False */
                    // Produces an empty ID_List.
                    createdNode = EnsureList(null, "ID_List");
                    return createdNode;

                /* <Design> */
                case RuleConstants.RULE_DESIGN_DESIGN_ID_END_DESIGN:               /* <Design> ::= Design ID <Mixins> <Annotations> <Rules> end Design */
                    return CreateDesign(Token(2), treeNode(3), treeNode(0), treeNode(5));

                /* <Function> */
                case RuleConstants.RULE_FUNCTION_FUNCTION_ID_END_FUNCTION:          /* <Function> ::= Function ID <ParameterList> <TypeSpec> <Annotations> <Statements> end function */
                    return CreateFunction(Token(2), treeNode(3), treeNode(4), treeNode(0), treeNode(6));

                /* <Node> */
                case RuleConstants.RULE_NODE_NODE_END_NODE:
                    return CreateIntentNode(treeNode(2), treeNode(4));

                // form <SimpleDotChain>
                case RuleConstants.RULE_MIXINS_COLON:                    /* <Mixins>  ::=
                    <MixinIDs> ':'
                    */
                    treeNode(1).SetAttribute("type", "mixins");
                    // Stamps the list with type mixins, a fresh ord that CreateDesign copies onto
                    // the Design, and the current source line, which CreateDesign reports on a
                    // recursive mixin.
                    treeNode(1).SetAttribute("ord", NextOrdinal().ToString());
                    treeNode(1).SetAttribute("line", m_IntentParser.currentLine.ToString());

                    return treeNode(1);

                //    | Empty*/
                case RuleConstants.RULE_MIXINS:
                    // The empty mixin list has the same type and ord attributes but no line
                    // attribute and no children.
                    createdNode = CreateElement("ID_List");
                    createdNode.SetAttribute("type", "mixins");
                    createdNode.SetAttribute("ord", NextOrdinal().ToString());

                    return createdNode;

                // form: <SimpleDotChain>
                case RuleConstants.RULE_RULES:                    /* <Rules> ::= <Rules> <Rule> */
                    treeNode(1).PrependChild(treeNode(0));

                    return treeNode(1);

                case RuleConstants.RULE_RULES2:                 /* <Rules> ::= <Rule> */
                    return CreateElement("Rules");

                case RuleConstants.RULE_NODERULES:                 /* <NodeRules> ::= <NodeRules> <NodeRule> */
                    treeNode(1).PrependChild(treeNode(0));
                    return treeNode(1);

                case RuleConstants.RULE_NODERULES2:                 /* <NodeRules> ::= */
                    return CreateElement("Rules");

                case RuleConstants.RULE_RULE:                    /* <Rule> ::= <BasicRule> */
                    return treeNode(0);

                case RuleConstants.RULE_RULE2:                    /* <Rule> ::= <ChildRule> */
                    return treeNode(0);

                case RuleConstants.RULE_RULE3:                    /* <Rule> ::= <Method> */
                    return treeNode(0);

                case RuleConstants.RULE_RULE4:                 /* <Rule> ::= <GroupRule> */
                    return treeNode(0);

                case RuleConstants.RULE_NODERULE:              /* <NodeRule> ::= <BasicRule> */
                    return treeNode(0);

                case RuleConstants.RULE_NODERULE2:              /* <NodeRule> ::= <ChildRule> */
                    return treeNode(0);

                case RuleConstants.RULE_BASICRULE_RULE_ID_END_RULE:            /* <BasicRule> ::= Rule ID <TypeSpec> <Annotations> <Statements> end rule */
                    return CreateRule(Token(3), treeNode(1), treeNode(4), treeNode(0), treeNode(6), false);

                case RuleConstants.RULE_BASICRULE_RULE_ID_EQ:        /* <BasicRule> ::= Rule ID <TypeSpec> <Annotations> '=' <BlockExpression> */
                    return CreateRule(Token(3), treeNode(1), treeNode(4), treeNode(0), treeNode(6), true);

                case RuleConstants.RULE_BASICRULE_RULE_ID_EQ_REQUIRED:      /* <BasicRule> ::= Rule ID <TypeSpec> <Annotations> '==' <BlockExpression> */
                    return CreateRule(Token(3), treeNode(1), treeNode(4), treeNode(0), null, true);

                case RuleConstants.RULE_CHILDRULE_CHILD_ID_END_CHILD:        /* <ChildRule> ::= Child <ChildDesign> ID <Flags> <Quantity> <Annotations> <ParameterList> end child */
                    // Wraps the child's design expression in a Design element, followed by the raw
                    // design text captured when the child-design reduction ran. The field is reset
                    // so each captured text is used once.
                    XmlElement design = CreateElement("Design");  //ref design
                    design.AppendChild(treeNode(4));
                    design.AppendChild(xmlDoc.CreateCDataSection(m_childDesignSource));
                    m_childDesignSource = null;
                    return CreateChild(Token(3), treeNode(1), design, treeNode(5), treeNode(0), treeNode(7));
                /* <Method> */
                case RuleConstants.RULE_METHOD_METHOD_ID_END_METHOD:        /* <Method> ::= Method ID <Flags> <ParameterList> <TypeSpec> <Annotations> <Statements> end method */
                    return CreateMethod(Token(3), treeNode(1), treeNode(4), treeNode(5), treeNode(0), treeNode(7));

                /* <GroupRule> */
                case RuleConstants.RULE_GROUPRULE_GROUP_ID_LPARAN_RPARAN_END_GROUP:        /* <GroupRule> ::= Group ID '(' <ParameterList> ')' <Annotations> <Statements> end group */
                    return CreateGroup(Token(2), treeNode(4), treeNode(0), treeNode(7));

                /* <ChildDesign> */
                case RuleConstants.RULE_CHILDDESIGN_AS:        /* <ChildDesign> ::= As <ChildDesignExpression> */
                    // Captures the design expression text from the current source line. The
                    // child-rule reduction, which runs later, reads it back.
                    m_childDesignSource = m_IntentParser.ExtractDesignExpression(m_parser.LineText);
                    return treeNode(1);

                /* <Quantity> */
                case RuleConstants.RULE_QUANTITY_COMMA_QUANTITY_EQ: /* , Quantity = x */
                    // Stores the quantity's source text for CreateChild, which reads it when the
                    // enclosing child rule is reduced.
                    m_childQuantitySource = m_IntentParser.ExtractQuantityExpression();
                    return treeNode(3); //skip the comma and the "Quantity" keyword.

                /* <FormalArgumentSet> */
                case RuleConstants.RULE_FORMALARGUMENTSET_LPARAN_RPARAN:        /* <FormalArgumentSet> ::= '(' <FormalArguments> ')' */
                    // Normalising to FormalArgs means a single argument, or an empty set, still
                    // yields the list element that CreateFunction and CreateMethod append.
                    return EnsureList(treeNode(1), "FormalArgs");

                /* <FormalArguments> */
                case RuleConstants.RULE_FORMALARGUMENTS_COMMA:        /* <FormalArguments> ::= <FormalArgument> ',' <FormalArguments> */
                    // Right-recursive list: the list built for the arguments after the comma comes
                    // first, and the current argument is put in front. For (x, y, z), z forms the
                    // list, then y and x are each prepended, leaving source order.
                    createdNode = EnsureList(treeNode(2), "FormalArgs");
                    createdNode.PrependChild(treeNode(0));
                    return createdNode;

                case RuleConstants.RULE_FORMALARGUMENTS:        /* <FormalArguments> ::= <FormalArgument> */
                    return EnsureList(treeNode(0), "FormalArgs");

                case RuleConstants.RULE_FORMALARGUMENTS2:        /*<FormalArguments> ::= */
                    return EnsureList(null, "FormalArgs");

                /* <FormalArgument> */
                case RuleConstants.RULE_FORMALARGUMENT_ID:        /* <FormalArgument> ::= ID <TypeSpec> */
                    // A plain parameter has no default value and no source text.
                    return CreateFormalArg(Token(0), treeNode(1), null, false, null);

                case RuleConstants.RULE_FORMALARGUMENT_OPTIONAL_ID_EQ:        /* <FormalArgument> ::= Optional ID <TypeSpec> '=' <ActualArgument> */
                    // Text of the default value expression, kept next to the parsed expression as
                    // CDATA in the FormalArg.
                    string optvaltxt = m_IntentParser.ExtractDefaultExpression();
                    return CreateFormalArg(Token(1), treeNode(2), treeNode(4), false, optvaltxt);

                case RuleConstants.RULE_FORMALARGUMENT_ELLIPSIS_ID:        /* <FormalArgument> ::= '...' ID <TypeSpec> */
                    // The ellipsis form is flagged as the rest argument.
                    return CreateFormalArg(Token(1), treeNode(2), null, true, null);

                // form: <RefChain>
                /* <ActualArgumentSet> */
                case RuleConstants.RULE_ACTUALARGUMENTSET_LPARAN_RPARAN:        /* <ActualArgumentSet> ::= '(' <ActualArguments> ')' */
                    // Three shapes can arrive. An ActualArgs list is used as is, a lone ActualArg
                    // is wrapped in ActualArgs, and a bare expression is wrapped in ActualArg
                    // first. FunCall and NewExpr therefore always receive an ActualArgs list.
                    if (treeNode(1).Name != "ActualArgs")
                    {
                        if (treeNode(1).Name == "ActualArg")
                            return EnsureList(treeNode(1), "ActualArgs");
                        else
                            return EnsureList(CreateActualArg(treeNode(1), null), "ActualArgs");
                    }
                    else
                        return treeNode(1);

                /* <ActualArguments> */
                case RuleConstants.RULE_ACTUALARGUMENTS_COMMA:        /* <ActualArguments> ::= <ActualArgument> ',' <ActualArguments> */
                    XmlElement arg = treeNode(0);

                    // An empty ActualArgs here is what the empty-argument reduction produces,
                    // meaning nothing stood before the comma. It is reported as UnknownFunction
                    // with the parser's current line, position, line text and token text.
                    if (arg.Name == "ActualArgs" && arg.IsEmpty == true)
                        throw new ParserException((ParserStatus)ErrorID.UnknownFunction,
                            this.m_parser.LineNumber, this.m_parser.LinePosition, this.m_parser.LineText,
                            this.m_parser.TokenText);

                    XmlElement args = treeNode(2);

                    // Both sides are brought to the ActualArg / ActualArgs shape before the
                    // current argument is prepended, so f(a, b) ends as ActualArgs holding
                    // ActualArg a, then ActualArg b.
                    if (arg.Name != "ActualArg")
                        arg = CreateActualArg(arg, null);

                    if (args.Name != "ActualArgs")
                    {
                        if (args.Name != "ActualArg")
                            args = CreateActualArg(args, null);
                        createdNode = EnsureList(args, "ActualArgs");
                    }
                    else
                        createdNode = args;

                    createdNode.PrependChild(arg);
                    return createdNode;

                case RuleConstants.RULE_ACTUALARGUMENTS:                    /* <ActualArguments> ::= <ActualArgument> */
                    // The last argument in a list starts a fresh ActualArgs; earlier arguments are
                    // prepended by the comma reduction.
                    createdNode = CreateElement("ActualArgs");
                    createdNode.AppendChild(treeNode(0));

                    return createdNode;

                case RuleConstants.RULE_ACTUALARGUMENT:       /* <ActualArgument> ::= <BlockExpression> */
                    // A positional argument; the named form below also sets the name from the
                    // identifier token.
                    return CreateActualArg(treeNode(0), null);

                case RuleConstants.RULE_ACTUALARGUMENT_ID_COLONEQ:        /* <ActualArgument> ::= ID ':=' <BlockExpression> */
                    return CreateActualArg(treeNode(2), Token(0));

                /* <ActualArgument> */
                case RuleConstants.RULE_ACTUALARGUMENT2:        /*<ActualArgument> ::= */
                    // An empty argument is represented by an empty ActualArgs element, which the
                    // comma reduction above detects.
                    return CreateElement("ActualArgs");

                /* <ParameterList> */
                case RuleConstants.RULE_PARAMLIST:        /*<ParameterList> ::= <ParameterLine> <ParameterList>	*/
                    // Parameter lines are collected by putting each one in front of the list built
                    // for the lines after it.
                    treeNode(1).PrependChild(treeNode(0));
                    return treeNode(1);

                case RuleConstants.RULE_PARAMLIST2:        /*<ParameterList> ::= <ParameterLine>*/
                    return CreateElement("ParamList");

                case RuleConstants.RULE_PARAMETERLINE_ID_EQ:        /* <ParameterLine> ::= ID '=' <BlockExpression> ';' */
                    // The raw text of the parameter's value is stored in the Assignment as CDATA.
                    // The current line is recorded on m_IntentParser as lastAssignmentLine.
                    string funcSource = m_IntentParser.ExtractAssignmentExpression();
                    m_IntentParser.lastAssignmentLine = m_IntentParser.currentLine;

                    return CreateAssignment(Token(0), treeNode(2), funcSource);

                // form: <Statements>
                /* <VariableDeclarationList> */
                case RuleConstants.RULE_VARIABLEDECLARATIONLIST_COMMA:        /* <VariableDeclarationList> ::= <VariableDeclaration> ',' <VariableDeclarationList> */
                    treeNode(2).PrependChild(treeNode(0));
                    return treeNode(2);

                case RuleConstants.RULE_VARIABLEDECLARATIONLIST:        /* <VariableDeclarationList> ::= <VariableDeclaration> */
                    return treeNode(0);

                /* <VariableDeclaration> */
                case RuleConstants.RULE_VARIABLEDECLARATION_ID:        /* <VariableDeclaration> ::= ID <TypeSpec> */
                    // Declaration without an initialiser: VarDec carries only the name and Type.
                    return CreateVarDec(Token(0), treeNode(1), null);

                case RuleConstants.RULE_VARIABLEDECLARATION_ID_EQ:        /* <VariableDeclaration> ::= ID <TypeSpec> '=' <BlockExpression> */
                    return CreateVarDec(Token(0), treeNode(1), treeNode(3));

                /* <Statements> */
                case RuleConstants.RULE_STATEMENTS:        /* <Statements> ::= <Statement> ';' <Statements> */
                    // A null statement value is skipped rather than prepended.
                    if (treeNode(0) != null)
                        treeNode(1).PrependChild(treeNode(0));
                    return treeNode(1);

                case RuleConstants.RULE_STATEMENTS2:
                    // The lowercase statements name is the one EnsureBody renames to Body.
                    return CreateElement("statements");

                // form: <Statement>
                case RuleConstants.RULE_STATEMENT7:                    // <Statement> ::= <NonBlockStm>
                    return treeNode(0);

                case RuleConstants.RULE_NONBLOCKSTM_EXIT_DO:        /* <NonBlockStm> ::= Exit Do */
                case RuleConstants.RULE_NONBLOCKSTM_EXIT_FOR:        /* <NonBlockStm> ::= Exit For */
                case RuleConstants.RULE_NONBLOCKSTM_EXIT_FUNCTION:        /* <NonBlockStm> ::= Exit Function */
                case RuleConstants.RULE_NONBLOCKSTM_EXIT_METHOD:        /* <NonBlockStm> ::= Exit Method */
                case RuleConstants.RULE_NONBLOCKSTM_EXIT_RULE:        /* <NonBlockStm> ::= Exit Rule */
                case RuleConstants.RULE_NONBLOCKSTM_EXIT_SELECT:        /* <NonBlockStm> ::= Exit Select */
                case RuleConstants.RULE_NONBLOCKSTM_EXIT_TRY:        /* <NonBlockStm> ::= Exit Try */
                case RuleConstants.RULE_NONBLOCKSTM_EXIT_WHILE:        /* <NonBlockStm> ::= Exit While */
                case RuleConstants.RULE_NONBLOCKSTM_CONTINUE_DO:        /* <NonBlockStm> ::= Continue Do */
                case RuleConstants.RULE_NONBLOCKSTM_CONTINUE_FOR:        /* <NonBlockStm> ::= Continue For */
                case RuleConstants.RULE_NONBLOCKSTM_CONTINUE_WHILE:        /* <NonBlockStm> ::= Continue While */
                    // Token 0 is the Exit or Continue keyword and token 1 is the block kind it
                    // applies to.
                    return CreateExitCont(Token(0), Token(1), null);

                case RuleConstants.RULE_NONBLOCKSTM_RETURN:        /* <NonBlockStm> ::= Return <BlockExpression> */
                    // Return carries its value expression and no clause.
                    return CreateExitCont(Token(0), null, treeNode(1));

                case RuleConstants.RULE_NONBLOCKSTM_EQ:        /* <NonBlockStm> ::= <DotChain> '=' <BlockExpression> */
                    // The target is a dot chain, flattened to a dotted name by the Assignment
                    // overload that takes one.
                    return CreateAssignment(treeNode(0), treeNode(2), null);

                case RuleConstants.RULE_NONBLOCKSTM_ID:                    /* <NonBlockStm> ::= <DotChain> <ActualArgumentSet> */
                    createdNode = CreateElement("RefChain");
                    createdNode.AppendChild(CreateIDNode(Token(0)));
                    return createdNode;

                case RuleConstants.RULE_NONBLOCKSTM__DEBUG:        /* <NonBlockStm> ::= <DotChain> _DEBUG */
                    // A debug statement becomes a bare Debug element.
                    return CreateDebug();

                case RuleConstants.RULE_LOCALDECLARATION_DIM:        /* <LocalDeclaration> ::= Dim <VariableDeclarationList> */
                    // Dim adds no element of its own; the declaration list is passed through.
                    return treeNode(1);

                /* <LoopStatement> */
                case RuleConstants.RULE_LOOPSTATEMENT_DO_LOOP:        /* <LoopStatement> ::= Do <WhileUntil> <BlockExpression> <Statements> Loop */
                    // Top-tested Do loop: While or Until is read from the name attribute of the ID
                    // node built by the while/until reduction.
                    return CreateDoWhile(treeNode(1).GetAttribute("name"), treeNode(2), treeNode(4), true, "Do");

                case RuleConstants.RULE_LOOPSTATEMENT_DO_LOOP2:        /* <LoopStatement> ::= Do <Statements> Loop <WhileUntil> <BlockExpression> */
                    // Bottom-tested Do loop: the same attribute is read, isTop is false, and the
                    // test and body come from the later positions.
                    return CreateDoWhile(treeNode(4).GetAttribute("name"), treeNode(5), treeNode(2), false, "Do");

                case RuleConstants.RULE_LOOPSTATEMENT_WHILE_END_WHILE:        /* <LoopStatement> ::= While <BlockExpression> <Statements> End While */
                    // A While ... End While loop is recorded as a top-tested While test with
                    // blockName While.
                    return CreateDoWhile("While", treeNode(1), treeNode(3), true, "While");

                /* <WhileUntil> */
                case RuleConstants.RULE_WHILEUNTIL_WHILE:        /* <WhileUntil> ::= While */
                case RuleConstants.RULE_WHILEUNTIL_UNTIL:        /* <WhileUntil> ::= Until */
                    // The keyword is kept as an ID node so the loop reductions can read it from
                    // its name attribute.
                    return CreateIDNode(Token(0));

                /* <ForStatement> */
                case RuleConstants.RULE_FORSTATEMENT_FOR_EQ_TO_NEXT:        /* <ForStatement> ::= <ForIntro> '=' <BlockExpression> To <BlockExpression> <StepOpt> <Statements> <ForOutro> */
                    // The loop variable is read from the name attribute of the element at position
                    // 1.
                    return CreateForNext(treeNode(1).GetAttribute("name"), treeNode(3), treeNode(5), treeNode(6), treeNode(8), null);

                case RuleConstants.RULE_FORSTATEMENT_FOR_EACH_IN_NEXT:        /* <ForStatement> ::= For Each ID In <BlockExpression> <Statements> <ForOutro> */
                    // The loop variable name comes from the element at position 2, and the list
                    // expression and body follow.
                    return CreateForEach(treeNode(2).GetAttribute("name"), treeNode(4), treeNode(6), null);

                case RuleConstants.RULE_STEPOPT_STEP:            /* <StepOpt> ::= Step <BlockExpression> */
                    return treeNode(1);

                case RuleConstants.RULE_STEPOPT:             /* <StepOpt> ::= */
                    // Without a Step clause, a literal Integer 1 is supplied, so CreateForNext
                    // always gets a step.
                    return CreateLiteralExpression("1", "Integer");

                /* <IfStatement> */
                case RuleConstants.RULE_IFSTATEMENT_IF_END_IF:        /* <IfStatement> ::= If <BlockExpression> Then <Statements> <IfBlocks> End If */
                    // An if statement with trailing ElseIf or Else blocks puts them in the else
                    // slot.
                    return CreateIfStatement(treeNode(1), treeNode(4), treeNode(5));

                case RuleConstants.RULE_IFSTATEMENT_IF_THEN:        /* <IfStatement> ::= If <BlockExpression> Then <Statements> */
                    return CreateIfStatement(treeNode(1), treeNode(3), null);

                case RuleConstants.RULE_IFSTATEMENT_IF_THEN_ELSE:        /* <IfStatement> ::= If <BlockExpression> Then <Statements> Else <Statements> */
                    return CreateIfStatement(treeNode(1), treeNode(3), treeNode(5));

                /* <IfBlocks> */
                case RuleConstants.RULE_IFBLOCKS_ELSEIF:        /* <IfBlocks> ::= ElseIf <BlockExpression> Then <Statements> <IfBlocks> */
                    // Each ElseIf becomes a nested If_Statement placed as the else child of the
                    // one before it. If/ElseIf/ElseIf/Else therefore forms a chain, and the final
                    // Else statements end the innermost one.
                    return CreateIfStatement(treeNode(1), treeNode(4), treeNode(5));

                case RuleConstants.RULE_IFBLOCKS_ELSE:        /* <IfBlocks> ::= Else <Statements> */
                    // The Else block contributes just its statements, which the enclosing if uses
                    // as its else child.
                    return treeNode(2);

                // form: <SelectStatement>
                /* <SelectBlockMulti> */
                case RuleConstants.RULE_SELECTSTATEMENT_SELECT_END_SELECT:        /* <SelectStatement> ::= Select <BlockExpression> <SelectBlocks> End Select */
                    // Cases are normalised to a Cases list, so a select with a single case still
                    // gets the wrapper.
                    createdNode = EnsureList(treeNode(3), "Cases");
                    return CreateSelect(treeNode(1), createdNode);

                /* <SelectBlocks> */
                case RuleConstants.RULE_SELECTBLOCKS_CASE:        /* <SelectBlocks> ::= Case <CaseClauses> <Statements> <SelectBlocks> */
                    createdNode = EnsureList(treeNode(4), "Cases");
                    // A single case expression is wrapped in CaseExprs, so every non-default
                    // SelectCase has a CaseExprs list before its body.
                    XmlElement clauses = EnsureList(treeNode(1), "CaseExprs");
                    XmlElement newcase = CreateSelectCase(clauses, treeNode(3), null);

                    createdNode.PrependChild(newcase);
                    return createdNode;

                case RuleConstants.RULE_SELECTBLOCKS_CASE_ELSE:        /* <SelectBlocks> ::= Case Else <Statements> */
                    // Returns a bare SelectCase; the enclosing reduction's EnsureList wraps it in
                    // Cases.
                    return CreateSelectCase(null, treeNode(3), null);

                /* <CaseClauses> */
                case RuleConstants.RULE_CASECLAUSES_COMMA:        /* <CaseClauses> ::= <BlockExpression> ',' <CaseClauses> */
                    createdNode = EnsureList(treeNode(2), "CaseExprs");
                    createdNode.PrependChild(treeNode(0));
                    return createdNode;

                case RuleConstants.RULE_CASECLAUSES:        /* <CaseClauses> ::= <BlockExpression> */
                    return treeNode(0);

                /* <TryStatement> */
                case RuleConstants.RULE_TRYSTATEMENT_TRY_END_TRY:        /* <TryStatement> ::= Try <BlockExpression> <TryBlocks> End Try */
                    // The try body is normalised by EnsureBody before CreateTryBlock adds the
                    // catches and the finally part.
                    return CreateTryBlock(EnsureBody(treeNode(2)), treeNode(3), treeNode(4));

                case RuleConstants.RULE_TRYSTATEMENT_TRY_END_TRY2:        /* <TryStatement> ::= Try <BlockExpression> <FinallyBlock> End Try */
                    // This form has no catches, only a finally part.
                    return CreateTryBlock(EnsureBody(treeNode(2)), null, treeNode(3));

                /* <CatchBlocks> */
                case RuleConstants.RULE_CATCHBLOCKS:        /* <CatchBlocks> ::= <CatchBlock> <CatchBlocks>*/
                    // Each catch block is put in front of the Catches list built for the ones
                    // after it.
                    createdNode = EnsureList(treeNode(1), "Catches");
                    createdNode.PrependChild(treeNode(0));

                    return createdNode;

                /* <CatchBlock> */
                case RuleConstants.RULE_CATCHBLOCK_CATCH_ID:
                    // The catch variable name comes from token 1, and its body from position 3.
                    return CreateCatch(Token(1), treeNode(3));

                /* <FinallyBlock> */
                case RuleConstants.RULE_FINALLYBLOCK_FINALLY:
                    // Built as a Catch named Finally; CreateTryBlock renames it to a Finally
                    // element.
                    return CreateCatch("Finally", treeNode(2));

                /* <AnnotationBlock> */
                case RuleConstants.RULE_ANNOTATIONBLOCK_LT_GT:        /* <AnnotationBlock> ::= '<' <AnnotationList> '>' */
                    // Even a single entry is wrapped in an Annotation list before the
                    // duplicate-name check runs.
                    createdNode = EnsureList(treeNode(1), "Annotation");

                    CheckAnnotationBlock(createdNode);
                    return createdNode;

                /* <AnnotationList> */
                case RuleConstants.RULE_ANNOTATIONLIST_COMMA:        /* <AnnotationList> ::= <AnnotationEntry> ',' <AnnotationList> */
                    createdNode = EnsureList(treeNode(2), "Annotation");
                    createdNode.PrependChild(treeNode(0));

                    return createdNode;

                case RuleConstants.RULE_ANNOTATIONENTRY_ID_LPARAN_STRINGLITERAL_RPARAN:        /* <AnnotationEntry> ::= ID '(' StringLiteral ')' */
                    // Each annotation is stored as an Assignment whose value is a String literal,
                    // and its name attribute is what CheckAnnotationBlock compares.
                    return CreateAssignment(Token(0), CreateLiteralExpression(Token(2), "String"), null);

                /* <CLoopExpression> */
                case RuleConstants.RULE_CLOOPEXPRESSION_PERCENTPERCENTLOOP_LBRACE_RBRACE:
                    // The clauses of a %% loop expression are collected in a CLoop list; an empty
                    // clause list gives an empty CLoop.
                    return EnsureList(treeNode(3), "CLoop");

                /* <CloopClauses> */
                case RuleConstants.RULE_CLOOPCLAUSES:
                    createdNode = EnsureList(treeNode(1), "CLoop");
                    createdNode.PrependChild(treeNode(0));

                    return createdNode;

                case RuleConstants.RULE_CLOOPCLAUSES2:
                    return EnsureList(null, "CLoop");

                /* <AppendClause> */
                case RuleConstants.RULE_APPENDCLAUSE_PERCENTPERCENTAPPEND:
                    // Each %% clause becomes a LoopClause whose type names its form. The Into, For
                    // and With forms also carry the target variable from a token. Expression
                    // children stay in source order.
                    return CreateLoopClause("Append", null, treeNode(1), null, null);

                case RuleConstants.RULE_APPENDCLAUSE_PERCENTPERCENTAPPEND_PERCENTPERCENTINTO_ID:
                    return CreateLoopClause("AppendInto", Token(3), treeNode(1), null, null);

                /* <CollectClause> */
                case RuleConstants.RULE_COLLECTCLAUSE_PERCENTPERCENTCOLLECT:
                    return CreateLoopClause("Collect", null, treeNode(1), null, null);

                case RuleConstants.RULE_COLLECTCLAUSE_PERCENTPERCENTCOLLECT_PERCENTPERCENTINTO_ID:
                    return CreateLoopClause("CollectInto", Token(3), treeNode(1), null, null);

                /* <DoClause> */
                case RuleConstants.RULE_DOCLAUSE_PERCENTPERCENTDO:
                    return CreateLoopClause("Do", null, treeNode(1), null, null);

                /* <ForClause> */

                case RuleConstants.RULE_FORCLAUSE_PERCENTPERCENTFOR_ID_PERCENTPERCENTFROM:
                    return CreateLoopClause("ForFrom", Token(1), treeNode(3), null, null);

                case RuleConstants.RULE_FORCLAUSE_PERCENTPERCENTFOR_ID_PERCENTPERCENTFROM_PERCENTPERCENTTO:
                    return CreateLoopClause("ForFromTo", Token(1), treeNode(3), treeNode(5), null);

                case RuleConstants.RULE_FORCLAUSE_PERCENTPERCENTFOR_ID_PERCENTPERCENTFROM_PERCENTPERCENTTO_PERCENTPERCENTBY:
                    // The full for-clause form carries three expressions: the start value, the end
                    // value and the increment.
                    return CreateLoopClause("ForFromToBy", Token(1), treeNode(3), treeNode(5), treeNode(7));

                case RuleConstants.RULE_FORCLAUSE_PERCENTPERCENTFOR_ID_PERCENTPERCENTIN:
                    return CreateLoopClause("ForIn", Token(1), treeNode(3), null, null);

                case RuleConstants.RULE_FORCLAUSE_PERCENTPERCENTFOR_ID_PERCENTPERCENTIS:
                    return CreateLoopClause("ForIs", Token(1), treeNode(3), null, null);

                case RuleConstants.RULE_FORCLAUSE_PERCENTPERCENTFOR_ID_PERCENTPERCENTIS_PERCENTPERCENTTHEN:
                    return CreateLoopClause("ForIsThen", Token(1), treeNode(3), treeNode(5), null);

                /* <IfClause> */
                case RuleConstants.RULE_IFCLAUSE_PERCENTPERCENTIF_PERCENTPERCENTAPPEND:
                    // Conditional clauses carry the condition first and the value to use second.
                    return CreateLoopClause("IfAppend", null, treeNode(1), treeNode(3), null);

                case RuleConstants.RULE_IFCLAUSE_PERCENTPERCENTIF_PERCENTPERCENTCOLLECT:
                    return CreateLoopClause("IfCollect", null, treeNode(1), treeNode(3), null);

                case RuleConstants.RULE_IFCLAUSE_PERCENTPERCENTIF_PERCENTPERCENTRETURN:
                    return CreateLoopClause("IfReturn", null, treeNode(1), treeNode(3), null);

                /* <MaxClause> */
                case RuleConstants.RULE_MAXCLAUSE_PERCENTPERCENTMAX_OF:
                    return CreateLoopClause("Max", null, treeNode(1), null, null);

                case RuleConstants.RULE_MAXCLAUSE_PERCENTPERCENTMAX_OF_PERCENTPERCENTINTO_ID:
                    return CreateLoopClause("MaxInto", Token(3), treeNode(1), null, null);

                /* <MinClause> */
                case RuleConstants.RULE_MINCLAUSE_PERCENTPERCENTMIN_OF:
                    return CreateLoopClause("Min", null, treeNode(1), null, null);

                case RuleConstants.RULE_MINCLAUSE_PERCENTPERCENTMIN_OF_PERCENTPERCENTINTO_ID:
                    return CreateLoopClause("MinInto", Token(3), treeNode(1), null, null);

                /* <ReturnClause> */
                case RuleConstants.RULE_RETURNCLAUSE_PERCENTPERCENTRETURN_PERCENTPERCENTIS:
                    // The returned expression is read from position 2.
                    return CreateLoopClause("Return", null, treeNode(2), null, null);

                /* <SumClause> */
                case RuleConstants.RULE_SUMCLAUSE_PERCENTPERCENTSUM:
                    return CreateLoopClause("Sum", null, treeNode(1), null, null);

                case RuleConstants.RULE_SUMCLAUSE_PERCENTPERCENTSUM_PERCENTPERCENTINTO_ID:
                    return CreateLoopClause("SumInto", Token(3), treeNode(1), null, null);

                /* <WithClause> */
                case RuleConstants.RULE_WITHCLAUSE_PERCENTPERCENTWITH_ID_PERCENTPERCENTIS:
                    return CreateLoopClause("With", Token(1), treeNode(3), null, null);

                // form: <BlockExpression>
                /* <AndExpression> */
                case RuleConstants.RULE_ANDEXP_AND:        /* <AndExpression> ::= <AndExpression> and <NotExpression> */
                    // The operator comes from the token text, so and and or appear in op exactly
                    // as written in the source.
                    return CreateBinaryExpression(Token(1), treeNode(0), treeNode(2));

                case RuleConstants.RULE_ANDEXP_OR:        /* <AndExpression> ::= <AndExpression> or <NotExpression> */
                    return CreateBinaryExpression(Token(1), treeNode(0), treeNode(2));

                // form: <CompareExpression>
                /* <NotExpression> */
                case RuleConstants.RULE_NOTEXP_NOT:        /* <NotExpression> ::= not <CompareExpression> */
                    return CreateUnaryExpression(Token(0), treeNode(1));

                /* <CompareExpression> */
                case RuleConstants.RULE_COMPAREEXP:       /* <CompareExpression ::= <ConcateExpression> <CompareOp> <ConcateExpression>*/
                    // The comparison operator is read back from the CompareOp ID node, so a <= b
                    // gives BinaryExpr op=<= with a then b as children.
                    return CreateBinaryExpression(treeNode(1).GetAttribute("name"), treeNode(0), treeNode(2));

                //form <ConcatExpression>
                /* <ConcateExpression> */
                case RuleConstants.RULE_CONCATEXP_AMP:        /* <ConcateExpression> ::= <ConcateExpression> '&' <AddExpression> */
                    return CreateBinaryExpression(Token(1), treeNode(0), treeNode(2));

                // form: <AddExpression>
                /* <AddExpression> */
                case RuleConstants.RULE_ADDEXP_PLUS:      /* <AddExpression> ::= <AddExpression> '+' <MultExpression> */
                    return CreateBinaryExpression(Token(1), treeNode(0), treeNode(2));

                case RuleConstants.RULE_ADDEXP_MINUS:     /* <AddExpression> ::= <AddExpression> '-' <MultExpression> */
                    return CreateBinaryExpression(Token(1), treeNode(0), treeNode(2));

                // form: <MultExpression>
                /* <MultExpression> */
                case RuleConstants.RULE_MULTEXP_TIMES:       /* <MultExpression> ::= <MultExpression> '*' <DivExpression> */
                    return CreateBinaryExpression(Token(1), treeNode(0), treeNode(2));

                // form: <DivExpression>
                /* <DivExpression> */
                case RuleConstants.RULE_DIVEXP_DIV:        /* <DivExpression> ::= <DivExpression> '/' <NegateExpression> */
                    return CreateBinaryExpression(Token(1), treeNode(0), treeNode(2));

                // form: <NegateExpression>
                /* <NegateExpression> */
                case RuleConstants.RULE_NEGATEEXP_MINUS:        /* <NegateExpression> ::= '-' <NegateExpression> */
                    return CreateUnaryExpression(Token(0), treeNode(1));

                // form: <PowerExpression>
                /* <PowerExpression> */
                case RuleConstants.RULE_POWEREXP_CARET:        /* <PowerExpression> ::= <PowerExpression> '^' <SimpleExpression> */
                    return CreateBinaryExpression(Token(1), treeNode(0), treeNode(2));

                // form: <SimpleExpression>
                case RuleConstants.RULE_BLOCKEXPRESSION_BEGIN_END:        /* <BlockExpression> ::= Begin <Statements> End */
                    // The statements inside Begin ... End become a BeginEnd expression.
                    return CreateBeginEnd(treeNode(2));

                /* <SimpleExpression> */
                case RuleConstants.RULE_SIMPLEEXPRESSION:        /* <SimpleExpression> ::= <LiteralExpression> */
                    return treeNode(0);

                case RuleConstants.RULE_SIMPLEEXPRESSION_LPARAN_RPARAN:        /* <SimpleExpression> ::= '(' <BlockExpression> ')' */
                    return treeNode(1);

                case RuleConstants.RULE_SIMPLEEXPRESSION_ID:        /* <SimpleExpression> ::= ID */
                    // A bare identifier becomes an ID node.
                    return CreateIDNode(Token(0));

                //form: Terminals
                /* <LiteralExpression> */
                case RuleConstants.RULE_LITERALEXPRESSION_INTLITERAL:        /* <LiteralExpression> ::= IntLiteral */
                    return CreateLiteralExpression(Token(0), "Integer");

                case RuleConstants.RULE_LITERALEXPRESSION_HEXLITERAL:        /* <LiteralExpression> ::= HexLiteral */
                    // Hex literals are tagged with the type string Hexidecimal exactly as written
                    // here; code reading the tree has to match that spelling.
                    return CreateLiteralExpression(Token(0), "Hexidecimal");

                case RuleConstants.RULE_LITERALEXPRESSION_NAMELITERAL:        /* <LiteralExpression> ::= METERIALLiteral */
                    // The token text arrives without its leading character, which GetTokenText
                    // removes.
                    return CreateLiteralExpression(Token(0), "Name");

                case RuleConstants.RULE_LITERALEXPRESSION_STRINGLITERAL:        /* <LiteralExpression> ::= MAIN_STRING-LITERAL */
                    // GetTokenText has already stripped the outer quotes; CreateLiteralExpression
                    // collapses doubled quotes.
                    return CreateLiteralExpression(Token(0), "String");

                case RuleConstants.RULE_LITERALEXPRESSION_REALLITERAL:        /* <LiteralExpression> ::= RealLiteral */
                    return CreateLiteralExpression(Token(0), "Number");

                case RuleConstants.RULE_LITERALEXPRESSION_TRUE:        /* <LiteralExpression> ::= True */
                    // True and False keep their token text as the value, typed Boolean.
                    return CreateLiteralExpression(Token(0), "Boolean");

                case RuleConstants.RULE_LITERALEXPRESSION_FALSE:        /* <LiteralExpression> ::= False */
                    return CreateLiteralExpression(Token(0), "Boolean");

                case RuleConstants.RULE_LITERALEXPRESSION_NOVALUE:        /* <LiteralExpression> ::= NoValue */
                    return CreateLiteralExpression(Token(0), "NoValue");

                case RuleConstants.RULE_LITERALEXPRESSION_CHILD:		/* <LiteralExpression> ::= Child */
                    return CreateLiteralExpression(Token(0), "Child");

                case RuleConstants.RULE_LISTEXPRESSION_LBRACE_RBRACE:        /* <ListExpression> ::= '{' <ExpressionList> '}' */
                    // An ExprList is renamed to ListLiteral. A single inner ListLiteral gets a new
                    // ListLiteral around it, because renaming would return the same element and
                    // lose the nesting, so { {} } stays a list inside a list. Any other single
                    // expression is wrapped.
                    if (treeNode(1).Name == "ExprList")
                        createdNode = RenameElement(treeNode(1), "ListLiteral");
                    else if (treeNode(1).Name == "ListLiteral")
                    {
                        createdNode = CreateElement("ListLiteral");
                        createdNode.AppendChild(treeNode(1));
                    }
                    else
                        createdNode = EnsureList(treeNode(1), "ListLiteral");

                    return createdNode;

                case RuleConstants.RULE_LISTEXPRESSION_LBRACE_RBRACE2:        /* <LiteralExpression> ::= '{' '}' */
                    // Empty braces give an empty ListLiteral.
                    return CreateElement("ListLiteral");

                /* <ExpressionList> */
                case RuleConstants.RULE_EXPRESSIONLIST_COMMA:        /* <ExpressionList> ::= <BlockExpression> ',' <ExpressionList> */
                    // Builds ExprList right to left by prepending each expression to the list for
                    // the rest, so {a, b} keeps a before b.
                    createdNode = EnsureList(treeNode(2), "ExprList");
                    createdNode.PrependChild(treeNode(0));
                    return createdNode;

                case RuleConstants.RULE_EXPRESSIONLIST:        /* <ExpressionList> ::= <BlockExpression> */
                    return EnsureList(treeNode(0), "ExprList");

                /* <DotExpression> */
                case RuleConstants.RULE_DOTEXPRESSION_CHILD_DOT:        /* <DotExpression> ::= Child '.' <DotChain>	*/
                    // A chain starting with Child gets a leading Child ID inside a new RefChain.
                    createdNode = CreateElement("RefChain");
                    createdNode.AppendChild(CreateIDNode("Child"));
                    createdNode.AppendChild(treeNode(2));
                    return createdNode;

                case RuleConstants.RULE_DOTEXPRESSION_CHILD_DOT_ID:			/* <DotExpression> ::= Child '.' ID	*/
                    createdNode = CreateElement("RefChain");
                    createdNode.AppendChild(CreateIDNode("Child"));
                    createdNode.AppendChild(CreateIDNode(Token(2)));
                    return createdNode;


                case RuleConstants.RULE_DOTEXPRESSION_CHILD_DOT2:        /* <DotExpression> ::= Child '.' '.' <DotChain>	*/
                    // A Child ID is added to the front of the existing chain.
                    treeNode(2).PrependChild(CreateIDNode("Child"));
                    return treeNode(2);

                case RuleConstants.RULE_DOTEXPRESSION:       /* <DotExpression> ::= '.' <DotChain> */
                    return treeNode(1);

                /* <DotChain> */
                case RuleConstants.RULE_DOTTEDEXPRESSION_DOT:        /* <DotChain> ::= <DotChain> '.' <DotExpression> */
                    treeNode(2).PrependChild(treeNode(0));
                    return treeNode(2);

                case RuleConstants.RULE_DOTTEDEXPRESSION_ID_DOT_ID:        /* <DotChain> ::= ID '.' ID */
                    // Two identifiers joined by a dot start a new RefChain with both IDs in order.
                    createdNode = CreateElement("RefChain");
                    createdNode.AppendChild(CreateIDNode(Token(0)));
                    createdNode.AppendChild(CreateIDNode(Token(2)));

                    return createdNode;

                case RuleConstants.RULE_DOTTEDEXPRESSION_ID_DOT:        /* <DotChain> ::= ID '.' <DotExpression> */
                    treeNode(2).PrependChild(CreateIDNode(Token(0)));
                    return treeNode(2);

                case RuleConstants.RULE_DOTTEDEXPRESSION_DOT_ID:        /* <DotChain> ::= <DotChain> '.' ID */
                    // The existing chain is nested as the first child of a new RefChain, followed
                    // by the trailing ID.
                    createdNode = CreateElement("RefChain");
                    createdNode.AppendChild(treeNode(0));
                    createdNode.AppendChild(CreateIDNode(Token(2)));

                    return createdNode;

                case RuleConstants.RULE_DOTTEDEXPRESSION_ID_DOT2:        /* <DotChain> ::= ID '.' '.' <DotChain> */
                    createdNode = CreateElement("RefChain");
                    createdNode.AppendChild(CreateIDNode(Token(0)));
                    createdNode.AppendChild(treeNode(2));

                    return createdNode;

                case RuleConstants.RULE_DOTTEDEXPRESSION_DOT2:        /* <DotChain> ::= <DotChain> '.' '.' <DotChain> */
                    createdNode = CreateElement("RefChain");
                    createdNode.AppendChild(treeNode(0));
                    createdNode.AppendChild(treeNode(2));

                    return createdNode;

                /* <NewExpression> */
                case RuleConstants.RULE_NEWEXPRESSION_NEW:        /* <NewExpression> ::= News <SimpleDotChain> <ActualArgumentSet> */
                    // The type chain becomes a dotted name on NewExpr, with the argument list as
                    // its child.
                    return CreateNewExpression(treeNode(1), treeNode(2));

                /* <IfExpression> */
                case RuleConstants.RULE_IFEXPRESSION_LPARAN_IF_THEN_ELSE_RPARAN:        /* <IfExpression> ::= '(' If <BlockExpression> Then <BlockExpression> Else <BlockExpression> ')' */
                    // All three parts of the inline if are required.
                    return CreateIfExpression(treeNode(2), treeNode(4), treeNode(6));

                /* <Variable> */
                case RuleConstants.RULE_VARIABLE_ID:        /* <Variable> ::= ID */
                    return CreateIDNode(Token(0));

                /* <FunctionCall> */
                case RuleConstants.RULE_FUNCTIONCALL_ID:        /* <FunctionCall> ::= ID <ActualArgumentSet> */
                    // A call keeps its name from the token and its ActualArgs list from the
                    // argument-set reduction.
                    return CreateFunCall(Token(0), treeNode(1));

                default:
                    break;
            }
            // Reached by the stream reductions, whose value is already attached to the document
            // element, and by any rule not listed above.
            return null;
        }

        /// <summary>
        /// Explicit cast: a value stored as a string rather than an element throws
        /// InvalidCastException, so each index used here must refer to an element value.
        /// </summary>
        XmlElement treeNode(int index)
        {
            // get named reference to parent element in parse tree            
            return (XmlElement)m_parser.GetReductionSyntaxNode(index);
        }

        /// <summary>
        /// The counterpart for terminal values, which hold the strings returned by GetTokenText; an
        /// element value at this index would fail the cast.
        /// </summary>
        string Token(int index)
        {
            return (string)m_parser.GetReductionSyntaxNode(index);
        }

        /// <summary>
        /// Supplies the string value for the current terminal. Operators, keywords, identifiers and
        /// numeric literals are returned as written. Name literals lose their first character and
        /// string literals lose their outer quotes. The Optional keyword has its character position
        /// recorded first. Any other symbol gets null.
        /// </summary>
        public string GetTokenText()
        {
            switch ((SymbolConstants)m_parser.TokenSymbol.Index)
            {
                case SymbolConstants.SYMBOL_MINUS:                  /* '-' */
                case SymbolConstants.SYMBOL_AMP:                    /* '&' */
                case SymbolConstants.SYMBOL_TIMES:                  /* '*' */
                case SymbolConstants.SYMBOL_DIV:                    /* '/' */
                case SymbolConstants.SYMBOL_CARET:                  /* '^' */
                case SymbolConstants.SYMBOL_PLUS:                   /* '+' */
                case SymbolConstants.SYMBOL_LT:                     /* '<' */
                case SymbolConstants.SYMBOL_LTEQ:                   /* '<=' */
                case SymbolConstants.SYMBOL_LTGT:                   /* '<>' */
                case SymbolConstants.SYMBOL_EQ:                    /* '=' */
                case SymbolConstants.SYMBOL_GT:                     /* '>' */
                case SymbolConstants.SYMBOL_GTEQ:                   /* '>=' */
                case SymbolConstants.SYMBOL_AND:                    /* and */
                case SymbolConstants.SYMBOL_CHILD:                  /* Child */
                case SymbolConstants.SYMBOL_CONTINUE:               /* Continue */
                case SymbolConstants.SYMBOL_DO:                     /* Do */
                case SymbolConstants.SYMBOL_EXIT:                   /* Exit */
                case SymbolConstants.SYMBOL_FALSE:                  /* False */
                case SymbolConstants.SYMBOL_FOR:                    /* For */
                case SymbolConstants.SYMBOL_FUNCTION:               /* Function */
                case SymbolConstants.SYMBOL_INTLITERAL:             /* IntLiteral */
                case SymbolConstants.SYMBOL_HEXLITERAL:             /* HexLiteral */
                case SymbolConstants.SYMBOL_METHOD:                 /* Method */
                case SymbolConstants.SYMBOL_NOT:                    /* not */
                case SymbolConstants.SYMBOL_NOVALUE:                /* NoValue */
                case SymbolConstants.SYMBOL_OR:                     /* or */
                case SymbolConstants.SYMBOL_REALLITERAL:            /* RealLiteral */
                case SymbolConstants.SYMBOL_RETURN:                 /* Return */
                case SymbolConstants.SYMBOL_RULE:                   /* Rule */
                case SymbolConstants.SYMBOL_SELECT:                 /* Select */
                case SymbolConstants.SYMBOL_TRUE:                   /* True */
                case SymbolConstants.SYMBOL_TRY:                    /* Try */
                case SymbolConstants.SYMBOL_UNTIL:                  /* Until */
                case SymbolConstants.SYMBOL_WHILE:                  /* While */
                    return this.m_parser.TokenText;
                case SymbolConstants.SYMBOL_ID:                     /* ID */
                    return this.m_parser.TokenText;
                case SymbolConstants.SYMBOL_NAMELITERAL:            /* NameLiteral */
                    // Drops the leading #, so #Alpha becomes Alpha.
                    return this.m_parser.TokenText.Remove(0, 1); /* Remove '#'*/
                case SymbolConstants.SYMBOL_STRINGLITERAL:          /* MAIN_STRING-LITERAL */

                    string stringLiteral = this.m_parser.TokenText;
                    // Drops the first and last characters, so the six-character token "x""y"
                    // (outer quotes included) becomes x""y. The doubled quote is collapsed later
                    // by CreateLiteralExpression.
                    string substr = stringLiteral.Substring(1, stringLiteral.Length - 2);

                    return substr; /* Strip off double-quotes at start and end*/
                case SymbolConstants.SYMBOL_OPTIONAL:
                    // The token's character position is stored on m_IntentParser before the
                    // keyword text is returned.
                    m_IntentParser.OptionTokenPosition = m_parser.TokenCharPosition;
                    return m_parser.TokenText;
            }
            return null;
        }
    }
}
