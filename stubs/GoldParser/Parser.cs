// Stand-in for the GOLD parsing engine (namespace GoldParser), written from its callers in this
// repository (033's IntentParser and IntentContext): a longest-match tokenizer and an LALR(1)
// parser driven by Grammar's tables, reporting one message per Parse call.
using System.Collections.Generic;
using System.IO;

namespace GoldParser
{
	public enum ParseMessage { TokenRead, Reduction, Accept, NotLoadedError, LexicalError, SyntaxError, CommentError, InternalError }

	/// <summary>Called once for each physical source line, with its offset and its length without
	/// the line break.</summary>
	public delegate void SourceLineReadCallback(Parser parser, int lineStart, int lineLength);

	public class Parser
	{
		sealed class Token
		{
			public Symbol Symbol;
			public string Text;
			public int Position, Line, State;
			public object SyntaxNode;
		}

		Grammar m_grammar;
		string m_text;
		int m_pos;
		List<int> m_lineStarts = new List<int>();
		/// <summary>Index of the current line: the line of the last token shifted (or of an error),
		/// and the last line handed to the callback. -1 before the first.</summary>
		int m_line = -1;
		Stack<Token> m_stack = new Stack<Token>();
		/// <summary>The lookahead (input) token, and the last token read.</summary>
		Token m_input, m_token;
		/// <summary>The token whose syntax node TokenSyntaxNode reads and writes.</summary>
		Token m_node;
		Token[] m_reduction;
		Rule m_rule;

		public Parser(TextReader reader, Grammar grammar)
		{
			m_grammar = grammar;
			m_text = reader.ReadToEnd();
			m_lineStarts.Add(0);
			for (int i = 0; i < m_text.Length; i++)
			{
				if (m_text[i] == '\r' && i + 1 < m_text.Length && m_text[i + 1] == '\n')
					i++;
				if ((m_text[i] == '\r' || m_text[i] == '\n') && i + 1 < m_text.Length)
					m_lineStarts.Add(i + 1);
			}
			m_stack.Push(new Token());
		}

		public bool TrimReductions { get; set; }
		public SourceLineReadCallback SourceLineReadCallback { get; set; }

		public object TokenSyntaxNode
		{
			get { return m_node == null ? null : m_node.SyntaxNode; }
			set { if (m_node != null) m_node.SyntaxNode = value; }
		}

		public object GetReductionSyntaxNode(int index)
		{
			return m_reduction[index].SyntaxNode;
		}

		public Rule ReductionRule { get { return m_rule; } }
		public Symbol TokenSymbol { get { return m_token == null ? null : m_token.Symbol; } }
		public string TokenText { get { return m_token == null ? null : m_token.Text; } }
		/// <summary>1-based line of the last token read.</summary>
		public int TokenLineNumber { get { return m_token == null ? 0 : m_token.Line + 1; } }
		/// <summary>0-based column of the last token read.</summary>
		public int TokenLinePosition { get { return m_token == null ? 0 : m_token.Position - m_lineStarts[m_token.Line]; } }
		/// <summary>Offset of the last token read in the whole input.</summary>
		public int TokenCharPosition { get { return m_token == null ? 0 : m_token.Position; } }
		/// <summary>1-based number of the current line.</summary>
		public int LineNumber { get { return m_line + 1; } }
		/// <summary>0-based column of the last token read when it is on the current line, else 0.</summary>
		public int LinePosition { get { return m_token != null && m_token.Line == m_line ? TokenLinePosition : 0; } }
		public string LineText { get { return m_line < 0 ? "" : m_text.Substring(m_lineStarts[m_line], LineLength(m_line)); } }

		/// <summary>Drops the lookahead token, so the next Parse reads a new one.</summary>
		public void PopInputToken()
		{
			m_input = null;
		}

		int LineLength(int line)
		{
			int end = line + 1 < m_lineStarts.Count ? m_lineStarts[line + 1] : m_text.Length;
			while (end > m_lineStarts[line] && (m_text[end - 1] == '\n' || m_text[end - 1] == '\r'))
				end--;
			return end - m_lineStarts[line];
		}

