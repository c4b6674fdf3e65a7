using System;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;

namespace Autodesk.Intent.Common.UI.SyntaxEditor.Controls
{
    /// <summary>
    /// The options part of the find dialogs: match case, match whole word, search up, search
    /// hidden text, and searching with regular expressions or wildcards instead of plain text.
    /// </summary>
    public class FindReplaceOptions : UserControl
    {
        internal CheckBox matchCaseCheckBox;
        internal CheckBox matchWholeWordCheckBox;
        internal CheckBox searchUpCheckBox;
        internal CheckBox searchHiddenTextCheckBox;
        internal CheckBox useCheckBox;
        internal ComboBox searchTypeComboBox;
        private FlowLayoutPanel layoutPanel;

        // The combo box items, in the order of its list.
        private static readonly FindReplaceSearchType[] s_searchTypes = { FindReplaceSearchType.RegularExpression, FindReplaceSearchType.Wildcard };

        public FindReplaceOptions()
        {
            InitializeComponent();
            searchTypeComboBox.SelectedIndex = 0;
            UpdateSearchTypeEnabling();
        }

        /// <summary>
        /// Copies the controls' state into the options (FindText is left as it is).
        /// </summary>
        public void UpdateFindReplaceOptionsFromUI(ActiproSoftware.SyntaxEditor.FindReplaceOptions options)
        {
            if (options == null)
                throw new ArgumentNullException("options");
            options.MatchCase = matchCaseCheckBox.Checked;
            options.MatchWholeWord = matchWholeWordCheckBox.Checked;
            options.SearchUp = searchUpCheckBox.Checked;
            options.SearchHiddenText = searchHiddenTextCheckBox.Checked;
            options.SearchType = useCheckBox.Checked ? s_searchTypes[Math.Max(0, searchTypeComboBox.SelectedIndex)] : FindReplaceSearchType.Normal;
        }

        /// <summary>
        /// Sets the controls from the options.
        /// </summary>
        public void UpdateUIFromFindReplaceOptions(ActiproSoftware.SyntaxEditor.FindReplaceOptions options)
        {
            if (options == null)
                throw new ArgumentNullException("options");
            matchCaseCheckBox.Checked = options.MatchCase;
            matchWholeWordCheckBox.Checked = options.MatchWholeWord;
            searchUpCheckBox.Checked = options.SearchUp;
            searchHiddenTextCheckBox.Checked = options.SearchHiddenText;
            useCheckBox.Checked = options.SearchType != FindReplaceSearchType.Normal;
            if (useCheckBox.Checked)
                searchTypeComboBox.SelectedIndex = Array.IndexOf(s_searchTypes, options.SearchType);
        }

        private void UpdateSearchTypeEnabling()
        {
            searchTypeComboBox.Enabled = useCheckBox.Checked;
        }

        private void InitializeComponent()
        {
            matchCaseCheckBox = new CheckBox();
            matchWholeWordCheckBox = new CheckBox();
            searchUpCheckBox = new CheckBox();
            searchHiddenTextCheckBox = new CheckBox();
            useCheckBox = new CheckBox();
            searchTypeComboBox = new ComboBox();
            layoutPanel = new FlowLayoutPanel();
            layoutPanel.SuspendLayout();
            SuspendLayout();

            matchCaseCheckBox.Name = "matchCaseCheckBox";
            matchCaseCheckBox.Text = "Match case";
            matchWholeWordCheckBox.Name = "matchWholeWordCheckBox";
            matchWholeWordCheckBox.Text = "Match whole word";
            searchUpCheckBox.Name = "searchUpCheckBox";
            searchUpCheckBox.Text = "Search up";
            searchHiddenTextCheckBox.Name = "searchHiddenTextCheckBox";
            searchHiddenTextCheckBox.Text = "Search hidden text";
            useCheckBox.Name = "useCheckBox";
            useCheckBox.Text = "Use:";
            useCheckBox.CheckedChanged += (s, e) => UpdateSearchTypeEnabling();
            searchTypeComboBox.Name = "searchTypeComboBox";
            searchTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            searchTypeComboBox.Items.AddRange(new object[] { "Regular expressions", "Wildcards" });
            searchTypeComboBox.Width = 150;
            foreach (CheckBox checkBox in new CheckBox[] { matchCaseCheckBox, matchWholeWordCheckBox, searchUpCheckBox, searchHiddenTextCheckBox, useCheckBox })
                checkBox.AutoSize = true;

            layoutPanel.Name = "layoutPanel";
            layoutPanel.Dock = DockStyle.Fill;
            layoutPanel.FlowDirection = FlowDirection.TopDown;
            layoutPanel.WrapContents = false;
            layoutPanel.Controls.AddRange(new Control[] { matchCaseCheckBox, matchWholeWordCheckBox, searchUpCheckBox, searchHiddenTextCheckBox, useCheckBox, searchTypeComboBox });

            Controls.Add(layoutPanel);
            Name = "FindReplaceOptions";
            Size = new System.Drawing.Size(200, 150);
            layoutPanel.ResumeLayout(false);
            layoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
