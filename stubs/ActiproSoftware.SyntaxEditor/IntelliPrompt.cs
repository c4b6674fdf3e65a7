// Stand-in for the Actipro SyntaxEditor IntelliPrompt, written from the calls in 020 and 021 (not
// from the maker's code): the parameter-info tip (drawn from a small markup: <b>, <span
// style='color: …'>, escaped text) and the member list (a plain list box), both shown as child
// controls of the editor's form so they never take the focus from the editor; and code snippets
// read from code-snippet XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace ActiproSoftware.SyntaxEditor
{
	public class IntelliPrompt : IDisposable
	{
		internal IntelliPrompt(SyntaxEditor editor)
		{
			ParameterInfo = new IntelliPromptParameterInfo(editor);
			MemberList = new IntelliPromptMemberList(editor);
		}

		public IntelliPromptParameterInfo ParameterInfo { get; private set; }
		public IntelliPromptMemberList MemberList { get; private set; }

		/// <summary>Escapes text so that it shows as it is inside markup.</summary>
		public static string EscapeMarkupText(string text)
		{
			return text == null ? null : text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
		}

		internal void OnTextChanged(DocumentModificationEventArgs e) { ParameterInfo.OnTextChanged(e); MemberList.OnTextChanged(e); }
		internal void OnCaretChanged() { ParameterInfo.Check(); MemberList.Check(); }

		public void Dispose()
		{
			ParameterInfo.tip.Dispose();
			MemberList.list.Dispose();
		}

		/// <summary>Puts a popup on the editor's form at a point of the editor, kept inside the form.</summary>
		internal static void Place(SyntaxEditor editor, Control popup, Point editorPoint)
		{
			Control host = (Control)editor.FindForm() ?? editor;
			if (popup.Parent != host)
				host.Controls.Add(popup);
			Point p = host == editor ? editorPoint : host.PointToClient(editor.PointToScreen(editorPoint));
			if (p.Y + popup.Height > host.ClientSize.Height)
				p.Y = Math.Max(0, p.Y - popup.Height - editor.Font.Height - 2);
			p.X = Math.Max(0, Math.Min(p.X, host.ClientSize.Width - popup.Width));
			popup.Location = p;
			popup.Visible = true;
			popup.BringToFront();
		}
	}

	/// <summary>A tooltip-like control that draws one line of markup.</summary>
	sealed class MarkupTip : Control
	{
		static readonly StringFormat format = CreateFormat();
		internal string Markup = "";

		static StringFormat CreateFormat()
		{
			StringFormat f = (StringFormat)StringFormat.GenericTypographic.Clone();
			f.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
			return f;
		}

		public MarkupTip()
		{
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
			BackColor = SystemColors.Info;
			ForeColor = SystemColors.InfoText;
			Visible = false;
		}

		IEnumerable<Tuple<string, bool, Color>> Runs()
		{
			int bold = 0;
			Stack<Color> colors = new Stack<Color>();
			colors.Push(ForeColor);
			foreach (Match m in Regex.Matches(Markup ?? "", @"<(/?)(\w+)([^>]*)>|[^<]+")) {
				if (!m.Groups[2].Success) {
					yield return Tuple.Create(WebUtility.HtmlDecode(m.Value), bold > 0, colors.Peek());
					continue;
				}
				bool close = m.Groups[1].Value == "/";
				string tag = m.Groups[2].Value.ToLowerInvariant();
				if (tag == "b")
					bold += close ? -1 : 1;
				else if (tag == "span" && close && colors.Count > 1)
					colors.Pop();
				else if (tag == "span" && !close) {
					Match color = Regex.Match(m.Groups[3].Value, @"color:\s*([#\w]+)");
					colors.Push(color.Success ? ColorTranslator.FromHtml(color.Groups[1].Value) : colors.Peek());
				}
			}
		}

		Font boldFont;
		Font FontOf(bool bold) { return bold ? boldFont ?? (boldFont = new Font(Font, FontStyle.Bold)) : Font; }
		protected override void OnFontChanged(EventArgs e) { boldFont = null; base.OnFontChanged(e); }

		internal Size Measure()
		{
			float width = 0;
			using (Graphics g = CreateGraphics())
				foreach (Tuple<string, bool, Color> run in Runs())
					width += g.MeasureString(run.Item1, FontOf(run.Item2), PointF.Empty, format).Width;
			return new Size((int)width + 10, Font.Height + 6);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, 0, 0, Width - 1, Height - 1);
			float x = 4;
			foreach (Tuple<string, bool, Color> run in Runs())
				using (Brush brush = new SolidBrush(run.Item3)) {
					Font font = FontOf(run.Item2);
					e.Graphics.DrawString(run.Item1, font, brush, x, 3, format);
					x += e.Graphics.MeasureString(run.Item1, font, PointF.Empty, format).Width;
				}
		}
	}

	/// <summary>The parameter hint of a call: shown below the call, hidden when the caret leaves it.</summary>
	public class IntelliPromptParameterInfo
	{
		readonly SyntaxEditor editor;
		internal readonly MarkupTip tip = new MarkupTip();

		internal IntelliPromptParameterInfo(SyntaxEditor editor)
		{
			this.editor = editor;
			Info = new List<string>();
		}

		/// <summary>The markup of each overload; SelectedIndex says which one shows.</summary>
		public List<string> Info { get; private set; }
		public int SelectedIndex { get; set; }
		/// <summary>The argument the caret is in (commas before it at the call's own nesting level).</summary>
		public int ParameterIndex { get; set; }
		public object Context { get; set; }
		/// <summary>Where the caret may go while the hint stays shown.</summary>
		public TextRange ValidTextRange { get; set; }
		public char CloseDelimiterCharacter { get; set; }
		public bool HideOnParentFormDeactivate { get; set; }
		public bool Visible { get { return tip.Visible && tip.Parent != null; } }
		public Rectangle Bounds { get { return tip.Bounds; } }

		public void Show(int offset)
		{
			if (Info.Count == 0) return;
			Measure();
			IntelliPrompt.Place(editor, tip, editor.PointBelow(offset));
		}

		public void Hide() { tip.Visible = false; }

		public void MeasureAndResize(Point location)
		{
			Measure();
			tip.Location = location;
		}

		void Measure()
		{
			tip.Font = editor.Font;
			tip.Markup = Info.Count > 0 ? Info[Math.Max(0, Math.Min(SelectedIndex, Info.Count - 1))] : "";
			tip.Size = tip.Measure();
			tip.Invalidate();
		}

		public void UpdateParameterIndex()
		{
			int index = ComputeParameterIndex();
			if (index >= 0) ParameterIndex = index;
		}

		/// <summary>Commas before the caret at the call's level; -1 when the call's bracket closes before the caret.</summary>
		int ComputeParameterIndex()
		{
			Document document = editor.Document;
			int start = ValidTextRange.StartOffset, depth = 0, index = 0;
			LexicalState state = document.Tokens[document.Tokens.IndexOf(Math.Max(0, start - 1))].LexicalState;
			for (int i = document.Tokens.IndexOf(start); i < document.Tokens.Count; i++) {
				IToken token = document.Tokens[i];
				if (token.StartOffset >= editor.caret) break;
				if (token.StartOffset < start || token.LexicalState != state || token.Length != 1) continue;
				char c = document[token.StartOffset];
				if (c == '(' || c == '{') depth++;
				else if ((c == ')' || c == '}') && --depth < 0) return -1;
				else if (c == ',' && depth == 0) index++;
			}
			return index;
		}

		internal void Check()
		{
			if (!Visible) return;
			int index = ComputeParameterIndex();
			if (editor.caret < ValidTextRange.StartOffset || editor.caret > ValidTextRange.EndOffset || index < 0) {
				Hide();
				return;
			}
			if (index == ParameterIndex) return;
			ParameterIndex = index;
			if (editor.Document.Language != null)
				editor.Document.Language.OnSyntaxEditorIntelliPromptParameterInfoParameterIndexChanged(editor, EventArgs.Empty);
			Measure();
		}

		internal void OnTextChanged(DocumentModificationEventArgs e)
		{
			if (Visible) ValidTextRange = new TextRange(e.Map(ValidTextRange.StartOffset), e.Map(ValidTextRange.EndOffset));
		}
	}

	public class IntelliPromptMemberListItem
	{
		public IntelliPromptMemberListItem(string text, int imageIndex) : this(text, imageIndex, null) { }

		public IntelliPromptMemberListItem(string text, int imageIndex, string description)
		{
			Text = AutoCompleteText = text;
			ImageIndex = imageIndex;
			Description = description;
		}

		public string Text { get; set; }
		/// <summary>What replaces the word at the caret when the item is chosen (the text by default).</summary>
		public string AutoCompleteText { get; set; }
		public int ImageIndex { get; set; }
		public string Description { get; set; }
		public object Tag { get; set; }
		public override string ToString() { return Text; }
	}

	/// <summary>A list of completions below the caret; Enter, Tab or a double click puts the chosen one in.</summary>
	public class IntelliPromptMemberList : IEnumerable<IntelliPromptMemberListItem>
	{
		readonly SyntaxEditor editor;
		readonly List<IntelliPromptMemberListItem> items = new List<IntelliPromptMemberListItem>();
		internal readonly ListBox list = new ListBox();
		int start;

		internal IntelliPromptMemberList(SyntaxEditor editor)
		{
			this.editor = editor;
			list.Visible = false;
			list.TabStop = false;
			list.DoubleClick += (s, e) => Complete();
			list.KeyDown += (s, e) => e.Handled = HandleKey(e.KeyCode);
		}

		public int Count { get { return items.Count; } }
		public IntelliPromptMemberListItem this[int index] { get { return items[index]; } }
		public bool Visible { get { return list.Visible && list.Parent != null; } }

		public void Add(IntelliPromptMemberListItem item) { items.Add(item); }
		public void Clear() { items.Clear(); }

		/// <summary>Shows the list for the word that ends at the caret.</summary>
		public void Show()
		{
			int offset = editor.caret;
			while (offset > 0 && editor.Document.WordBreakFinder.IsWordCharacter(editor.Document[offset - 1])) offset--;
			Show(offset, editor.caret - offset);
		}

		/// <summary>Shows the list for the text from offset (length characters, up to the caret).</summary>
		public void Show(int offset, int length)
		{
			if (items.Count == 0) return;
			start = offset;
			list.Font = editor.Font;
			list.BeginUpdate();
			list.Items.Clear();
			list.Items.AddRange(items.OrderBy(i => i.Text, StringComparer.OrdinalIgnoreCase).ToArray());
			list.EndUpdate();
			int width = 0;
			foreach (IntelliPromptMemberListItem item in items)
				width = Math.Max(width, TextRenderer.MeasureText(item.Text, list.Font).Width);
			list.Size = new Size(Math.Min(400, width + SystemInformation.VerticalScrollBarWidth + 12), Math.Min(8, items.Count) * list.ItemHeight + 6);
			IntelliPrompt.Place(editor, list, editor.PointBelow(offset));
			SelectPrefix();
		}

		public void Abort() { list.Visible = false; }

		void SelectPrefix()
		{
			string prefix = editor.Document.GetSubstring(new TextRange(start, editor.caret));
			for (int i = 0; i < list.Items.Count; i++)
				if (((IntelliPromptMemberListItem)list.Items[i]).Text.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) {
					list.SelectedIndex = i;
					return;
				}
		}

		void Complete()
		{
			IntelliPromptMemberListItem item = list.SelectedItem as IntelliPromptMemberListItem;
			Abort();
			editor.Focus();
			if (item == null || editor.caret < start) return;
			editor.SetSelection(start, editor.caret);
			editor.ReplaceSelection(item.AutoCompleteText ?? "");
		}

		internal bool HandleKey(Keys key)
		{
			if (!Visible) return false;
			int page = Math.Max(1, list.Height / list.ItemHeight - 1);
			switch (key) {
				case Keys.Up: list.SelectedIndex = Math.Max(0, list.SelectedIndex - 1); break;
				case Keys.Down: list.SelectedIndex = Math.Min(list.Items.Count - 1, list.SelectedIndex + 1); break;
				case Keys.PageUp: list.SelectedIndex = Math.Max(0, list.SelectedIndex - page); break;
				case Keys.PageDown: list.SelectedIndex = Math.Min(list.Items.Count - 1, list.SelectedIndex + page); break;
				case Keys.Enter: case Keys.Tab: Complete(); break;
				case Keys.Escape: Abort(); editor.Focus(); break;
				default: return false;
			}
			return true;
		}

		/// <summary>Closes the list when the caret leaves the word; otherwise selects the first item it starts.</summary>
		internal void Check()
		{
			if (!Visible) return;
			int caret = editor.caret;
			bool inWord = caret >= start;
			for (int i = start; inWord && i < caret; i++)
				inWord = editor.Document.WordBreakFinder.IsWordCharacter(editor.Document[i]);
			if (inWord) SelectPrefix(); else Abort();
		}

		internal void OnTextChanged(DocumentModificationEventArgs e) { if (Visible) start = e.Map(start); }

		public IEnumerator<IntelliPromptMemberListItem> GetEnumerator() { return items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class CodeSnippetDeclaration
	{
		public string ID { get; set; }
		public string Default { get; set; }
		public string ToolTip { get; set; }
	}

	public class CodeSnippetDeclarationCollection : IEnumerable<CodeSnippetDeclaration>
	{
		readonly List<CodeSnippetDeclaration> declarations = new List<CodeSnippetDeclaration>();

		public int Count { get { return declarations.Count; } }
		/// <summary>The declaration with the ID, or null.</summary>
		public CodeSnippetDeclaration this[string id] { get { return declarations.Find(d => d.ID == id); } }
		public void Add(CodeSnippetDeclaration declaration) { declarations.Add(declaration); }

		public IEnumerator<CodeSnippetDeclaration> GetEnumerator() { return declarations.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>A piece of code with named placeholders ($name$), inserted by EditorView.InsertCodeSnippet.</summary>
	public class CodeSnippet
	{
		public CodeSnippet() { Declarations = new CodeSnippetDeclarationCollection(); }

		public string Title { get; set; }
		public string Shortcut { get; set; }
		public string Description { get; set; }
		public string CodeText { get; set; }
		public CodeSnippetDeclarationCollection Declarations { get; private set; }

		/// <summary>
		/// Reads the snippets of a code-snippet document: each CodeSnippet element with
		/// Header/Title, Shortcut, Description, Snippet/Declarations/Literal (or Object) with ID,
		/// Default, ToolTip, and Snippet/Code. A snippet without code throws when strict, and is
		/// left out otherwise.
		/// </summary>
		public static CodeSnippet[] LoadFromXml(XmlDocument document, bool strict)
		{
			List<CodeSnippet> snippets = new List<CodeSnippet>();
			foreach (XmlElement e in Descendants(document.DocumentElement, "CodeSnippet")) {
				CodeSnippet snippet = new CodeSnippet { Title = Text(e, "Title"), Shortcut = Text(e, "Shortcut"), Description = Text(e, "Description"), CodeText = Text(e, "Code") };
				foreach (XmlElement d in Descendants(e, "Literal").Concat(Descendants(e, "Object")))
					snippet.Declarations.Add(new CodeSnippetDeclaration { ID = Text(d, "ID"), Default = Text(d, "Default"), ToolTip = Text(d, "ToolTip") });
				if (snippet.CodeText != null) snippets.Add(snippet);
				else if (strict) throw new XmlException("Code snippet without Code: " + snippet.Title);
			}
			return snippets.ToArray();
		}

		static IEnumerable<XmlElement> Descendants(XmlElement e, string name)
		{
			if (e.LocalName == name) yield return e;
			foreach (XmlElement c in e.GetElementsByTagName("*"))
				if (c.LocalName == name) yield return c;
		}

		static string Text(XmlElement e, string name)
		{
			foreach (XmlElement c in e.GetElementsByTagName("*"))
				if (c.LocalName == name) return c.InnerText;
			return null;
		}
	}
}
