using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;

namespace Autodesk.Intent.Common.UI.SyntaxEditor
{
    /// <summary>
    /// The editor of rule-language source: a syntax editor using the IntentV3 language (read from
    /// the embedded IntentV3DynamicSyntaxLanguage.xml), with error marks whose message shows when
    /// the mouse rests on them, and an optional font kept in the user's settings.
    /// </summary>
    public class SyntaxEditorControl : UserControl
    {
        private const string LanguageResourceName = "Autodesk.Intent.Common.UI.SyntaxEditor.IntentV3DynamicSyntaxLanguage.xml";
        private const string ErrorLayerKey = "Errors";
        private const string FontSettingName = "SyntaxEditorFont";

        private readonly ActiproSoftware.SyntaxEditor.SyntaxEditor editor;
        private readonly IntentV3DynamicSyntaxLanguage language;
        private readonly SpanIndicatorLayer errorLayer = new SpanIndicatorLayer(ErrorLayerKey, 1000);
        private readonly Dictionary<SpanIndicator, string> errorMessages = new Dictionary<SpanIndicator, string>();
        private TextAnalyzer textAnalyzer;
        private bool persistFont;

        public SyntaxEditorControl()
        {
            editor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            editor.Name = "syntaxEditor";
            editor.Dock = DockStyle.Fill;
            using (Stream stream = typeof(SyntaxEditorControl).Assembly.GetManifestResourceStream(LanguageResourceName))
                language = (IntentV3DynamicSyntaxLanguage)DynamicSyntaxLanguage.LoadFromXml(stream);
            language.ParameterInfoRequested += (s, e) => OnParameterInfoRequested(e);
            editor.Document.Language = language;
            editor.Document.SpanIndicatorLayers.Add(errorLayer);
            editor.ViewMouseHover += new EventHandler<EditorViewMouseEventArgs>(editor_ViewMouseHover);
            Controls.Add(editor);
        }

        /// <summary>
        /// The syntax editor inside.
        /// </summary>
        [Browsable(false)]
        public ActiproSoftware.SyntaxEditor.SyntaxEditor Editor { get { return editor; } }

        [Browsable(false)]
        public TextAnalyzer TextAnalyzer
        {
            get
            {
                if (textAnalyzer == null)
                    textAnalyzer = new TextAnalyzer(editor);
                return textAnalyzer;
            }
        }

        /// <summary>
        /// Raised when the editor shows the parameter hint of a call: the handler supplies the
        /// function's signature.
        /// </summary>
        public event EventHandler<ParameterInfoRequestedEventArgs> ParameterInfoRequested;

        protected virtual void OnParameterInfoRequested(ParameterInfoRequestedEventArgs e)
        {
            Autodesk.Intent.Utils.EventUtil.RaiseEvent(ParameterInfoRequested, this, e);
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return editor.Document.Text; }
            set { editor.Document.Text = value; }
        }

