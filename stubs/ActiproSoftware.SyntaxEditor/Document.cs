// Stand-in for the Actipro SyntaxEditor text model, written from the calls in 020, 021 and 025
// (not from the maker's code): a document of text with lines, the tokens its language makes,
// text and token streams over them, outlining nodes and span indicators (error underlines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace ActiproSoftware.SyntaxEditor
{
	/// <summary>A range of document offsets; an empty range has equal start and end.</summary>
	public struct TextRange
	{
		readonly int start, end;

		public TextRange(int offset) : this(offset, offset) { }
		public TextRange(int startOffset, int endOffset) { start = startOffset; end = endOffset; }

		public int StartOffset { get { return start; } }
		public int EndOffset { get { return end; } }
		public int FirstOffset { get { return Math.Min(start, end); } }
		public int LastOffset { get { return Math.Max(start, end); } }
		public int Length { get { return LastOffset - FirstOffset; } }

		public static bool operator ==(TextRange a, TextRange b) { return a.start == b.start && a.end == b.end; }
		public static bool operator !=(TextRange a, TextRange b) { return !(a == b); }
		public override bool Equals(object obj) { return obj is TextRange && this == (TextRange)obj; }
		public override int GetHashCode() { return start * 397 ^ end; }
		public override string ToString() { return start + "-" + end; }
	}

	/// <summary>A token of the document, as the language's lexer made it.</summary>
	public interface IToken
	{
		string Key { get; }
		int StartOffset { get; }
		int EndOffset { get; }
		int Length { get; }
		bool IsWhitespace { get; }
		LexicalState LexicalState { get; }
		TextRange TextRange { get; }
	}

	sealed class Token : IToken
	{
		internal Token(string key, int start, int end, bool whitespace, LexicalState state, HighlightingStyle style)
		{
			Key = key; StartOffset = start; EndOffset = end; IsWhitespace = whitespace; LexicalState = state; Style = style;
		}

		public string Key { get; private set; }
		public int StartOffset { get; private set; }
		public int EndOffset { get; private set; }
		public int Length { get { return EndOffset - StartOffset; } }
		public bool IsWhitespace { get; private set; }
		public LexicalState LexicalState { get; private set; }
		public TextRange TextRange { get { return new TextRange(StartOffset, EndOffset); } }
		internal HighlightingStyle Style { get; private set; }
	}

	/// <summary>The tokens of a document in order; never empty (an empty document has one empty token).</summary>
	public class TokenCollection : IEnumerable<IToken>
	{
		List<Token> tokens = new List<Token>();

		internal TokenCollection(Document document) { Document = document; }
		internal void Set(List<Token> list) { tokens = list; }

		public Document Document { get; private set; }
		public int Count { get { return tokens.Count; } }
		public IToken this[int index] { get { return tokens[index]; } }

		/// <summary>Index of the token that holds the offset; the last token for the document end.</summary>
		public int IndexOf(int offset)
		{
			int lo = 0, hi = tokens.Count - 1;
			if (offset >= Document.Length)
				return hi;
			while (lo < hi) {
				int mid = (lo + hi + 1) / 2;
				if (tokens[mid].StartOffset <= offset) lo = mid; else hi = mid - 1;
			}
			return lo;
		}

		public IEnumerator<IToken> GetEnumerator() { return tokens.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>One line of the document, without its line terminator.</summary>
	public class DocumentLine
	{
		internal DocumentLine(Document document, int index, int start, int end)
		{
			Document = document; Index = index; StartOffset = start; EndOffset = end;
		}

		public Document Document { get; private set; }
		public int Index { get; private set; }
		public int StartOffset { get; private set; }
		public int EndOffset { get; private set; }
		public int Length { get { return EndOffset - StartOffset; } }
		public string Text { get { return Document.GetSubstring(new TextRange(StartOffset, EndOffset)); } }
		public TextRange TextRange { get { return new TextRange(StartOffset, EndOffset); } }
	}

	public class DocumentLineCollection : IEnumerable<DocumentLine>
	{
		readonly Document document;
		internal List<int> starts = new List<int> { 0 };

		internal DocumentLineCollection(Document document) { this.document = document; }

		internal void Update(string text)
		{
			starts = new List<int> { 0 };
			for (int i = 0; i < text.Length; i++) {
				if (text[i] == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					i++;
				if (text[i] == '\n' || text[i] == '\r')
					starts.Add(i + 1);
			}
		}

		public int Count { get { return starts.Count; } }

		public DocumentLine this[int index]
		{
			get {
				int start = starts[index], end = document.Length;
				if (index + 1 < starts.Count) {
					end = starts[index + 1] - 1;
					if (end > start && document[end] == '\n' && document[end - 1] == '\r')
						end--;
				}
				return new DocumentLine(document, index, start, end);
			}
		}

		/// <summary>Index of the line that holds the offset.</summary>
		public int IndexOf(int offset)
		{
			int i = starts.BinarySearch(offset);
			return i >= 0 ? i : ~i - 1;
		}

		public IEnumerator<DocumentLine> GetEnumerator() { for (int i = 0; i < Count; i++) yield return this[i]; }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>What a text change did: where, what went, what came, and whether code (not typing) did it.</summary>
	public class DocumentModificationEventArgs : EventArgs
	{
		public DocumentModificationEventArgs(int offset, string deletedText, string insertedText, bool isProgrammaticTextReplacement)
		{
			Offset = offset; DeletedText = deletedText; InsertedText = insertedText; IsProgrammaticTextReplacement = isProgrammaticTextReplacement;
		}

		public int Offset { get; private set; }
		public string DeletedText { get; private set; }
		public string InsertedText { get; private set; }
		public bool IsProgrammaticTextReplacement { get; private set; }

		/// <summary>Where an offset of the old text lies in the new text.</summary>
		internal int Map(int offset)
		{
			if (offset <= Offset) return offset;
			if (offset >= Offset + DeletedText.Length) return offset - DeletedText.Length + InsertedText.Length;
			return Offset;
		}
	}

	/// <summary>The text being edited: lines, tokens of its language, outlining and error indicators.</summary>
	public class Document
	{
		string text = "";
		SyntaxLanguage language;
		bool modified;

		public Document()
		{
			Lines = new DocumentLineCollection(this);
			Tokens = new TokenCollection(this);
			FindReplace = new DocumentFindReplace(this);
			Outlining = new OutliningManager(this);
			SpanIndicatorLayers = new SpanIndicatorLayerCollection();
			Update(null);
		}

		public DocumentLineCollection Lines { get; private set; }
		public TokenCollection Tokens { get; private set; }
		public DocumentFindReplace FindReplace { get; private set; }
		public OutliningManager Outlining { get; private set; }
		public SpanIndicatorLayerCollection SpanIndicatorLayers { get; private set; }
		public bool ReadOnly { get; set; }
		public int Length { get { return text.Length; } }
		public char this[int offset] { get { return text[offset]; } }

		/// <summary>Setting the text is a programmatic replacement of the whole document.</summary>
		public string Text
		{
			get { return text; }
			set { Replace(0, text.Length, value ?? "", true); }
		}

		public SyntaxLanguage Language
		{
			get { return language; }
			set { language = value; Update(null); }
		}

		public bool Modified
		{
			get { return modified; }
			set {
				if (modified == value) return;
				modified = value;
				ModifiedChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public event EventHandler ModifiedChanged;
		public event EventHandler<DocumentModificationEventArgs> TextChanged;

		public string GetSubstring(TextRange range) { return text.Substring(range.FirstOffset, range.Length); }
		public string GetTokenText(IToken token) { return text.Substring(token.StartOffset, token.Length); }
		public string GetWordText(int offset) { return GetSubstring(GetWordTextRange(offset)); }
		public TextStream GetTextStream(int offset) { return new TextStream(this, offset); }
		public TokenStream GetTokenStream(int tokenIndex) { return new TokenStream(this, tokenIndex); }

		/// <summary>Replaces a range with new text, as an edit (not a programmatic replacement).</summary>
		public void ReplaceText(TextRange range, string newText) { Replace(range.FirstOffset, range.Length, newText ?? "", false); }

		internal IWordBreakFinder WordBreakFinder { get { return (language ?? SyntaxLanguage.Plain).WordBreakFinder; } }

		/// <summary>The run of word characters around an offset.</summary>
		internal TextRange GetWordTextRange(int offset)
		{
			IWordBreakFinder finder = WordBreakFinder;
			int s = Math.Min(offset, text.Length), e = s;
			while (s > 0 && finder.IsWordCharacter(text[s - 1])) s--;
			while (e < text.Length && finder.IsWordCharacter(text[e])) e++;
			return new TextRange(s, e);
		}

		internal void Replace(int offset, int removeLength, string insert, bool programmatic)
		{
			string removed = text.Substring(offset, removeLength);
			text = text.Substring(0, offset) + insert + text.Substring(offset + removeLength);
			DocumentModificationEventArgs e = new DocumentModificationEventArgs(offset, removed, insert, programmatic);
			SpanIndicatorLayers.Shift(e);
			Update(e);
			Modified = true;
			TextChanged?.Invoke(this, e);
		}

		void Update(DocumentModificationEventArgs e)
		{
			Lines.Update(text);
			Tokens.Set((language ?? SyntaxLanguage.Plain).Tokenize(text));
			Outlining.Rebuild(e ?? new DocumentModificationEventArgs(0, "", "", true));
		}
	}

	/// <summary>A cursor over the text by character offset that reads the tokens there.</summary>
	public class TextStream : IDisposable
	{
		int offset;

		internal TextStream(Document document, int offset) { Document = document; Offset = offset; }

		public Document Document { get; private set; }
		public int Offset { get { return offset; } set { offset = Math.Max(0, Math.Min(value, Document.Length)); } }
		TokenCollection Tokens { get { return Document.Tokens; } }
		int Index { get { return Tokens.IndexOf(offset); } }

		public IToken Token { get { return Tokens[Index]; } }
		public string TokenText { get { return Document.GetTokenText(Token); } }
		public bool IsAtDocumentStart { get { return offset == 0; } }
		public bool IsAtDocumentEnd { get { return offset >= Document.Length; } }
		public bool IsAtTokenStart { get { return IsAtDocumentEnd || Token.StartOffset == offset; } }
		public int DocumentLineIndex { get { return Document.Lines.IndexOf(offset); } }
		public bool IsAtDocumentLineStart { get { return Document.Lines[DocumentLineIndex].StartOffset == offset; } }
		public bool IsAtDocumentLineEnd { get { return Document.Lines[DocumentLineIndex].EndOffset == offset; } }
		public bool IsCharacterWhitespace { get { return !IsAtDocumentEnd && char.IsWhiteSpace(Document[offset]); } }

		public void GoToCurrentTokenStart() { if (!IsAtDocumentEnd) offset = Token.StartOffset; }
		public void GoToDocumentEnd() { offset = Document.Length; }

		public void GoToNextDocumentLineStart()
		{
			int line = DocumentLineIndex + 1;
			offset = line < Document.Lines.Count ? Document.Lines[line].StartOffset : Document.Length;
		}

		public bool GoToNextToken()
		{
			int i = Index + 1;
			if (IsAtDocumentEnd || i >= Tokens.Count) { offset = Document.Length; return false; }
			offset = Tokens[i].StartOffset;
			return true;
		}

		/// <summary>Moves to the start of the token before the one at the offset (the last one from the document end).</summary>
		public bool GoToPreviousToken()
		{
			int i = (IsAtDocumentEnd ? Tokens.Count : Index) - 1;
			if (i < 0 || Tokens[i].Length == 0) return false;
			offset = Tokens[i].StartOffset;
			return true;
		}

		public bool GoToNextNonWhitespaceToken()
		{
			while (GoToNextToken())
				if (!Token.IsWhitespace) return true;
			return false;
		}

		public bool GoToPreviousNonWhitespaceToken()
		{
			while (GoToPreviousToken())
				if (!Token.IsWhitespace) return true;
			return false;
		}

		public bool GoToNextTokenWithKey(string key)
		{
			while (GoToNextToken())
				if (Token.Key == key) return true;
			return false;
		}

		/// <summary>Moves to the bracket that closes the given open bracket (keys Open…/Close…), counting nesting.</summary>
		public bool GoToNextMatchingToken(IToken token) { return GoToMatchingToken(token, 1); }
		public bool GoToPreviousMatchingToken(IToken token) { return GoToMatchingToken(token, -1); }

		bool GoToMatchingToken(IToken token, int step)
		{
			string key = token.Key ?? "", mine = step > 0 ? "Open" : "Close", other = step > 0 ? "Close" : "Open";
			if (!key.StartsWith(mine, StringComparison.Ordinal)) return false;
			string match = other + key.Substring(mine.Length);
			int depth = 0;
			for (int i = Tokens.IndexOf(token.StartOffset); i >= 0 && i < Tokens.Count; i += step) {
				string k = Tokens[i].Key;
				if (k == key) depth++;
				else if (k == match && --depth == 0) { offset = Tokens[i].StartOffset; return true; }
			}
			return false;
		}

		public IToken ReadToken()
		{
			IToken token = Token;
			GoToNextToken();
			return token;
		}

		public IToken ReadTokenReverse()
		{
			GoToPreviousToken();
			return Token;
		}

		public IToken PeekTokenReverse()
		{
			int i = (IsAtDocumentEnd ? Tokens.Count : Index) - 1;
			return i >= 0 ? Tokens[i] : null;
		}

		public void Dispose() { }
	}

	/// <summary>A cursor over the tokens by token index.</summary>
	public class TokenStream : IDisposable
	{
		internal TokenStream(Document document, int position) { Document = document; Position = position; }

		public Document Document { get; private set; }
		public int Position { get; set; }
		public bool IsDocumentEnd { get { return Position >= Document.Tokens.Count; } }

		public IToken Peek() { return IsDocumentEnd ? null : Document.Tokens[Position]; }
		public IToken Read() { IToken token = Peek(); Position++; return token; }
		public IToken ReadReverse() { return Document.Tokens[--Position]; }

		/// <summary>Moves to the next token (after the current one) with the key; at the end when there is none.</summary>
		public bool Find(string key, bool moveToFoundToken)
		{
			int i = Position + 1;
			while (i < Document.Tokens.Count && Document.Tokens[i].Key != key) i++;
			if (moveToFoundToken || i >= Document.Tokens.Count) Position = i;
			return i < Document.Tokens.Count;
		}

		public void Dispose() { }
	}

	//
	// Outlining
	//

	public enum OutliningNodeAction { None, Start, End }
	public enum OutliningMode { None, Automatic }

	/// <summary>A collapsible block of the document; the root node spans the whole document.</summary>
	public class OutliningNode : IEnumerable<OutliningNode>
	{
		internal readonly List<OutliningNode> nodes = new List<OutliningNode>();
		bool expanded = true;

		internal OutliningNode(Document document, OutliningNode parent, string key, int startOffset)
		{
			Document = document; ParentNode = parent; Key = key; StartOffset = startOffset; EndOffset = document.Length;
			CollapsedText = "...";
		}

		public Document Document { get; private set; }
		public OutliningNode ParentNode { get; private set; }
		public string Key { get; private set; }
		public int StartOffset { get; private set; }
		public int EndOffset { get; internal set; }
		public string CollapsedText { get; set; }
		public int Count { get { return nodes.Count; } }
		public OutliningNode this[int index] { get { return nodes[index]; } }

		public bool Expanded
		{
			get { return expanded; }
			set { if (expanded != value) { expanded = value; Document.Outlining.OnChanged(); } }
		}

		/// <summary>Collapses every node below this one that has the key.</summary>
		public void CollapseDescendants(string key)
		{
			foreach (OutliningNode node in Descendants())
				if (node.Key == key) node.expanded = false;
			Document.Outlining.OnChanged();
		}

		internal IEnumerable<OutliningNode> Descendants()
		{
			foreach (OutliningNode child in nodes) {
				yield return child;
				foreach (OutliningNode node in child.Descendants()) yield return node;
			}
		}

		public IEnumerator<OutliningNode> GetEnumerator() { return nodes.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>Builds the outlining tree from the language's token actions after each change.</summary>
	public class OutliningManager
	{
		readonly Document document;

		internal OutliningManager(Document document)
		{
			this.document = document;
			Mode = OutliningMode.Automatic;
		}

		public OutliningMode Mode { get; set; }
		public OutliningNode RootNode { get; private set; }
		internal event EventHandler Changed;
		internal void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }

		internal void Rebuild(DocumentModificationEventArgs e)
		{
			HashSet<int> collapsed = new HashSet<int>();
			if (RootNode != null)
				foreach (OutliningNode node in RootNode.Descendants())
					if (!node.Expanded) collapsed.Add(e.Map(node.StartOffset));

			RootNode = new OutliningNode(document, null, null, 0);
			Addons.Dynamic.DynamicOutliningSyntaxLanguage language = document.Language as Addons.Dynamic.DynamicOutliningSyntaxLanguage;
			if (Mode == OutliningMode.Automatic && language != null) {
				List<OutliningNode> open = new List<OutliningNode> { RootNode };
				for (int i = 0; i < document.Tokens.Count; i++) {
					string key = null;
					OutliningNodeAction action = OutliningNodeAction.None;
					using (TokenStream stream = document.GetTokenStream(i))
						language.GetTokenOutliningAction(stream, ref key, ref action);
					IToken token = document.Tokens[i];
					if (action == OutliningNodeAction.Start) {
						OutliningNode node = new OutliningNode(document, open[open.Count - 1], key, token.StartOffset);
						open[open.Count - 1].nodes.Add(node);
						open.Add(node);
					}
					else if (action == OutliningNodeAction.End) {
						int j = open.FindLastIndex(n => n.Key == key);
						for (int k = open.Count - 1; j > 0 && k >= j; k--) {
							open[k].EndOffset = token.EndOffset;
							open.RemoveAt(k);
						}
					}
				}
				foreach (OutliningNode node in RootNode.Descendants()) {
					language.SetOutliningNodeCollapsedText(node);
					if (collapsed.Contains(node.StartOffset)) node.Expanded = false;
				}
			}
			if (document.Language != null)
				document.Language.OnDocumentAutomaticOutliningComplete(document, e);
			OnChanged();
		}
	}

	//
	// Span indicators
	//

	/// <summary>A mark drawn under a range of text (a wavy line in the indicator's color).</summary>
	public abstract class SpanIndicator
	{
		protected SpanIndicator(Color color) { Color = color; }

		public Color Color { get; set; }
		public TextRange TextRange { get; internal set; }
		public SpanIndicatorLayer Layer { get; internal set; }
		public object Tag { get; set; }
	}

	/// <summary>A syntax error: red wavy line.</summary>
	public class SyntaxErrorSpanIndicator : SpanIndicator { public SyntaxErrorSpanIndicator() : base(Color.Red) { } }

	/// <summary>A compiler error: blue wavy line.</summary>
	public class CompilerErrorSpanIndicator : SpanIndicator { public CompilerErrorSpanIndicator() : base(Color.Blue) { } }

	/// <summary>A grammar (completion) error: green wavy line.</summary>
	public class GrammarErrorSpanIndicator : SpanIndicator { public GrammarErrorSpanIndicator() : base(Color.Green) { } }

	public class SpanIndicatorLayer : IEnumerable<SpanIndicator>
	{
		internal readonly List<SpanIndicator> indicators = new List<SpanIndicator>();

		public SpanIndicatorLayer(string key, int displayPriority) { Key = key; DisplayPriority = displayPriority; }

		public string Key { get; private set; }
		public int DisplayPriority { get; private set; }
		public int Count { get { return indicators.Count; } }
		public SpanIndicator this[int index] { get { return indicators[index]; } }
		internal event EventHandler Changed;

		public void Add(SpanIndicator indicator, TextRange textRange)
		{
			indicator.TextRange = textRange;
			indicator.Layer = this;
			indicators.Add(indicator);
			Changed?.Invoke(this, EventArgs.Empty);
		}

		public void Remove(SpanIndicator indicator) { indicators.Remove(indicator); Changed?.Invoke(this, EventArgs.Empty); }
		public void Clear() { indicators.Clear(); Changed?.Invoke(this, EventArgs.Empty); }

		public IEnumerator<SpanIndicator> GetEnumerator() { return indicators.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class SpanIndicatorLayerCollection : IEnumerable<SpanIndicatorLayer>
	{
		readonly List<SpanIndicatorLayer> layers = new List<SpanIndicatorLayer>();
		internal event EventHandler Changed;

		public int Count { get { return layers.Count; } }
		public SpanIndicatorLayer this[string key] { get { return layers.Find(l => l.Key == key); } }

		public void Add(SpanIndicatorLayer layer)
		{
			layers.Add(layer);
			layers.Sort((a, b) => a.DisplayPriority.CompareTo(b.DisplayPriority));
			layer.Changed += (s, e) => Changed?.Invoke(this, e);
			Changed?.Invoke(this, EventArgs.Empty);
		}

		public void Remove(SpanIndicatorLayer layer) { layers.Remove(layer); Changed?.Invoke(this, EventArgs.Empty); }
		public void Clear() { layers.Clear(); Changed?.Invoke(this, EventArgs.Empty); }

		internal void Shift(DocumentModificationEventArgs e)
		{
			foreach (SpanIndicatorLayer layer in layers)
				foreach (SpanIndicator indicator in layer)
					indicator.TextRange = new TextRange(e.Map(indicator.TextRange.StartOffset), e.Map(indicator.TextRange.EndOffset));
		}

		public IEnumerator<SpanIndicatorLayer> GetEnumerator() { return layers.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
