// Stand-in for the Actipro SyntaxEditor languages, written from the calls in 020 (not from the
// maker's code): the language base with the hooks the editor calls, word breaking, lexical
// states, and the dynamic language that tokenizes text with the states, scopes, regular
// expression patterns and styles of a plain XML definition (see LoadFromXml).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace ActiproSoftware.SyntaxEditor
{
	/// <summary>Decides which characters belong to words (double-click, GetWordText).</summary>
	public interface IWordBreakFinder
	{
		bool IsWordCharacter(char c);
		bool IsStandaloneCharacter(char c);
	}

	public class DefaultWordBreakFinder : IWordBreakFinder
	{
		public DefaultWordBreakFinder()
		{
			WordContainsAdditionalCharacters = new List<char>();
			WordStandaloneCharacters = new List<char>("!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~");
		}

		/// <summary>Characters that are part of a word besides letters and digits.</summary>
		public List<char> WordContainsAdditionalCharacters { get; private set; }
		/// <summary>Characters that form a word of their own.</summary>
		public List<char> WordStandaloneCharacters { get; private set; }

		public bool IsWordCharacter(char c) { return char.IsLetterOrDigit(c) || WordContainsAdditionalCharacters.Contains(c); }
		public bool IsStandaloneCharacter(char c) { return WordStandaloneCharacters.Contains(c); }
	}

	/// <summary>A state of the lexer (default text, comment, string…); tokens record the state they were read in.</summary>
	public class LexicalState
	{
		internal LexicalState(string key) { Key = key; }

		public string Key { get; private set; }
		internal string TokenKey;
		internal HighlightingStyle Style;
		internal readonly List<Addons.Dynamic.PatternGroup> PatternGroups = new List<Addons.Dynamic.PatternGroup>();
		internal readonly List<Addons.Dynamic.PatternGroup[]> Scopes = new List<Addons.Dynamic.PatternGroup[]>();
		internal readonly List<LexicalState> ChildStates = new List<LexicalState>();
	}

	public class LexicalStateCollection : IEnumerable<LexicalState>
	{
		internal readonly List<LexicalState> states = new List<LexicalState>();

		public int Count { get { return states.Count; } }
		public LexicalState this[int index] { get { return states[index]; } }
		public LexicalState this[string key] { get { return states.Find(s => s.Key == key); } }

		public IEnumerator<LexicalState> GetEnumerator() { return states.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>How tokens of a style are drawn.</summary>
	sealed class HighlightingStyle
	{
		internal Color ForeColor, BackColor;
		internal bool Bold, Italic;
	}

	/// <summary>A character that, typed in one of the valid states, raises TriggerActivated.</summary>
	public class KeyPressTrigger
	{
		public KeyPressTrigger(string key, char character) { Key = key; Character = character; ValidStates = new List<string>(); }

		public string Key { get; private set; }
		public char Character { get; private set; }
		/// <summary>Keys of the lexical states the trigger works in; empty means all.</summary>
		public List<string> ValidStates { get; private set; }
	}

	/// <summary>A language: tokenizes text and takes part in editing through the hooks below.</summary>
	public abstract class SyntaxLanguage
	{
		internal static readonly SyntaxLanguage Plain = Addons.Dynamic.DynamicSyntaxLanguage.LoadFromXml(new StringReader(
			"<SyntaxLanguage Key='PlainText'><States><State Key='DefaultState'><PatternGroups>" +
			"<RegexPatternGroup TokenKey='LineTerminatorToken' PatternValue='\\r\\n|\\r|\\n' IsWhitespace='True'/>" +
			"<RegexPatternGroup TokenKey='WhitespaceToken' PatternValue='[ \\t]+' IsWhitespace='True'/>" +
			"<RegexPatternGroup TokenKey='TextToken' PatternValue='\\S+'/></PatternGroups></State></States></SyntaxLanguage>"));

		IWordBreakFinder wordBreakFinder;

		protected SyntaxLanguage(string key)
		{
			Key = key;
			LexicalStates = new LexicalStateCollection();
			Triggers = new List<KeyPressTrigger>();
			ResetLineCommentDelimiter();
		}

		public string Key { get; protected set; }
		public LexicalStateCollection LexicalStates { get; private set; }
		public List<KeyPressTrigger> Triggers { get; private set; }
		public string LineCommentDelimiter { get; set; }

		public virtual void ResetLineCommentDelimiter() { LineCommentDelimiter = null; }
		public virtual bool ShouldSerializeLineCommentDelimiter() { return LineCommentDelimiter != null; }

		public virtual IWordBreakFinder WordBreakFinder
		{
			get { return wordBreakFinder ?? (wordBreakFinder = new DefaultWordBreakFinder()); }
		}

		public virtual bool IntelliPromptParameterInfoSupported { get { return false; } }
		/// <summary>Called for Ctrl+Shift+Space; true when parameter info was shown.</summary>
		public virtual bool ShowIntelliPromptParameterInfo(SyntaxEditor syntaxEditor) { return false; }

		/// <summary>Called after a character was typed and inserted.</summary>
		protected internal virtual void OnSyntaxEditorKeyTyped(SyntaxEditor syntaxEditor, KeyTypedEventArgs e) { }
		/// <summary>Called after the editor raised TriggerActivated.</summary>
		protected internal virtual void OnSyntaxEditorTriggerActivated(SyntaxEditor syntaxEditor, TriggerEventArgs e) { }
		/// <summary>Called when the caret moves to another argument of the shown parameter info.</summary>
		protected internal virtual void OnSyntaxEditorIntelliPromptParameterInfoParameterIndexChanged(SyntaxEditor syntaxEditor, EventArgs e) { }
		/// <summary>Called after the outlining tree was rebuilt for a change.</summary>
		protected internal virtual void OnDocumentAutomaticOutliningComplete(Document document, DocumentModificationEventArgs e) { }

		internal abstract List<Token> Tokenize(string text);
	}
}

namespace ActiproSoftware.SyntaxEditor.Addons.Dynamic
{
	/// <summary>One pattern of a state: a regular expression anchored at the reading position.</summary>
	sealed class PatternGroup
	{
		internal string TokenKey;
		internal HighlightingStyle Style;
		internal bool IsWhitespace;
		internal Regex Regex;
	}

	/// <summary>
	/// A language read from an XML definition. Root <c>SyntaxLanguage</c> (attributes Key,
	/// SyntaxLanguageTypeName: the class to create through its (string key, bool secure)
	/// constructor, Secure); children <c>Macros/Macro</c> (Key, Value: <c>{Key}</c> in patterns is
	/// replaced by Value), <c>Styles/Style</c> (Key, ForeColor, BackColor, Bold, Italic),
	/// <c>Triggers/KeyPressTrigger</c> (Key, Character, <c>KeyPressTriggerValidStates/KeyPressTriggerValidState</c>
	/// State) and <c>States/State</c> (Key, TokenKey and Style for unmatched text) with
	/// <c>Scopes/Scope</c> (a pattern group of Type StartScope and one of Type EndScope: the state is
	/// entered from a parent that lists it in <c>ChildStates/ChildState</c> Key, and left by the end
	/// pattern; an empty end match leaves without a token) and <c>PatternGroups</c>.
	/// A pattern group is <c>RegexPatternGroup</c> (PatternValue: a .NET regular expression) or
	/// <c>ExplicitPatternGroup</c> (PatternValue, or words separated by white space in
	/// <c>ExplicitPatterns</c>), with TokenKey, Style, IsWhitespace, LookAhead, LookBehind and
	/// CaseSensitivity (Sensitive by default, or Insensitive). At each position the longest match
	/// wins; on a tie the end scope, then child scopes, then the pattern groups in order.
	/// </summary>
	public class DynamicSyntaxLanguage : SyntaxLanguage
	{
		public DynamicSyntaxLanguage() : this(null, false) { }
		public DynamicSyntaxLanguage(string key, bool secure) : base(key) { Secure = secure; }

		public bool Secure { get; private set; }

		public static DynamicSyntaxLanguage LoadFromXml(string path)
		{
			using (Stream stream = File.OpenRead(path))
				return LoadFromXml(stream);
		}

		public static DynamicSyntaxLanguage LoadFromXml(Stream stream) { return LoadFromXml(new StreamReader(stream)); }

		internal static DynamicSyntaxLanguage LoadFromXml(TextReader reader)
		{
			XmlDocument xml = new XmlDocument();
			xml.Load(reader);
			XmlElement root = xml.DocumentElement;
			string key = Attr(root, "Key"), typeName = Attr(root, "SyntaxLanguageTypeName");
			bool secure = Attr(root, "Secure") == "True";
			DynamicSyntaxLanguage language = typeName == null ? new DynamicOutliningSyntaxLanguage(key, secure)
				: (DynamicSyntaxLanguage)Activator.CreateInstance(FindType(typeName), key, secure);
			language.Load(root);
			return language;
		}

		static Type FindType(string typeName)
		{
			Type type = Type.GetType(typeName);
			string name = typeName.Split(',')[0].Trim();
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				type = type ?? assembly.GetType(name);
			if (type == null)
				throw new TypeLoadException(typeName);
			return type;
		}

		static string Attr(XmlElement e, string name) { return e.HasAttribute(name) ? e.GetAttribute(name) : null; }

		static IEnumerable<XmlElement> Children(XmlElement e, string name)
		{
			foreach (XmlNode node in e.ChildNodes)
				if (node is XmlElement && (name == null || node.LocalName == name))
					yield return (XmlElement)node;
		}

		static IEnumerable<XmlElement> Grandchildren(XmlElement e, string name)
		{
			return Children(e, name).SelectMany(c => Children(c, null));
		}

		void Load(XmlElement root)
		{
			Dictionary<string, string> macros = Grandchildren(root, "Macros").ToDictionary(m => Attr(m, "Key"), m => Attr(m, "Value"));
			Func<string, string> expand = p => p == null ? null : Regex.Replace(p, @"\{(\w+)\}", m => macros.ContainsKey(m.Groups[1].Value) ? macros[m.Groups[1].Value] : m.Value);

			Dictionary<string, HighlightingStyle> styles = new Dictionary<string, HighlightingStyle>();
			foreach (XmlElement s in Grandchildren(root, "Styles")) {
				HighlightingStyle style = new HighlightingStyle();
				style.ForeColor = Attr(s, "ForeColor") != null ? ColorTranslator.FromHtml(Attr(s, "ForeColor")) : Color.Empty;
				style.BackColor = Attr(s, "BackColor") != null ? ColorTranslator.FromHtml(Attr(s, "BackColor")) : Color.Empty;
				style.Bold = Attr(s, "Bold") == "True";
				style.Italic = Attr(s, "Italic") == "True";
				styles[Attr(s, "Key")] = style;
			}
			Func<XmlElement, HighlightingStyle> styleOf = e => Attr(e, "Style") != null ? styles[Attr(e, "Style")] : null;

			Func<XmlElement, PatternGroup> group = e => {
				string pattern = expand(Attr(e, "PatternValue"));
				if (e.LocalName == "ExplicitPatternGroup") {
					List<string> words = new List<string>();
					if (pattern != null) words.Add(pattern);
					foreach (XmlElement list in Children(e, "ExplicitPatterns"))
						words.AddRange(list.InnerText.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
					pattern = string.Join("|", words.OrderByDescending(w => w.Length).Select(Regex.Escape));
				}
				string behind = expand(Attr(e, "LookBehind")), ahead = expand(Attr(e, "LookAhead"));
				pattern = "\\G" + (behind != null ? "(?<=" + behind + ")" : "") + "(?:" + pattern + ")" + (ahead != null ? "(?=" + ahead + ")" : "");
				RegexOptions options = RegexOptions.Multiline | RegexOptions.CultureInvariant;
				if (Attr(e, "CaseSensitivity") != null && Attr(e, "CaseSensitivity") != "Sensitive")
					options |= RegexOptions.IgnoreCase;
				return new PatternGroup { TokenKey = Attr(e, "TokenKey"), Style = styleOf(e), IsWhitespace = Attr(e, "IsWhitespace") == "True", Regex = new Regex(pattern, options) };
			};

			List<XmlElement> stateElements = Grandchildren(root, "States").ToList();
			foreach (XmlElement s in stateElements)
				LexicalStates.states.Add(new LexicalState(Attr(s, "Key")));
			foreach (XmlElement s in stateElements) {
				LexicalState state = LexicalStates[Attr(s, "Key")];
				state.TokenKey = Attr(s, "TokenKey");
				state.Style = styleOf(s);
				foreach (XmlElement scope in Grandchildren(s, "Scopes")) {
					List<XmlElement> parts = Children(scope, null).ToList();
					state.Scopes.Add(new[] { group(parts.First(p => Attr(p, "Type") == "StartScope")), group(parts.First(p => Attr(p, "Type") == "EndScope")) });
				}
				foreach (XmlElement g in Grandchildren(s, "PatternGroups"))
					state.PatternGroups.Add(group(g));
				foreach (XmlElement c in Grandchildren(s, "ChildStates"))
					state.ChildStates.Add(LexicalStates[Attr(c, "Key")]);
			}

			foreach (XmlElement t in Grandchildren(root, "Triggers")) {
				KeyPressTrigger trigger = new KeyPressTrigger(Attr(t, "Key"), Attr(t, "Character")[0]);
				foreach (XmlElement v in Grandchildren(t, "KeyPressTriggerValidStates"))
					trigger.ValidStates.Add(Attr(v, "State"));
				Triggers.Add(trigger);
			}
		}

		internal override List<Token> Tokenize(string text)
		{
			List<Token> tokens = new List<Token>();
			// Each entry is a state and the scope (start and end pattern) it was entered by.
			List<KeyValuePair<LexicalState, PatternGroup[]>> stack = new List<KeyValuePair<LexicalState, PatternGroup[]>>();
			stack.Add(new KeyValuePair<LexicalState, PatternGroup[]>(LexicalStates[0], null));
			int pos = 0;
			while (pos < text.Length) {
				LexicalState state = stack[stack.Count - 1].Key, enter = null;
				PatternGroup[] scope = stack[stack.Count - 1].Value, enterScope = null;
				PatternGroup best = null;
				int length = 0;
				bool end = false;
				if (scope != null) {
					Match m = scope[1].Regex.Match(text, pos);
					if (m.Success && m.Length == 0) {
						stack.RemoveAt(stack.Count - 1);
						continue;
					}
					if (m.Success) { best = scope[1]; length = m.Length; end = true; }
				}
				foreach (LexicalState child in state.ChildStates)
					foreach (PatternGroup[] s in child.Scopes) {
						Match m = s[0].Regex.Match(text, pos);
						if (m.Success && m.Length > length) { best = s[0]; length = m.Length; end = false; enter = child; enterScope = s; }
					}
				foreach (PatternGroup g in state.PatternGroups) {
					Match m = g.Regex.Match(text, pos);
					if (m.Success && m.Length > length) { best = g; length = m.Length; end = false; enter = null; }
				}
				if (best == null) {
					tokens.Add(new Token(state.TokenKey, pos, pos + 1, false, state, state.Style));
					pos++;
					continue;
				}
				if (enter != null) {
					stack.Add(new KeyValuePair<LexicalState, PatternGroup[]>(enter, enterScope));
					state = enter;
				}
				tokens.Add(new Token(best.TokenKey, pos, pos + length, best.IsWhitespace, state, best.Style ?? state.Style));
				if (end)
					stack.RemoveAt(stack.Count - 1);
				pos += length;
			}
			if (tokens.Count == 0)
				tokens.Add(new Token(LexicalStates[0].TokenKey, 0, 0, false, LexicalStates[0], null));
			return tokens;
		}
	}

	/// <summary>A dynamic language whose tokens open and close outlining nodes.</summary>
	public class DynamicOutliningSyntaxLanguage : DynamicSyntaxLanguage
	{
		public DynamicOutliningSyntaxLanguage() { }
		public DynamicOutliningSyntaxLanguage(string key, bool secure) : base(key, secure) { }

		/// <summary>Called for each token, the stream standing on it: whether it starts or ends a node, and the node's key.</summary>
		public virtual void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey, ref OutliningNodeAction tokenAction) { }

		/// <summary>Called for each node after outlining; sets the text shown while it is collapsed.</summary>
		public virtual void SetOutliningNodeCollapsedText(OutliningNode node) { }
	}
}