		/// <summary>Makes line the current one, handing each line up to it to the callback in turn.
		/// Lines are announced as their first token is shifted, so reductions made on a lookahead
		/// from the next line still see the line they belong to.</summary>
		void AdvanceTo(int line)
		{
			while (m_line < line)
			{
				m_line++;
				if (SourceLineReadCallback != null)
					SourceLineReadCallback(this, m_lineStarts[m_line], LineLength(m_line));
			}
		}

		Token ReadToken()
		{
			for (;;)
			{
				Token t = new Token { Position = m_pos, Text = "" };
				int line = m_lineStarts.BinarySearch(m_pos);
				t.Line = line >= 0 ? line : ~line - 1;
				if (m_pos >= m_text.Length)
				{
					t.Symbol = m_grammar.EndSymbol();
					return t;
				}
				int length = 0;
				foreach (Symbol s in m_grammar.Symbols)
				{
					int n = 0;
					if (s.Text != null)
					{
						if (m_pos + s.Text.Length <= m_text.Length && string.Compare(m_text, m_pos, s.Text, 0, s.Text.Length, System.StringComparison.OrdinalIgnoreCase) == 0)
							n = s.Text.Length;
					}
					else if (s.Pattern != null)
						n = s.Pattern.Match(m_text, m_pos).Length;
					// longest match; a literal wins over a pattern of the same length
					if (n > length || (n == length && n > 0 && s.Text != null && t.Symbol.Text == null))
					{
						t.Symbol = s;
						length = n;
					}
				}
				if (t.Symbol == null)
				{
					t.Symbol = System.Array.Find(m_grammar.Symbols, s => s.Kind == SymbolKind.Error);
					length = 1;
				}
				m_pos += length;
				if (t.Symbol.Kind == SymbolKind.Noise)
					continue;
				if (t.Symbol.Kind == SymbolKind.Comment)
				{
					while (m_pos < m_text.Length && m_text[m_pos] != '\r' && m_text[m_pos] != '\n')
						m_pos++;
					continue;
				}
				t.Text = m_text.Substring(t.Position, length);
				return t;
			}
		}

		public ParseMessage Parse()
		{
			if (m_grammar == null || m_grammar.Actions == null)
				return ParseMessage.NotLoadedError;
			int symbols = m_grammar.Symbols.Length;
			for (;;)
			{
				if (m_input == null)
				{
					m_input = m_token = m_node = ReadToken();
					if (m_input.Symbol.Kind != SymbolKind.Error)
						return ParseMessage.TokenRead;
					AdvanceTo(m_input.Line);
					return ParseMessage.LexicalError;
				}
				int action = m_grammar.Actions[m_stack.Peek().State * symbols + m_input.Symbol.Index];
				switch (action & 3)
				{
					case Grammar.Shift:
						m_input.State = action >> 2;
						m_stack.Push(m_input);
						AdvanceTo(m_input.Line);
						m_input = null;
						break;
					case Grammar.Reduce:
						Rule rule = m_grammar.Rules[action >> 2];
						Token head;
						bool trimmed = TrimReductions && rule.Body.Length == 1 && rule.Body[0].Kind == SymbolKind.Nonterminal;
						if (trimmed)
							head = m_stack.Pop();
						else
						{
							head = new Token { Position = m_input.Position, Line = m_input.Line };
							m_reduction = new Token[rule.Body.Length];
							for (int i = m_reduction.Length - 1; i >= 0; i--)
								m_reduction[i] = m_stack.Pop();
						}
						head.Symbol = rule.Head;
						int target = m_grammar.Actions[m_stack.Peek().State * symbols + rule.Head.Index];
						if ((target & 3) != Grammar.Shift)
							return ParseMessage.InternalError;
						head.State = target >> 2;
						m_stack.Push(head);
						if (!trimmed)
						{
							m_rule = rule;
							m_node = head;
							return ParseMessage.Reduction;
						}
						break;
					case Grammar.Accept:
						AdvanceTo(m_lineStarts.Count - 1);
						m_node = m_stack.Peek();
						return ParseMessage.Accept;
					default:
						AdvanceTo(m_input.Line);
						return ParseMessage.SyntaxError;
				}
			}
		}
	}
}