        public override Font Font
        {
            get { return editor.Font; }
            set { editor.Font = value; }
        }

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return editor.Document.ReadOnly; }
            set { editor.Document.ReadOnly = value; }
        }

        public bool Modified
        {
            get { return editor.Document.Modified; }
            set { editor.Document.Modified = value; }
        }

        /// <summary>
        /// Whether blocks (designs, rules, functions…) get outlining marks to collapse them.
        /// </summary>
        [DefaultValue(true)]
        public bool AutomaticOutlining
        {
            get { return editor.Document.Outlining.Mode == OutliningMode.Automatic; }
            set { editor.Document.Outlining.Mode = value ? OutliningMode.Automatic : OutliningMode.None; }
        }

        /// <summary>
        /// The document name printed pages carry.
        /// </summary>
        public string DocumentTitle
        {
            get { return editor.PrintSettings.DocumentTitle; }
            set { editor.PrintSettings.DocumentTitle = value; }
        }

        /// <summary>
        /// When set, the editor takes the font saved in the user's settings, and a font chosen
        /// with ShowSelectFontDialog is saved there.
        /// </summary>
        [DefaultValue(false)]
        public bool PersistFont
        {
            get { return persistFont; }
            set
            {
                persistFont = value;
                if (!value)
                    return;
                string saved = Autodesk.Intent.Common.CommonSettings.GetSetting<string>(Settings.CommonCurrentUserRegistryKey, FontSettingName, null, Convert.ToString);
                Font font = saved == null ? null : new FontConverter().ConvertFromInvariantString(saved) as Font;
                if (font != null)
                    Font = font;
            }
        }

        /// <summary>
        /// Lets the user choose the editor's font.
        /// </summary>
        public DialogResult ShowSelectFontDialog()
        {
            using (FontDialog dialog = new FontDialog())
            {
                dialog.Font = Font;
                DialogResult result = dialog.ShowDialog(FindForm());
                if (result != DialogResult.OK)
                    return result;
                Font = dialog.Font;
                if (persistFont)
                    Autodesk.Intent.Common.CommonSettings.SetRegistrySetting(Settings.CommonCurrentUserRegistryKey, FontSettingName, new FontConverter().ConvertToInvariantString(Font));
                return result;
            }
        }

        /// <summary>
        /// Marks an error on a line (0-based): on the first occurrence of tokenText in it, or on
        /// the whole line when the text is not there. select moves the caret to the mark.
        /// </summary>
        public void SetError(SpanIndicator indicator, int line, string tokenText, string message, bool select)
        {
            Document document = editor.Document;
            line = Math.Max(0, Math.Min(line, document.Lines.Count - 1));
            DocumentLine documentLine = document.Lines[line];
            int index = string.IsNullOrEmpty(tokenText) ? -1 : documentLine.Text.IndexOf(tokenText, StringComparison.OrdinalIgnoreCase);
            TextRange range = index < 0
                ? new TextRange(documentLine.StartOffset, documentLine.EndOffset)
                : new TextRange(documentLine.StartOffset + index, documentLine.StartOffset + index + tokenText.Length);
            SetError(indicator, range, message, select);
        }

        /// <summary>
        /// Marks an error on a token.
        /// </summary>
        public void SetError(SpanIndicator indicator, IToken token, string message, bool select)
        {
            if (token == null)
                throw new ArgumentNullException("token");
            SetError(indicator, new TextRange(token.StartOffset, token.EndOffset), message, select);
        }

        private void SetError(SpanIndicator indicator, TextRange range, string message, bool select)
        {
            if (indicator == null)
                throw new ArgumentNullException("indicator");
            errorLayer.Add(indicator, range);
            errorMessages[indicator] = message;
            if (select)
                editor.SelectedView.Selection.SelectRange(range);
        }

        /// <summary>
        /// Removes every error mark.
        /// </summary>
        public void ClearError()
        {
            errorLayer.Clear();
            errorMessages.Clear();
        }

        /// <summary>
        /// Inserts the snippet on a line of its own just before "End Design" (at the caret when
        /// the text has no design), its first field selected.
        /// </summary>
        public void ActivateCodeSnippetBeforeEndDesign(CodeSnippet snippet)
        {
            if (snippet == null)
                throw new ArgumentNullException("snippet");
            TextRange designRange, endDesignRange;
            if (TextAnalyzer.FindDesign(out designRange, out endDesignRange))
            {
                Document document = editor.Document;
                DocumentLine endLine = document.Lines[document.Lines.IndexOf(endDesignRange.StartOffset)];
                editor.Caret.Offset = endLine.StartOffset;
                editor.SelectedView.InsertText(Environment.NewLine);
                editor.Caret.Offset = endLine.StartOffset;
            }
            editor.SelectedView.InsertCodeSnippet(snippet);
            editor.Focus();
        }

        private void editor_ViewMouseHover(object sender, EditorViewMouseEventArgs e)
        {
            int offset = e.HitTestResult.Offset;
            foreach (KeyValuePair<SpanIndicator, string> error in errorMessages)
            {
                TextRange range = error.Key.TextRange;
                if (offset >= range.FirstOffset && offset < range.LastOffset)
                {
                    e.ToolTipText = error.Value;
                    return;
                }
            }
        }
    }
}
