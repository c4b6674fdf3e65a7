// Stand-in for the Actipro SyntaxEditor control, written from the calls in 020, 021 and 025 (not
// from the maker's code): a Windows Forms control that paints its document with the styles of
// the language's tokens, with caret, selection, scrolling, keyboard and mouse editing, clipboard,
// outlining margin (collapse/expand), wavy span indicators, the events its owners handle (text
// changed, key typed, trigger activated, mouse hover, context menu) and page setup.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor
{
	public enum SyntaxEditorSplitType { None, DualHorizontal, DualVertical, FourWay }

	public class KeyTypedEventArgs : EventArgs
	{
		public KeyTypedEventArgs(char keyChar) { KeyChar = keyChar; }
		public char KeyChar { get; private set; }
	}

	public class TriggerEventArgs : EventArgs
	{
		public TriggerEventArgs(KeyPressTrigger trigger) { Trigger = trigger; }
		public KeyPressTrigger Trigger { get; private set; }
	}

	/// <summary>Where a point of the editor lies in the document.</summary>
	public class SyntaxEditorHitTestResult
	{
		internal SyntaxEditorHitTestResult(int offset, IToken token) { Offset = offset; Token = token; }
		public int Offset { get; private set; }
		public IToken Token { get; private set; }
	}

	public class EditorViewMouseEventArgs : EventArgs
	{
		public EditorViewMouseEventArgs(Point location, SyntaxEditorHitTestResult hitTestResult) { Location = location; HitTestResult = hitTestResult; }
		public Point Location { get; private set; }
		public SyntaxEditorHitTestResult HitTestResult { get; private set; }
		/// <summary>A handler sets this to have a tooltip shown at the mouse.</summary>
		public string ToolTipText { get; set; }
	}

	/// <summary>Raised before the context menu shows; a handler may replace the menu or cancel it.</summary>
	public class ContextMenuRequestEventArgs : CancelEventArgs
	{
		public ContextMenuRequestEventArgs(Point menuLocation, SyntaxEditorHitTestResult hitTestResult, ContextMenu contextMenu)
		{
			MenuLocation = menuLocation; HitTestResult = hitTestResult; ContextMenu = contextMenu;
		}

		public Point MenuLocation { get; set; }
		public SyntaxEditorHitTestResult HitTestResult { get; private set; }
		public ContextMenu ContextMenu { get; set; }
	}

	public class Caret
	{
		readonly SyntaxEditor editor;
		internal Caret(SyntaxEditor editor) { this.editor = editor; }

		public int Offset
		{
			get { return editor.caret; }
			set { editor.SetSelection(value, value); }
		}
	}

	/// <summary>The selection: from StartOffset (the anchor) to EndOffset (the caret).</summary>
	public class Selection
	{
		readonly SyntaxEditor editor;
		internal Selection(EditorView view) { View = view; editor = view.SyntaxEditor; }

		public EditorView View { get; private set; }
		public int StartOffset { get { return editor.anchor; } }
		public int EndOffset { get { return editor.caret; } }
		public int Length { get { return Math.Abs(editor.caret - editor.anchor); } }
		public TextRange TextRange { get { return new TextRange(editor.anchor, editor.caret); } }

		public void SelectRange(TextRange textRange) { editor.SetSelection(textRange.StartOffset, textRange.EndOffset); }
		public void SelectRange(int offset, int length) { SelectRange(new TextRange(offset, offset + length)); }
		public void SelectAll() { SelectRange(new TextRange(0, editor.Document.Length)); }
	}

	/// <summary>The view of the editor (the stand-in has one, whatever the split type).</summary>
	public class EditorView
	{
		internal EditorView(SyntaxEditor syntaxEditor)
		{
			SyntaxEditor = syntaxEditor;
			Selection = new Selection(this);
			FindReplace = new EditorViewFindReplace(this);
		}

		public SyntaxEditor SyntaxEditor { get; private set; }
		public Selection Selection { get; private set; }
		public EditorViewFindReplace FindReplace { get; private set; }

		public string SelectedText
		{
			get { return SyntaxEditor.Document.GetSubstring(Selection.TextRange); }
			set { SyntaxEditor.ReplaceSelection(value ?? ""); }
		}

		/// <summary>The token at the caret.</summary>
		public IToken GetCurrentToken()
		{
			Document document = SyntaxEditor.Document;
			return document.Tokens[document.Tokens.IndexOf(SyntaxEditor.caret)];
		}

		public void InsertText(string text) { SyntaxEditor.ReplaceSelection(text ?? ""); }

		public void RaiseEditCommand(Commands.EditCommand command) { command.Execute(new Commands.EditCommandContext(Selection, false)); }

		/// <summary>
		/// Inserts the snippet's code at the selection, each line indented like the caret's line:
		/// $id$ becomes the declaration's default, $selected$ the selected text, $end$ where the
		/// caret goes when there is no declaration; the first declaration is selected.
		/// </summary>
		public void InsertCodeSnippet(CodeSnippet snippet)
		{
			Document document = SyntaxEditor.Document;
			DocumentLine line = document.Lines[document.Lines.IndexOf(Selection.TextRange.FirstOffset)];
			string indent = line.Text.Substring(0, line.Length - line.Text.TrimStart(' ', '\t').Length);
			string selected = SelectedText, newLine = SyntaxEditor.NewLine;
			string code = (snippet.CodeText ?? "").Replace("\r\n", "\n").Replace("\n", newLine + indent);
			StringBuilder sb = new StringBuilder();
			int end = -1, first = -1, firstLength = 0;
			for (int i = 0; i < code.Length; i++) {
				int close = code[i] == '$' ? code.IndexOf('$', i + 1) : -1;
				if (close < 0) { sb.Append(code[i]); continue; }
				string id = code.Substring(i + 1, close - i - 1);
				CodeSnippetDeclaration declaration = snippet.Declarations[id];
				if (id == "end") end = sb.Length;
				else if (id == "selected") sb.Append(selected);
				else if (id.Length == 0) sb.Append('$');
				else if (declaration != null) {
					if (first < 0) { first = sb.Length; firstLength = (declaration.Default ?? "").Length; }
					sb.Append(declaration.Default);
				}
				else sb.Append(code, i, close - i + 1);
				i = close;
			}
			int start = Selection.TextRange.FirstOffset;
			SyntaxEditor.ReplaceSelection(sb.ToString());
			if (first >= 0) Selection.SelectRange(start + first, firstLength);
			else if (end >= 0) SyntaxEditor.Caret.Offset = start + end;
		}
	}

	/// <summary>Print settings; the page setup dialog edits the page settings of PrintDocument.</summary>
	public class PrintSettings
	{
		public PrintSettings() { PrintDocument = new PrintDocument(); }

		public PrintDocument PrintDocument { get; private set; }
		public string DocumentTitle { get { return PrintDocument.DocumentName; } set { PrintDocument.DocumentName = value; } }
	}

	/// <summary>The code editor control.</summary>
	public class SyntaxEditor : Control
	{
		const int MarginWidth = 16, TextPadding = 4, TabSize = 4;
		static readonly Graphics measure = Graphics.FromImage(new Bitmap(1, 1));
		static readonly StringFormat format = CreateFormat();
		static readonly Color selectionColor = Color.FromArgb(173, 214, 255);

		readonly VScrollBar vScroll = new VScrollBar();
		readonly HScrollBar hScroll = new HScrollBar();
		readonly Timer hoverTimer = new Timer();
		readonly ToolTip toolTip = new ToolTip();
		readonly Dictionary<FontStyle, Font> fonts = new Dictionary<FontStyle, Font>();
		Document document;
		List<int> rows = new List<int>();
		Dictionary<int, OutliningNode> nodeAtLine = new Dictionary<int, OutliningNode>();
		int lineHeight;
		float desiredX = -1, maxWidth;
		bool dragging;
		Point hoverPoint;
		internal int anchor, caret;

		public SyntaxEditor()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			BackColor = SystemColors.Window;
			Cursor = Cursors.IBeam;
			Font = new Font(FontFamily.GenericMonospace, 10f);
			lineHeight = Font.Height + 1;
			vScroll.Dock = DockStyle.Right;
			hScroll.Dock = DockStyle.Bottom;
			vScroll.Cursor = hScroll.Cursor = Cursors.Default;
			vScroll.ValueChanged += (s, e) => Invalidate();
			hScroll.ValueChanged += (s, e) => Invalidate();
			Controls.Add(vScroll);
			Controls.Add(hScroll);
			hoverTimer.Interval = 500;
			hoverTimer.Tick += OnHoverTimer;
			Caret = new Caret(this);
			SelectedView = new EditorView(this);
			IntelliPrompt = new IntelliPrompt(this);
			PrintSettings = new PrintSettings();
			Document = new Document();
		}

		static StringFormat CreateFormat()
		{
			StringFormat f = (StringFormat)StringFormat.GenericTypographic.Clone();
			f.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
			return f;
		}

		public event EventHandler<DocumentModificationEventArgs> DocumentTextChanged;
		public event EventHandler<KeyTypedEventArgs> KeyTyped;
		public event EventHandler<TriggerEventArgs> TriggerActivated;
		public event EventHandler<EditorViewMouseEventArgs> ViewMouseHover;
		public event EventHandler<ContextMenuRequestEventArgs> ContextMenuRequested;

		public Caret Caret { get; private set; }
		public EditorView SelectedView { get; private set; }
		public IntelliPrompt IntelliPrompt { get; private set; }
		public PrintSettings PrintSettings { get; private set; }
		public SyntaxEditorSplitType SplitType { get; set; }

		public Document Document
		{
			get { return document; }
			set {
				if (document != null) {
					document.TextChanged -= OnDocumentTextChanged;
					document.Outlining.Changed -= OnOutliningChanged;
					document.SpanIndicatorLayers.Changed -= OnIndicatorsChanged;
				}
				document = value ?? new Document();
				document.TextChanged += OnDocumentTextChanged;
				document.Outlining.Changed += OnOutliningChanged;
				document.SpanIndicatorLayers.Changed += OnIndicatorsChanged;
				anchor = caret = 0;
				OnDocumentTextChanged(document, new DocumentModificationEventArgs(0, "", "", true));
			}
		}

		public override string Text
		{
			get { return document == null ? base.Text : document.Text; }
			set { if (document == null) base.Text = value; else document.Text = value; }
		}

		/// <summary>Shows the page setup dialog for PrintSettings.PrintDocument.</summary>
		public void ShowPageSetupForm(IWin32Window owner)
		{
			using (PageSetupDialog dialog = new PageSetupDialog()) {
				dialog.Document = PrintSettings.PrintDocument;
				dialog.ShowDialog(owner);
			}
		}

		public SyntaxEditorHitTestResult HitTest(Point location)
		{
			int offset = OffsetAt(location);
			return new SyntaxEditorHitTestResult(offset, document.Tokens[document.Tokens.IndexOf(offset)]);
		}

		//
		// Layout and measuring
		//

		internal string NewLine { get { return document.Length == 0 || document.Text.Contains("\r\n") ? "\r\n" : "\n"; } }
		Rectangle TextArea { get { return new Rectangle(MarginWidth, 0, Math.Max(0, ClientSize.Width - vScroll.Width - MarginWidth), Math.Max(0, ClientSize.Height - hScroll.Height)); } }
		int RowsVisible { get { return Math.Max(1, TextArea.Height / lineHeight); } }
		int SelFirst { get { return Math.Min(anchor, caret); } }
		int SelLast { get { return Math.Max(anchor, caret); } }

		static string Expand(string s)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in s)
				if (c == '\t') sb.Append(' ', TabSize - sb.Length % TabSize); else sb.Append(c);
			return sb.ToString();
		}

		float Width(string s, Font font) { return s.Length == 0 ? 0 : measure.MeasureString(s, font, PointF.Empty, format).Width; }

		/// <summary>Width of the line's text before the offset.</summary>
		float LineX(DocumentLine line, int offset) { return Width(Expand(document.GetSubstring(new TextRange(line.StartOffset, offset))), Font); }

		float Left { get { return MarginWidth + TextPadding - hScroll.Value; } }
		int RowOf(int line) { int i = rows.BinarySearch(line); return i >= 0 ? i : Math.Max(0, ~i - 1); }

		/// <summary>The client point just below the offset's character (where popups go).</summary>
		internal Point PointBelow(int offset)
		{
			DocumentLine line = document.Lines[document.Lines.IndexOf(offset)];
			return new Point((int)(Left + LineX(line, offset)), (RowOf(line.Index) - vScroll.Value + 1) * lineHeight);
		}

		Font FontFor(HighlightingStyle style)
		{
			FontStyle fs = (style != null && style.Bold ? FontStyle.Bold : 0) | (style != null && style.Italic ? FontStyle.Italic : 0);
			Font font;
			if (!fonts.TryGetValue(fs, out font))
				fonts[fs] = font = new Font(Font, fs);
			return font;
		}

		protected override void OnFontChanged(EventArgs e)
		{
			fonts.Clear();
			lineHeight = Font.Height + 1;
			base.OnFontChanged(e);
			if (document != null) UpdateLayout();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (document != null) UpdateScrollBars();
		}

		/// <summary>The collapsed node shown at the end of a line, if any.</summary>
		OutliningNode CollapsedAt(int line)
		{
			OutliningNode node;
			return nodeAtLine.TryGetValue(line, out node) && !node.Expanded ? node : null;
		}

		int EndLine(OutliningNode node) { return document.Lines.IndexOf(Math.Max(node.StartOffset, node.EndOffset - 1)); }

		/// <summary>Works out which lines show (those inside collapsed nodes do not) and where the margin boxes go.</summary>
		void UpdateLayout()
		{
			nodeAtLine = new Dictionary<int, OutliningNode>();
			foreach (OutliningNode node in document.Outlining.RootNode.Descendants()) {
				int line = document.Lines.IndexOf(node.StartOffset);
				if (EndLine(node) > line && !nodeAtLine.ContainsKey(line))
					nodeAtLine[line] = node;
			}
			rows = new List<int>();
			for (int line = 0, hiddenTo = -1; line < document.Lines.Count; line++) {
				if (line <= hiddenTo) continue;
				rows.Add(line);
				OutliningNode collapsed = CollapsedAt(line);
				if (collapsed != null) hiddenTo = EndLine(collapsed);
			}
			int longest = 0;
			foreach (DocumentLine line in document.Lines)
				if (line.Length > document.Lines[longest].Length) longest = line.Index;
			maxWidth = Width(Expand(document.Lines[longest].Text), Font);
			UpdateScrollBars();
			Invalidate();
		}

		void UpdateScrollBars()
		{
			vScroll.LargeChange = RowsVisible;
			vScroll.Maximum = Math.Max(0, rows.Count - 1);
			hScroll.LargeChange = Math.Max(1, TextArea.Width);
			hScroll.Maximum = (int)maxWidth + 2 * lineHeight;
		}

		void OnDocumentTextChanged(object sender, DocumentModificationEventArgs e)
		{
			anchor = Math.Min(e.Map(anchor), document.Length);
			caret = Math.Min(e.Map(caret), document.Length);
			IntelliPrompt.OnTextChanged(e);
			UpdateLayout();
			DocumentTextChanged?.Invoke(this, e);
		}

		void OnOutliningChanged(object sender, EventArgs e) { UpdateLayout(); }
		void OnIndicatorsChanged(object sender, EventArgs e) { Invalidate(); }

		//
		// Painting
		//

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			g.FillRectangle(SystemBrushes.Control, 0, 0, MarginWidth, ClientSize.Height);
			Region clip = g.Clip;
			g.SetClip(TextArea);
			for (int row = vScroll.Value; row < rows.Count && (row - vScroll.Value) * lineHeight < TextArea.Height; row++)
				PaintLine(g, rows[row], (row - vScroll.Value) * lineHeight);
			if (Focused) {
				Point p = PointBelow(caret);
				g.DrawLine(Pens.Black, p.X, p.Y - lineHeight, p.X, p.Y - 1);
			}
			g.Clip = clip;
			for (int row = vScroll.Value; row < rows.Count && (row - vScroll.Value) * lineHeight < TextArea.Height; row++) {
				OutliningNode node;
				if (!nodeAtLine.TryGetValue(rows[row], out node)) continue;
				int y = (row - vScroll.Value) * lineHeight + (lineHeight - 9) / 2;
				g.FillRectangle(Brushes.White, 3, y, 8, 8);
				g.DrawRectangle(Pens.Gray, 3, y, 8, 8);
				g.DrawLine(Pens.Black, 5, y + 4, 9, y + 4);
				if (!node.Expanded) g.DrawLine(Pens.Black, 7, y + 2, 7, y + 6);
			}
		}

		void PaintLine(Graphics g, int lineIndex, int y)
		{
			DocumentLine line = document.Lines[lineIndex];
			OutliningNode collapsed = CollapsedAt(lineIndex);
			int end = collapsed != null ? Math.Max(line.StartOffset, Math.Min(collapsed.StartOffset, line.EndOffset)) : line.EndOffset;
			float left = Left;
			Func<int, float> x = offset => left + LineX(line, offset);

			int s = Math.Max(SelFirst, line.StartOffset), t = Math.Min(SelLast, end);
			if (SelFirst != SelLast && s <= t && (s < t || SelLast > end))
				using (Brush b = new SolidBrush(selectionColor))
					g.FillRectangle(b, x(s), y, x(t) - x(s) + (SelLast > end ? Width(" ", Font) : 0), lineHeight);

			for (int i = document.Tokens.IndexOf(line.StartOffset); i < document.Tokens.Count; i++) {
				Token token = (Token)document.Tokens[i];
				if (token.StartOffset >= end) break;
				int a = Math.Max(token.StartOffset, line.StartOffset), b = Math.Min(token.EndOffset, end);
				if (b <= a || token.IsWhitespace) continue;
				HighlightingStyle style = token.Style;
				string before = Expand(document.GetSubstring(new TextRange(line.StartOffset, a)));
				string text = Expand(document.GetSubstring(new TextRange(line.StartOffset, b))).Substring(before.Length);
				if (style != null && !style.BackColor.IsEmpty)
					using (Brush bb = new SolidBrush(style.BackColor))
						g.FillRectangle(bb, x(a), y, x(b) - x(a), lineHeight);
				using (Brush fb = new SolidBrush(style != null && !style.ForeColor.IsEmpty ? style.ForeColor : ForeColor))
					g.DrawString(text, FontFor(style), fb, x(a), y, format);
			}

			foreach (SpanIndicatorLayer layer in document.SpanIndicatorLayers)
				foreach (SpanIndicator indicator in layer) {
					int a = Math.Max(indicator.TextRange.FirstOffset, line.StartOffset), b = Math.Min(indicator.TextRange.LastOffset, end);
					if (b < a || (b == a && indicator.TextRange.Length > 0)) continue;
					float x0 = x(a), x1 = Math.Max(x(b), x0 + 6);
					using (Pen pen = new Pen(indicator.Color)) {
						List<PointF> wave = new List<PointF>();
						for (float px = x0; px <= x1; px += 2)
							wave.Add(new PointF(px, y + lineHeight - 3 + ((int)((px - x0) / 2) % 2 == 0 ? 0 : 2)));
						if (wave.Count > 1) g.DrawLines(pen, wave.ToArray());
					}
				}

			if (collapsed != null) {
				float bx = x(end) + 2, w = Width(collapsed.CollapsedText, Font) + 4;
				g.DrawRectangle(Pens.Gray, bx, y + 1, w, lineHeight - 3);
				g.DrawString(collapsed.CollapsedText, Font, Brushes.Gray, bx + 2, y, format);
			}
		}

		//
		// Selection, caret and scrolling
		//

		internal void SetSelection(int newAnchor, int newCaret) { SetSelection(newAnchor, newCaret, false); }

		void SetSelection(int newAnchor, int newCaret, bool keepDesiredX)
		{
			anchor = Math.Max(0, Math.Min(newAnchor, document.Length));
			caret = Math.Max(0, Math.Min(newCaret, document.Length));
			if (!keepDesiredX) desiredX = -1;
			foreach (OutliningNode node in document.Outlining.RootNode.Descendants())
				if (!node.Expanded && caret > node.StartOffset && caret < node.EndOffset) node.Expanded = true;
			EnsureCaretVisible();
			IntelliPrompt.OnCaretChanged();
			Invalidate();
		}

		void EnsureCaretVisible()
		{
			if (lineHeight == 0) return;
			int row = RowOf(document.Lines.IndexOf(caret));
			if (row < vScroll.Value) vScroll.Value = row;
			else if (row >= vScroll.Value + RowsVisible) vScroll.Value = Math.Min(vScroll.Maximum, row - RowsVisible + 1);
			DocumentLine line = document.Lines[document.Lines.IndexOf(caret)];
			int x = (int)LineX(line, caret), width = TextArea.Width - TextPadding - 8;
			if (x < hScroll.Value) hScroll.Value = Math.Max(0, x - width / 4);
			else if (width > 0 && x > hScroll.Value + width) {
				hScroll.Maximum = Math.Max(hScroll.Maximum, x + hScroll.LargeChange);
				hScroll.Value = x - width + width / 4;
			}
		}

		/// <summary>The offset nearest to a client point.</summary>
		int OffsetAt(Point p) { return OffsetInRow((int)Math.Floor((double)p.Y / lineHeight) + vScroll.Value, p.X - Left); }

		/// <summary>The offset nearest to x (from the text's left edge) on a row of shown lines.</summary>
		int OffsetInRow(int row, float x)
		{
			DocumentLine line = document.Lines[rows[Math.Max(0, Math.Min(rows.Count - 1, row))]];
			OutliningNode collapsed = CollapsedAt(line.Index);
			int end = collapsed != null ? Math.Max(line.StartOffset, Math.Min(collapsed.StartOffset, line.EndOffset)) : line.EndOffset;
			if (collapsed != null && x > LineX(line, end))
				return collapsed.EndOffset;
			float previous = 0;
			for (int offset = line.StartOffset + 1; offset <= end; offset++) {
				float next = LineX(line, offset);
				if (x < (previous + next) / 2) return offset - 1;
				previous = next;
			}
			return end;
		}

		/// <summary>Moves an offset out of a collapsed node (forwards to its end or backwards to its start).</summary>
		int SkipCollapsed(int offset, int direction)
		{
			foreach (OutliningNode node in document.Outlining.RootNode.Descendants())
				if (!node.Expanded && offset > node.StartOffset && offset < node.EndOffset)
					return direction > 0 ? node.EndOffset : node.StartOffset;
			return offset;
		}

		int NextOffset(int offset, int direction, bool word)
		{
			string text = document.Text;
			IWordBreakFinder finder = document.WordBreakFinder;
			if (direction < 0) {
				if (offset == 0) return 0;
				offset -= offset > 1 && text[offset - 1] == '\n' && text[offset - 2] == '\r' ? 2 : 1;
				if (word) {
					while (offset > 0 && char.IsWhiteSpace(text[offset])) offset--;
					while (offset > 0 && finder.IsWordCharacter(text[offset - 1]) && finder.IsWordCharacter(text[offset])) offset--;
				}
			}
			else {
				if (offset >= text.Length) return text.Length;
				offset += offset + 1 < text.Length && text[offset] == '\r' && text[offset + 1] == '\n' ? 2 : 1;
				if (word) {
					while (offset < text.Length && finder.IsWordCharacter(text[offset - 1]) && finder.IsWordCharacter(text[offset])) offset++;
					while (offset < text.Length && text[offset] != '\r' && text[offset] != '\n' && char.IsWhiteSpace(text[offset])) offset++;
				}
			}
			return SkipCollapsed(offset, direction);
		}

		void MoveRows(int count, bool extend)
		{
			int row = RowOf(document.Lines.IndexOf(caret));
			if (desiredX < 0) desiredX = LineX(document.Lines[document.Lines.IndexOf(caret)], caret);
			int offset = OffsetInRow(Math.Max(0, Math.Min(rows.Count - 1, row + count)), desiredX);
			SetSelection(extend ? anchor : offset, offset, true);
		}

		//
		// Editing
		//

		internal void ReplaceSelection(string text)
		{
			if (document.ReadOnly) return;
			int start = SelFirst;
			document.Replace(start, SelLast - start, text, false);
			SetSelection(start + text.Length, start + text.Length);
		}

		void RaiseKeyTyped(char c)
		{
			KeyTypedEventArgs e = new KeyTypedEventArgs(c);
			SyntaxLanguage language = document.Language;
			if (language != null) language.OnSyntaxEditorKeyTyped(this, e);
			KeyTyped?.Invoke(this, e);
			if (language == null || caret == 0) return;
			IToken token = document.Tokens[document.Tokens.IndexOf(caret - 1)];
			foreach (KeyPressTrigger trigger in language.Triggers)
				if (trigger.Character == c && (trigger.ValidStates.Count == 0 || trigger.ValidStates.Contains(token.LexicalState.Key))) {
					TriggerEventArgs te = new TriggerEventArgs(trigger);
					TriggerActivated?.Invoke(this, te);
					language.OnSyntaxEditorTriggerActivated(this, te);
				}
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode) {
				case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down: case Keys.Tab: case Keys.Enter:
					return true;
				case Keys.Escape:
					return IntelliPrompt.MemberList.Visible || IntelliPrompt.ParameterInfo.Visible;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled || IntelliPrompt.MemberList.HandleKey(e.KeyCode)) {
				e.Handled = e.SuppressKeyPress = true;
				return;
			}
			bool shift = e.Shift, ctrl = e.Control;
			DocumentLine line = document.Lines[document.Lines.IndexOf(caret)];
			e.Handled = true;
			switch (e.KeyCode) {
				case Keys.Left:
				case Keys.Right:
					int direction = e.KeyCode == Keys.Left ? -1 : 1;
					int target = shift || SelFirst == SelLast ? NextOffset(caret, direction, ctrl) : direction < 0 ? SelFirst : SelLast;
					SetSelection(shift ? anchor : target, target);
					break;
				case Keys.Up: MoveRows(-1, shift); break;
				case Keys.Down: MoveRows(1, shift); break;
				case Keys.PageUp: MoveRows(-RowsVisible, shift); break;
				case Keys.PageDown: MoveRows(RowsVisible, shift); break;
				case Keys.Home:
					int first = line.StartOffset + line.Length - line.Text.TrimStart(' ', '\t').Length;
					int home = ctrl ? 0 : caret == first ? line.StartOffset : first;
					SetSelection(shift ? anchor : home, home);
					break;
				case Keys.End:
					int end = ctrl ? document.Length : line.EndOffset;
					SetSelection(shift ? anchor : end, end);
					break;
				case Keys.Back:
				case Keys.Delete:
					if (SelFirst == SelLast) SetSelection(caret, NextOffset(caret, e.KeyCode == Keys.Back ? -1 : 1, ctrl));
					ReplaceSelection("");
					break;
				case Keys.Enter:
					string indent = document.GetSubstring(new TextRange(line.StartOffset, Math.Max(line.StartOffset, Math.Min(caret, line.StartOffset + line.Length - line.Text.TrimStart(' ', '\t').Length))));
					ReplaceSelection(NewLine + indent);
					break;
				case Keys.Tab: ReplaceSelection("\t"); break;
				case Keys.Escape: IntelliPrompt.MemberList.Abort(); IntelliPrompt.ParameterInfo.Hide(); break;
				case Keys.Apps: ShowContextMenu(PointBelow(caret)); break;
				case Keys.A: if (ctrl) SelectedView.Selection.SelectAll(); else e.Handled = false; break;
				case Keys.C: if (ctrl) Copy(); else e.Handled = false; break;
				case Keys.X: if (ctrl) Cut(); else e.Handled = false; break;
				case Keys.V: if (ctrl) Paste(); else e.Handled = false; break;
				case Keys.Insert: if (ctrl) Copy(); else if (shift) Paste(); break;
				case Keys.Space:
					if (ctrl && shift && document.Language != null && document.Language.IntelliPromptParameterInfoSupported)
						document.Language.ShowIntelliPromptParameterInfo(this);
					else e.Handled = false;
					break;
				default: e.Handled = false; break;
			}
			e.SuppressKeyPress = e.Handled;
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (e.Handled || e.KeyChar < ' ' || e.KeyChar == '\x7f' || document.ReadOnly || (ModifierKeys & (Keys.Control | Keys.Alt)) == Keys.Control)
				return;
			if (IntelliPrompt.MemberList.Visible && !document.WordBreakFinder.IsWordCharacter(e.KeyChar))
				IntelliPrompt.MemberList.Abort();
			ReplaceSelection(e.KeyChar.ToString());
			RaiseKeyTyped(e.KeyChar);
			e.Handled = true;
		}

		void Copy() { if (SelFirst != SelLast) Clipboard.SetText(SelectedView.SelectedText); }
		void Cut() { if (SelFirst != SelLast && !document.ReadOnly) { Copy(); ReplaceSelection(""); } }
		void Paste() { if (Clipboard.ContainsText()) ReplaceSelection(Clipboard.GetText()); }

		//
		// Mouse
		//

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			if (e.X < MarginWidth) {
				OutliningNode node;
				int row = vScroll.Value + e.Y / lineHeight;
				if (row < rows.Count && nodeAtLine.TryGetValue(rows[row], out node))
					node.Expanded = !node.Expanded;
				return;
			}
			int offset = OffsetAt(e.Location);
			if (e.Button == MouseButtons.Right) {
				if (offset < SelFirst || offset > SelLast) SetSelection(offset, offset);
				return;
			}
			if (e.Button != MouseButtons.Left) return;
			if (e.Clicks == 2) {
				TextRange word = document.GetWordTextRange(offset);
				if (word.Length == 0 && offset < document.Length) word = new TextRange(offset, offset + 1);
				SetSelection(word.StartOffset, word.EndOffset);
				return;
			}
			SetSelection((ModifierKeys & Keys.Shift) != 0 ? anchor : offset, offset);
			dragging = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragging) SetSelection(anchor, OffsetAt(e.Location));
			if (e.Location != hoverPoint) {
				hoverPoint = e.Location;
				toolTip.Hide(this);
				hoverTimer.Stop();
				hoverTimer.Start();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			dragging = false;
			if (e.Button == MouseButtons.Right && e.X >= MarginWidth) ShowContextMenu(e.Location);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			hoverTimer.Stop();
			toolTip.Hide(this);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			int max = Math.Max(0, vScroll.Maximum - vScroll.LargeChange + 1);
			vScroll.Value = Math.Max(0, Math.Min(max, vScroll.Value - Math.Sign(e.Delta) * 3));
		}

		void OnHoverTimer(object sender, EventArgs e)
		{
			hoverTimer.Stop();
			if (ViewMouseHover == null || !TextArea.Contains(hoverPoint)) return;
			EditorViewMouseEventArgs args = new EditorViewMouseEventArgs(hoverPoint, HitTest(hoverPoint));
			ViewMouseHover(this, args);
			if (!string.IsNullOrEmpty(args.ToolTipText))
				toolTip.Show(args.ToolTipText, this, hoverPoint.X, hoverPoint.Y + lineHeight);
		}

		protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
		protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

		void ShowContextMenu(Point location)
		{
			ContextMenu menu = new ContextMenu();
			bool selected = SelFirst != SelLast, editable = !document.ReadOnly;
			menu.MenuItems.Add(new MenuItem("Cu&t", (s, e) => Cut()) { Enabled = selected && editable });
			menu.MenuItems.Add(new MenuItem("&Copy", (s, e) => Copy()) { Enabled = selected });
			menu.MenuItems.Add(new MenuItem("&Paste", (s, e) => Paste()) { Enabled = editable });
			menu.MenuItems.Add(new MenuItem("&Delete", (s, e) => ReplaceSelection("")) { Enabled = selected && editable });
			menu.MenuItems.Add("-");
			menu.MenuItems.Add(new MenuItem("Select &All", (s, e) => SelectedView.Selection.SelectAll()));
			ContextMenuRequestEventArgs args = new ContextMenuRequestEventArgs(location, HitTest(location), menu);
			ContextMenuRequested?.Invoke(this, args);
			if (!args.Cancel && args.ContextMenu != null)
				args.ContextMenu.Show(this, args.MenuLocation);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				hoverTimer.Dispose();
				toolTip.Dispose();
				IntelliPrompt.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
