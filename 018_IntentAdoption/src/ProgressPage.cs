using System;
using System.Windows.Forms;

using Intent.Adoption.Internal;

namespace Intent.Adoption
{
    /// <summary>
    /// The adoption's progress: each status that the adopter reports, its details indented, with
    /// the context of an error. Finish closes the wizard once the adoption has ended; Cancel stops
    /// it after the step that runs.
    /// </summary>
    public class ProgressPage : WizardPage
    {
        private ListBox statusList;

        public ProgressPage()
        {
            statusList = new ListBox();
            statusList.Name = "statusList";
            statusList.Dock = DockStyle.Fill;
            statusList.HorizontalScrollbar = true;
            statusList.IntegralHeight = false;
            Controls.Add(statusList);
            Name = "ProgressPage";
            Title = AdoptWizard.GetString("Progress_Title");
            Description = AdoptWizard.GetString("Progress_Description");
        }

        /// <summary>Whether the adoption has ended.</summary>
        internal bool Finished { get; set; }

        internal override AdoptWizard.ProceedButtonAction ProceedButtonState
        {
            get { return AdoptWizard.ProceedButtonAction.Finish; }
        }

        internal override bool ProceedButtonEnabled
        {
            get { return Finished; }
        }

        protected override void OnInitialize()
        {
            AdoptWizard.Instance.TheAdopter.StatusUpdate += Adopter_StatusUpdate;
        }

        internal void AddLine(string line)
        {
            statusList.Items.Add(line);
            statusList.TopIndex = statusList.Items.Count - 1;
        }

        private void Adopter_StatusUpdate(object sender, EventArgs e)
        {
            AdoptStatusEventArgs args = (AdoptStatusEventArgs)e;
            if (args.Description == null)
                return;
            bool detail = args.UpdateType == StatusUpdateType.StepDetail || args.UpdateType == StatusUpdateType.CleanupDetail;
            string indent = detail ? new string(' ', 4 * args.DetailLevel) : string.Empty;
            AddLine(indent + args.Description);
            if (args.ErrorContext != null && args.ErrorContext.HasContextInfo)
            {
                foreach (string line in args.ErrorContext.ToString(indent + "    ").Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                    AddLine(line);
            }
            // The page is drawn, and Cancel heard, between the adopter's reports.
            Application.DoEvents();
            args.Cancel = AdoptWizard.Instance.CancelRequested;
        }
    }
}
