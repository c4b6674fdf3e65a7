/*
 * Builds the wizard's final "ready to start" page, which lists what the adoption will do in a
 * read-only rich text box. Fonts are prepared once in OnInitialize, and every OnActivate clears
 * the box and rebuilds the summary from AdoptWizard.Instance.Instructions. The summary has a bold
 * parts heading, then an assemblies section only when there are assemblies, then the project
 * library path. Each section toggles bold for its heading and indents the lines below it. The
 * proceed button is always enabled and reports the Start action.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using System.Xml.Serialization;

using IEnumerable = System.Collections.IEnumerable;
using ArrayList = System.Collections.ArrayList;

using Intent.Adoption.Internal;
using AdoptInstructions = Intent.Adoption.Schemas.AdoptInstructions;

using ParsedAdoptFile = Intent.Adoption.Schemas.AdoptInstructions.AdoptInstructions;

namespace Intent.Adoption {
    public partial class ReadyToStartPage : WizardPage {

        /// <summary>
        /// Pixel indent set through SelectionIndent for the lines under each heading; the list
        /// sections reset it to 0 afterwards.
        /// </summary>
        const int kStandardIndent = 20;

        /// <summary>
        /// Both fonts are created once in InitFonts, and the bold one is derived from the original
        /// so that only the style differs.
        /// </summary>
        Font summaryOriginalFont, summaryBoldFont;

        public ReadyToStartPage () {
            InitializeComponent();
        }

        /// <summary>
        /// UseBoldFont depends on these fonts, so this must run before OnActivate builds the
        /// summary.
        /// </summary>
        protected override void OnInitialize () {
            InitFonts();
        }

        protected override void OnActivate () {
            UpdateSummary();
        }

        protected override void OnDeactivate () {
        }

        internal override bool ProceedButtonEnabled {
            get { return true; }
        }

        internal override AdoptWizard.ProceedButtonAction ProceedButtonState {
            get { return AdoptWizard.ProceedButtonAction.Start; }
        }

        /// <summary>
        /// Uses the page font when the text box reports no selection font.
        /// </summary>
        private void InitFonts () {
            // Use same font as the page by default
            summaryOriginalFont = (summaryTextBox.SelectionFont != null) ? summaryTextBox.SelectionFont : this.Font;
            summaryBoldFont = new Font(summaryOriginalFont, FontStyle.Bold);
        }

        /// <summary>
        /// Write-only toggle; setting SelectionFont before AppendText makes the text appended next
        /// use that font, which is why each heading is wrapped in a true/false pair.
        /// </summary>
        private bool UseBoldFont {
            set { summaryTextBox.SelectionFont = (value) ? summaryBoldFont : summaryOriginalFont; }
        }

        private void UpdateSummary () {
            // Clearing first keeps repeated activations from appending a second copy of the
            // summary.
            summaryTextBox.Clear();

            ParsedAdoptFile instr = AdoptWizard.Instance.Instructions;
            AddSummaryParts(instr.Parts);
            AddSummaryAssemblies(instr.Assemblies);

            AddProjectPath();
        }

        private void AddProjectPath () {
            UseBoldFont = true;
            summaryTextBox.AppendText(Properties.Resources.ProjectLibraryPath + "\n");
            UseBoldFont = false;
            summaryTextBox.SelectionIndent = kStandardIndent;
            summaryTextBox.AppendText(AdoptUtil.ProjectLibraryPath.FullName);
        }

        private void AddSummaryParts (AdoptInstructions.Part[] parts) {
            UseBoldFont = true;
            summaryTextBox.AppendText(Properties.Resources.PartsToAdopt + "\n");
            UseBoldFont = false;
            summaryTextBox.SelectionIndent = kStandardIndent;
            // Each part adds three lines plus a blank separator, so two parts give eight lines
            // under the heading.
            foreach (AdoptInstructions.Part part in parts) {
                AddSummaryPart(part);
                summaryTextBox.AppendText(Environment.NewLine);
            }
            summaryTextBox.SelectionIndent = 0; // reset
        }

        private void AddSummaryPart (AdoptInstructions.Part part) {
            summaryTextBox.AppendText(String.Format(Properties.Resources.PartFile, part.FileName) + "\n");
            summaryTextBox.AppendText(String.Format(Properties.Resources.DesignName, part.IntentDesign) + "\n");
            summaryTextBox.AppendText(String.Format(Properties.Resources.ParentDesignName, part.ParentDesign) + "\n");
        }

        private void AddSummaryAssemblies (AdoptInstructions.Assembly[] assemblies) {
            // The heading is skipped along with the list, so an empty or null array leaves no
            // trace in the summary.
            if (assemblies == null || assemblies.Length == 0) {
                return; // If none there
            }
            UseBoldFont = true;
            summaryTextBox.AppendText(Properties.Resources.AssembliesToAdopt + "\n");
            UseBoldFont = false;
            summaryTextBox.SelectionIndent = kStandardIndent;
            foreach (AdoptInstructions.Assembly assy in assemblies) {
                AddSummaryAssembly(assy);
                summaryTextBox.AppendText(Environment.NewLine);
            }
            summaryTextBox.SelectionIndent = 0; // reset
        }

        private void AddSummaryAssembly (AdoptInstructions.Assembly assy) {
            summaryTextBox.AppendText(String.Format(Properties.Resources.AssemblyFile, assy.FileName) + "\n");
            summaryTextBox.AppendText(String.Format(Properties.Resources.DesignName, assy.IntentDesign) + "\n");
            summaryTextBox.AppendText(String.Format(Properties.Resources.ParentDesignName, assy.ParentDesign) + "\n");
        }

    }

}
