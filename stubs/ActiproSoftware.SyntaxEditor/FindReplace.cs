// Stand-in for the Actipro SyntaxEditor find/replace, written from the calls in 020 (TextAnalyzer,
// CommonFindDialog), not from the maker's code: options, result sets, status events, searching
// a document from an offset, and searching from an editor view's selection with wrap-around.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace ActiproSoftware.SyntaxEditor
{
	public enum FindReplaceSearchType { Normal, Wildcard, RegularExpression }

	public enum FindReplaceStatusChangeType { Clear, FindStarting, StartOver }

	public class FindReplaceOptions
	{
		public FindReplaceOptions()
		{
			FindText = ReplaceText = "";
			ChangeSelection = SearchHiddenText = true;
		}

		public string FindText { get; set; }
		public string ReplaceText { get; set; }
		public bool MatchCase { get; set; }
		public bool MatchWholeWord { get; set; }
		public bool SearchUp { get; set; }
		public bool SearchInSelection { get; set; }
		/// <summary>Also find text inside collapsed outlining nodes (they are expanded when it is selected).</summary>
		public bool SearchHiddenText { get; set; }
		/// <summary>Select the text found (editor view searches).</summary>
		public bool ChangeSelection { get; set; }
		public FindReplaceSearchType SearchType { get; set; }

		internal Regex GetRegex()
		{
			string pattern = FindText ?? "";
			if (SearchType != FindReplaceSearchType.RegularExpression)
				pattern = Regex.Escape(pattern);
			if (SearchType == FindReplaceSearchType.Wildcard)
				pattern = pattern.Replace("\\*", ".*").Replace("\\?", ".");
			if (MatchWholeWord)
				pattern = "(?<!\\w)(?:" + pattern + ")(?!\\w)";
			return new Regex(pattern, RegexOptions.Multiline | (MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase | RegexOptions.CultureInvariant));
		}
	}

	public class FindReplaceResult
	{
		internal FindReplaceResult(TextRange textRange) { TextRange = textRange; }
		public TextRange TextRange { get; private set; }
	}

	public class FindReplaceResultSet : IEnumerable<FindReplaceResult>
	{
		internal readonly List<FindReplaceResult> results = new List<FindReplaceResult>();

		public int Count { get { return results.Count; } }
		public FindReplaceResult this[int index] { get { return results[index]; } }
		/// <summary>The search went past the end of the document and went on from its start (or the other way round).</summary>
		public bool PastDocumentEnd { get; internal set; }
		/// <summary>The search came back to where this run of searches began.</summary>
		public bool PastSearchStartOffset { get; internal set; }

		public IEnumerator<FindReplaceResult> GetEnumerator() { return results.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public delegate void FindReplaceStatusChangeEventHandler(object sender, FindReplaceStatusChangeEventArgs e);

	public class FindReplaceStatusChangeEventArgs : EventArgs
	{
		public FindReplaceStatusChangeEventArgs(FindReplaceStatusChangeType changeType, FindReplaceOptions options)
		{
			ChangeType = changeType;
			Options = options;
		}

		public FindReplaceStatusChangeType ChangeType { get; private set; }
		public FindReplaceOptions Options { get; private set; }
	}

	/// <summary>Searches a document.</summary>
	public class DocumentFindReplace
	{
		readonly Document document;

		internal DocumentFindReplace(Document document) { this.document = document; }

		internal List<Match> FindAll(FindReplaceOptions options, TextRange within)
		{
			List<Match> found = new List<Match>();
			if (string.IsNullOrEmpty(options.FindText))
				return found;
			string text = document.Text;
			for (Match m = options.GetRegex().Match(text, within.FirstOffset); m.Success; m = m.NextMatch()) {
				if (m.Index + m.Length > within.LastOffset) break;
				if (m.Length > 0 && (options.SearchHiddenText || !IsHidden(m.Index))) found.Add(m);
			}
			return found;
		}

		bool IsHidden(int offset)
		{
			foreach (OutliningNode node in document.Outlining.RootNode.Descendants())
				if (!node.Expanded && offset > node.StartOffset && offset < node.EndOffset) return true;
			return false;
		}

		/// <summary>The first match at or after the offset (before it when searching up); no wrap-around.</summary>
		public FindReplaceResultSet Find(FindReplaceOptions options, int startOffset)
		{
			FindReplaceResultSet set = new FindReplaceResultSet();
			List<Match> all = FindAll(options, new TextRange(0, document.Length));
			Match m = options.SearchUp ? all.FindLast(x => x.Index + x.Length <= startOffset) : all.Find(x => x.Index >= startOffset);
			if (m != null)
				set.results.Add(new FindReplaceResult(new TextRange(m.Index, m.Index + m.Length)));
			return set;
		}

		public FindReplaceResultSet ReplaceAll(FindReplaceOptions options) { return ReplaceAll(options, new TextRange(0, document.Length)); }

		/// <summary>Replaces every match in the range in one change.</summary>
		internal FindReplaceResultSet ReplaceAll(FindReplaceOptions options, TextRange within)
		{
			FindReplaceResultSet set = new FindReplaceResultSet();
			List<Match> all = FindAll(options, within);
			if (all.Count == 0 || document.ReadOnly)
				return set;
			int start = all[0].Index, end = all[all.Count - 1].Index + all[all.Count - 1].Length, at = start;
			StringBuilder sb = new StringBuilder();
			foreach (Match m in all) {
				sb.Append(document.Text, at, m.Index - at).Append(Replacement(options, m));
				at = m.Index + m.Length;
				set.results.Add(new FindReplaceResult(new TextRange(m.Index, at)));
			}
			document.ReplaceText(new TextRange(start, end), sb.ToString());
			return set;
		}

		internal static string Replacement(FindReplaceOptions options, Match m)
		{
			return options.SearchType == FindReplaceSearchType.RegularExpression ? m.Result(options.ReplaceText ?? "") : options.ReplaceText ?? "";
		}
	}

	/// <summary>Searches from an editor view's selection, wrapping round the document.</summary>
	public class EditorViewFindReplace
	{
		readonly EditorView view;
		int searchStart = -1;
		bool wrapped;
		TextRange lastFound;

		internal EditorViewFindReplace(EditorView view) { this.view = view; }

		public FindReplaceResultSet Find(FindReplaceOptions options)
		{
			Document document = view.SyntaxEditor.Document;
			TextRange selection = view.Selection.TextRange;
			FindReplaceResultSet set = new FindReplaceResultSet();
			List<Match> all = document.FindReplace.FindAll(options, options.SearchInSelection ? selection : new TextRange(0, document.Length));
			// A run of searches lasts while the selection stays on what the last search found.
			if (searchStart < 0 || new TextRange(selection.FirstOffset, selection.LastOffset) != lastFound) {
				searchStart = options.SearchUp ? selection.LastOffset : selection.FirstOffset;
				wrapped = false;
			}
			if (all.Count == 0)
				return set;
			Match m = options.SearchUp ? all.FindLast(x => x.Index + x.Length <= selection.FirstOffset) : all.Find(x => x.Index >= selection.LastOffset);
			if (m == null) {
				m = options.SearchUp ? all[all.Count - 1] : all[0];
				set.PastDocumentEnd = wrapped = true;
			}
			lastFound = new TextRange(m.Index, m.Index + m.Length);
			set.results.Add(new FindReplaceResult(lastFound));
			if (wrapped && (options.SearchUp ? lastFound.EndOffset <= searchStart : lastFound.StartOffset >= searchStart)) {
				set.PastSearchStartOffset = true;
				searchStart = -1;
				return set;
			}
			if (options.ChangeSelection)
				view.Selection.SelectRange(lastFound);
			return set;
		}

		/// <summary>Replaces the selection when it is a match, then finds the next one.</summary>
		public FindReplaceResultSet Replace(FindReplaceOptions options)
		{
			Document document = view.SyntaxEditor.Document;
			TextRange selection = view.Selection.TextRange;
			TextRange range = new TextRange(selection.FirstOffset, selection.LastOffset);
			Match m = document.FindReplace.FindAll(options, range).Find(x => x.Index == range.StartOffset && x.Length == range.Length);
			if (m != null && !document.ReadOnly) {
				string replacement = DocumentFindReplace.Replacement(options, m);
				document.ReplaceText(range, replacement);
				view.Selection.SelectRange(new TextRange(range.StartOffset + replacement.Length));
			}
			return Find(options);
		}

		public FindReplaceResultSet ReplaceAll(FindReplaceOptions options)
		{
			Document document = view.SyntaxEditor.Document;
			TextRange selection = view.Selection.TextRange;
			return document.FindReplace.ReplaceAll(options, options.SearchInSelection ? selection : new TextRange(0, document.Length));
		}
	}
}
