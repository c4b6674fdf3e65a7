// Stand-in for the GOLD parsing engine (namespace GoldParser), written from its callers in this
// repository (033's IntentParser and IntentContext). The grammar is read from a plain-text table
// (symbols and productions in index order, see Intent3.cgt) and turned into a tokenizer and
// LALR(1) parse tables when it is loaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace GoldParser
{
	internal enum SymbolKind { Nonterminal, Terminal, End, Error, Noise, Comment }

	/// <summary>A grammar symbol; Index is its position in the table.</summary>
	public sealed class Symbol
	{
		internal SymbolKind Kind;
		/// <summary>Text of a literal terminal (matched ignoring case), or null.</summary>
		internal string Text;
		/// <summary>Pattern of a regex, noise or comment terminal, anchored at the scan position.</summary>
		internal Regex Pattern;

		internal Symbol(int index, string name, SymbolKind kind)
		{
			Index = index;
			Name = name;
			Kind = kind;
		}

		public int Index { get; private set; }
		internal string Name { get; private set; }
	}

	/// <summary>A production; Index is its position in the table.</summary>
	public sealed class Rule
	{
		internal Symbol Head;
		internal Symbol[] Body;

		internal Rule(int index, Symbol head, Symbol[] body)
		{
			Index = index;
			Head = head;
			Body = body;
		}

		public int Index { get; private set; }
	}

	public sealed class Grammar
	{
		internal const int Shift = 1, Reduce = 2, Accept = 3;
		internal Symbol[] Symbols;
		internal Rule[] Rules;
		/// <summary>Actions[state * Symbols.Length + symbol]: (target &lt;&lt; 2) | Shift (also the goto of
		/// a nonterminal), (rule &lt;&lt; 2) | Reduce, Accept, or 0 for an error.</summary>
		internal int[] Actions;

		/// <summary>Reads the text table (UTF-8) and builds the tables.</summary>
		public Grammar(BinaryReader reader)
		{
			MemoryStream text = new MemoryStream();
			byte[] chunk;
			while ((chunk = reader.ReadBytes(4096)).Length > 0)
				text.Write(chunk, 0, chunk.Length);
			Load(Encoding.UTF8.GetString(text.ToArray()));
			BuildTables();
		}

		static readonly Regex SymbolLine = new Regex(@"^(\S+)(?:\s+(\S+)(?:\s+(.*))?)?$");
		static readonly Regex RuleLine = new Regex(@"^(<[^>]+>)\s*::=(.*)$");

		static string Unquote(string name)
		{
			return name.Length > 2 && name[0] == '\'' && name[name.Length - 1] == '\'' ? name.Substring(1, name.Length - 2) : name;
		}

		void Load(string text)
		{
			List<Symbol> symbols = new List<Symbol>();
			List<Rule> rules = new List<Rule>();
			Dictionary<string, Symbol> byName = new Dictionary<string, Symbol>();
			string section = null;
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line[0] == '!')
					continue;
				if (line[0] == '[')
				{
					section = line;
					continue;
				}
				if (section == "[Symbols]")
				{
					Match m = SymbolLine.Match(line);
					string name = Unquote(m.Groups[1].Value), kind = m.Groups[2].Value, pattern = m.Groups[3].Value.Trim();
					Symbol s = new Symbol(symbols.Count, name, SymbolKind.Terminal);
					switch (kind)
					{
						case "": s.Kind = SymbolKind.Nonterminal; break;
						case "end": s.Kind = SymbolKind.End; break;
						case "error": s.Kind = SymbolKind.Error; break;
						case "literal": s.Text = pattern.Length > 0 ? pattern : name; break;
						case "noise": s.Kind = SymbolKind.Noise; break;
						case "comment": s.Kind = SymbolKind.Comment; break;
						case "regex": break;
						default: throw new InvalidDataException("Unknown symbol kind: " + line);
					}
					if (s.Text == null && pattern.Length > 0)
						s.Pattern = new Regex(@"\G(?:" + pattern + ")", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
					symbols.Add(s);
					byName.Add(name, s);
				}
				else if (section == "[Rules]")
				{
					Match m = RuleLine.Match(line);
					if (!m.Success)
						throw new InvalidDataException("Bad rule: " + line);
					List<Symbol> body = new List<Symbol>();
					foreach (string name in m.Groups[2].Value.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
						body.Add(Find(byName, Unquote(name)));
					rules.Add(new Rule(rules.Count, Find(byName, m.Groups[1].Value), body.ToArray()));
				}
			}
			Symbols = symbols.ToArray();
			Rules = rules.ToArray();
		}

		static Symbol Find(Dictionary<string, Symbol> byName, string name)
		{
			Symbol s;
			if (!byName.TryGetValue(name, out s))
				throw new InvalidDataException("Unknown symbol in rule: " + name);
			return s;
		}

		#region LALR(1) tables

		// An item is a production with a dot: (rule << 6) | dot. Lookahead sets are bit sets over
		// the symbol indexes, with one extra bit (Marker) for the propagation pass.
		int m_words, m_marker, m_start;
		Rule[] m_rules;
		List<int>[] m_byHead;
		Dictionary<int, ulong[]> m_firstAfter = new Dictionary<int, ulong[]>();
		HashSet<int> m_nullAfter = new HashSet<int>();

		static int Item(int rule, int dot) { return (rule << 6) | dot; }

		static bool Or(ulong[] into, ulong[] from)
		{
			bool changed = false;
			for (int i = 0; i < into.Length; i++)
			{
				ulong v = into[i] | from[i];
				changed |= v != into[i];
				into[i] = v;
			}
			return changed;
		}

		static bool Has(ulong[] set, int bit) { return (set[bit >> 6] & (1UL << (bit & 63))) != 0; }

		ulong[] Set(int bit)
		{
			ulong[] set = new ulong[m_words];
			set[bit >> 6] |= 1UL << (bit & 63);
			return set;
		}

		void BuildTables()
		{
			int n = Symbols.Length;
			m_marker = n;
			m_words = (n + 64) / 64;
			// Production m_start is the added S' ::= <start symbol>, the head of production 0.
			m_start = Rules.Length;
			m_rules = new Rule[Rules.Length + 1];
			Rules.CopyTo(m_rules, 0);
			m_rules[m_start] = new Rule(m_start, null, new Symbol[] { Rules[0].Head });
			m_byHead = new List<int>[n];
			for (int i = 0; i < n; i++)
				m_byHead[i] = new List<int>();
			foreach (Rule r in Rules)
				m_byHead[r.Head.Index].Add(r.Index);

			// nullable and FIRST sets
			bool[] nullable = new bool[n];
			ulong[][] first = new ulong[n][];
			for (int i = 0; i < n; i++)
				first[i] = Symbols[i].Kind == SymbolKind.Nonterminal ? new ulong[m_words] : Set(i);
			for (bool changed = true; changed; )
			{
				changed = false;
				foreach (Rule r in Rules)
				{
					bool all = true;
					foreach (Symbol x in r.Body)
					{
						changed |= Or(first[r.Head.Index], first[x.Index]);
						if (!nullable[x.Index]) { all = false; break; }
					}
					if (all && !nullable[r.Head.Index])
						nullable[r.Head.Index] = changed = true;
				}
			}
			foreach (Rule r in m_rules)
				for (int d = 0; d < r.Body.Length; d++)
				{
					ulong[] f = new ulong[m_words];
					bool all = true;
					for (int k = d + 1; k < r.Body.Length && all; k++)
					{
						Or(f, first[r.Body[k].Index]);
						all = nullable[r.Body[k].Index];
					}
					m_firstAfter[Item(r.Index, d)] = f;
					if (all)
						m_nullAfter.Add(Item(r.Index, d));
				}

			// LR(0) states
			List<int[]> kernels = new List<int[]>();
			List<Dictionary<int, int>> gotos = new List<Dictionary<int, int>>();
			Dictionary<string, int> stateOf = new Dictionary<string, int>();
			Func<List<int>, int> state = items =>
			{
				items.Sort();
				string key = string.Join(",", items);
				int s;
				if (!stateOf.TryGetValue(key, out s))
				{
					stateOf[key] = s = kernels.Count;
					kernels.Add(items.ToArray());
					gotos.Add(new Dictionary<int, int>());
				}
				return s;
			};
			state(new List<int> { Item(m_start, 0) });
			for (int s = 0; s < kernels.Count; s++)
			{
				SortedDictionary<int, List<int>> next = new SortedDictionary<int, List<int>>();
				foreach (int item in Closure0(kernels[s]))
				{
					Rule r = m_rules[item >> 6];
					int d = item & 63;
					if (d == r.Body.Length)
						continue;
					List<int> moved;
					if (!next.TryGetValue(r.Body[d].Index, out moved))
						next[r.Body[d].Index] = moved = new List<int>();
					moved.Add(item + 1);
				}
				foreach (KeyValuePair<int, List<int>> e in next)
					gotos[s][e.Key] = state(e.Value);
			}

			// LALR(1) lookaheads of the kernel items: spontaneous ones, then propagation
			int states = kernels.Count;
			ulong[][][] la = new ulong[states][][];
			for (int s = 0; s < states; s++)
			{
				la[s] = new ulong[kernels[s].Length][];
				for (int k = 0; k < la[s].Length; k++)
					la[s][k] = new ulong[m_words];
			}
			la[0][0] = Set(EndSymbol().Index);
			List<int[]> links = new List<int[]>();
			ulong[] marker = Set(m_marker);
			for (int s = 0; s < states; s++)
				for (int k = 0; k < kernels[s].Length; k++)
					foreach (KeyValuePair<int, ulong[]> e in Closure1(new int[] { kernels[s][k] }, new ulong[][] { marker }))
					{
						Rule r = m_rules[e.Key >> 6];
						int d = e.Key & 63;
						if (d == r.Body.Length)
							continue;
						int t = gotos[s][r.Body[d].Index];
						int j = Array.IndexOf(kernels[t], e.Key + 1);
						ulong[] spontaneous = (ulong[])e.Value.Clone();
						spontaneous[m_marker >> 6] &= ~(1UL << (m_marker & 63));
						Or(la[t][j], spontaneous);
						if (Has(e.Value, m_marker))
							links.Add(new int[] { s, k, t, j });
					}
			for (bool changed = true; changed; )
			{
				changed = false;
				foreach (int[] l in links)
					changed |= Or(la[l[2]][l[3]], la[l[0]][l[1]]);
			}

			// action table
			Actions = new int[states * n];
			StringBuilder conflicts = new StringBuilder();
			for (int s = 0; s < states; s++)
			{
				foreach (KeyValuePair<int, int> e in gotos[s])
					Actions[s * n + e.Key] = (e.Value << 2) | Shift;
				foreach (KeyValuePair<int, ulong[]> e in Closure1(kernels[s], la[s]))
				{
					int r = e.Key >> 6;
					if ((e.Key & 63) != m_rules[r].Body.Length)
						continue;
					int action = r == m_start ? Accept : (r << 2) | Reduce;
					for (int a = 0; a < n; a++)
					{
						if (!Has(e.Value, a))
							continue;
						int old = Actions[s * n + a];
						if (old != 0 && old != action)
							conflicts.AppendFormat("state {0} on {1}: {2} / rule {3}\n", s, Symbols[a].Name, (old & 3) == Shift ? "shift" : "rule " + (old >> 2), r);
						else
							Actions[s * n + a] = action;
					}
				}
			}
			if (conflicts.Length > 0)
				throw new InvalidDataException("The grammar is not LALR(1):\n" + conflicts);
		}

		internal Symbol EndSymbol()
		{
			return Array.Find(Symbols, s => s.Kind == SymbolKind.End);
		}

		List<int> Closure0(int[] kernel)
		{
			List<int> items = new List<int>(kernel);
			HashSet<int> heads = new HashSet<int>();
			for (int i = 0; i < items.Count; i++)
			{
				Rule r = m_rules[items[i] >> 6];
				int d = items[i] & 63;
				if (d < r.Body.Length && r.Body[d].Kind == SymbolKind.Nonterminal && heads.Add(r.Body[d].Index))
					foreach (int p in m_byHead[r.Body[d].Index])
						items.Add(Item(p, 0));
			}
			return items;
		}

		/// <summary>The LR(1) closure of kernel items with their lookahead sets.</summary>
		Dictionary<int, ulong[]> Closure1(int[] kernel, ulong[][] lookaheads)
		{
			Dictionary<int, ulong[]> items = new Dictionary<int, ulong[]>();
			Queue<int> work = new Queue<int>();
			Action<int, ulong[]> add = (item, set) =>
			{
				ulong[] old;
				if (!items.TryGetValue(item, out old))
				{
					items[item] = (ulong[])set.Clone();
					work.Enqueue(item);
				}
				else if (Or(old, set))
					work.Enqueue(item);
			};
			for (int k = 0; k < kernel.Length; k++)
				add(kernel[k], lookaheads[k]);
			while (work.Count > 0)
			{
				int item = work.Dequeue();
				Rule r = m_rules[item >> 6];
				int d = item & 63;
				if (d == r.Body.Length || r.Body[d].Kind != SymbolKind.Nonterminal)
					continue;
				ulong[] follow = (ulong[])m_firstAfter[item].Clone();
				if (m_nullAfter.Contains(item))
					Or(follow, items[item]);
				foreach (int p in m_byHead[r.Body[d].Index])
					add(Item(p, 0), follow);
			}
			return items;
		}

		#endregion
	}
}
