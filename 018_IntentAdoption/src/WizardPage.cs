/*
 * Provides the base user control for adopt wizard pages. Initialize, Activate and Deactivate
 * forward to virtual hooks that a page overrides, and title, description, page name and next page
 * name are designer-editable properties. By default a page reports a disabled Next button, and
 * pages switch the shared button through the wizard's Instance.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Intent.Utils;
using Intent.Adoption.Schemas.AdoptInstructions;

namespace Intent.Adoption
{
	public class WizardPage : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.ErrorProvider pageErrorProvider;

        private string pageTitle;
        private string pageDescription;
        private string wizardPageName;
        private string nextWizardPageName;

        /// <summary>
        /// True only while OnInitialize runs, so overrides can tell setup apart from later changes.
        /// </summary>
        protected bool initializing;

		public WizardPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        internal void Initialize()
        {
            LookAndFeel.RecursivelyApplyWinXpLookAndFeel(this);
            // Set before the hook and cleared in finally, so an exception in OnInitialize does not
            // leave the page stuck in the initializing state.
            initializing = true;
            try
            {
                OnInitialize();
            }
            finally
            {
                initializing = false;
            }
        }

        internal void Activate()
        {
            OnActivate();
        }

        internal void Deactivate()
        {
            OnDeactivate();
        }

        protected virtual void OnInitialize()
        {
            
        }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate()
        {
        }


        [
        Category( "Adopt Wizard" ),
        Localizable( true ),
        Description( "Page Title - Shown in header area" ),
        Browsable( true )
        ]
        public string Title
        {
            get
            {
                return pageTitle;
            }
            set
            {
                pageTitle = value;
            }
        }

        [
        Category( "Adopt Wizard" ),
        Localizable( true ),
        Description( "Page Description - Shown in header area" ),
        Browsable( true )
        ]
        public string Description
        {
            get
            {
                return pageDescription;
            }
            set
            {
                pageDescription = value;
            }
        }

        [
        Category( "Adopt Wizard" ),
        Description( "Name of this page" ),
        Browsable( true )
        ]
        public string PageName
        {
            get
            {
                // Without an explicit page name, the control's Name is used.
                if ( wizardPageName == null )
                    return Name;
                return wizardPageName;
            }
            set
            {
                wizardPageName = value;
            }
        }

        [
        Category( "Adopt Wizard" ),
        Description( "Name of next page in the sequence" ),
        Browsable( true )
        ]
        public string NextPageName
        {
            get
            {
                return nextWizardPageName;
            }
            set
            {
                nextWizardPageName = value;
            }
        }

        /// <summary>
        /// Pages that do not override these members show Next with the button disabled.
        /// </summary>
        internal virtual AdoptWizard.ProceedButtonAction ProceedButtonState
        {
            get { return AdoptWizard.ProceedButtonAction.Next; }
        }

        internal virtual bool ProceedButtonEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// Does nothing by default; a page can override it to add its settings to the instructions.
        /// </summary>
        internal virtual void FillInstructions( AdoptInstructions instructions )
        {
        }

        /// <summary>
        /// Both helpers need an AdoptWizard instance to exist, and they act on the wizard, not on
        /// this page.
        /// </summary>
        protected static void EnableProceedButton()
        {
            AdoptWizard.Instance.EnableProceedButton();
        }

        protected static void DisableProceedButton()
        {
            AdoptWizard.Instance.DisableProceedButton();
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardPage));
			this.pageErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pageErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// pageErrorProvider
			// 
			this.pageErrorProvider.ContainerControl = this;
			resources.ApplyResources(this.pageErrorProvider, "pageErrorProvider");
			// 
			// WizardPage
			// 
			this.Name = "WizardPage";
			((System.ComponentModel.ISupportInitialize)(this.pageErrorProvider)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion	
	}
}
