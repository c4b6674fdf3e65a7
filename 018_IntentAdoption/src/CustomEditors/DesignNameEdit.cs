/*
 * A DevExpress text editor that checks each entered value with IntentSourceUtil.IsValidName,
 * turning the text red and setting ErrorText from a resource keyed by the validation status when
 * the name is rejected. The check runs both when the edit value changes and when the control
 * validates, and in the second case a rejected name cancels validation. The paired repository item
 * registers the editor with DevExpress under the name "DesignNameEdit" and caps input at 100
 * characters. Both static constructors call the same registration method.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Intent.Language;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Controls;

using Intent.Adoption.Internal;

namespace Intent.Adoption.CustomEditors
{
	/// <summary>
	/// This is a custom editor used for entering Intent design names in the project adopt tree browser.
	/// </summary>
	public class DesignNameEdit : DevExpress.XtraEditors.TextEdit
	{
        /// <summary>
        /// Set to true in the constructor so an editor that has never held a string reports valid;
        /// only CheckValidDesignName changes it afterwards.
        /// </summary>
        bool    haveValidValue;
        private RepositoryItemTextEdit fProperties;

		#region Static Construction

        /// <summary>
        /// Register the custom editor
        /// </summary>
		static DesignNameEdit()
		{
			RepositoryItemDesignNameEdit.RegisterCustomEdit();
		}

		#endregion // Static Construction

		#region Construction

        /// <summary>
        /// Construction
        /// </summary>
		public DesignNameEdit()
		{
            this.haveValidValue = true;
		}

        /// <summary>
        /// Returns TRUE iff the new edit value is an available design name
        /// </summary>
        public bool HaveValidValue { get { return haveValidValue; } }


        protected override void OnEditValueChanged()
        {
            // The check runs before the base call, so the colour, ErrorText and HaveValidValue are
            // already updated by the time the base method runs.
            this.CheckValidDesignName();
            base.OnEditValueChanged ();
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating (e);
            // The name is rechecked after the base handlers run; setting e.Cancel keeps focus in
            // the editor while the name is invalid.
            this.CheckValidDesignName();

            if ( !haveValidValue )
                e.Cancel = true;
                
        }

        private void CheckValidDesignName()
        {
            string name = this.EditValue as string;
            // Non-string values, including null, leave the previous colour, error text and
            // HaveValidValue as they were.
            if ( name == null )
                return;

            IntentSourceUtil.NameValidationResult validationResult = new IntentSourceUtil.NameValidationResult();
            if ( IntentSourceUtil.IsValidName(name, validationResult) )
            {
                // Color.Empty restores the default foreground colour, and an empty ErrorText
                // clears the error indicator.
                this.ForeColor = Color.Empty;
                this.ErrorText = String.Empty;
                this.haveValidValue = true;
            }
            else
            {
                this.ForeColor = Color.Red;
                // The resource key is the status name prefixed with "InvalidDesign_";
                // ResourceManager.GetString returns null when no such resource exists.
                this.ErrorText = Intent.Adoption.Properties.Resources.ResourceManager.GetString( 
                    "InvalidDesign_" + validationResult.ValidationStatus.ToString() );
                this.haveValidValue = false;
            }
        }

		#endregion // Construction

		#region Properties

        /// <summary>
        /// The unique editor name used to identify the editor
        /// </summary>
        public override string EditorTypeName 
		{
			get { return "DesignNameEdit"; }
		}

        /// <summary>
        /// The repository editor corresponding to this edit control
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
		public new RepositoryItemDesignNameEdit Properties 
		{
			// The base repository item is cast, so this yields null if the editor was built with a
			// different repository item type.
			get { return base.Properties as RepositoryItemDesignNameEdit; }
		}

		#endregion // Properties
		#region Code added by Windows Form Designer

		private void InitializeComponent()
		{
			this.fProperties = new RepositoryItemTextEdit();
			((ISupportInitialize)(this.fProperties)).BeginInit();
			this.SuspendLayout();
			// 
			// fProperties
			// 
			this.fProperties.Name = "fProperties";
			((ISupportInitialize)(this.fProperties)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion	
	}

    /// <summary>
	/// Summary description for RepositoryItemDesignNameEdit.
	/// </summary>
	[UserRepositoryItem("RegisterCustomEdit")]
	public class RepositoryItemDesignNameEdit : RepositoryItemTextEdit
	{
		/// <summary>
		/// Must equal DesignNameEdit.EditorTypeName, because the registration below pairs the
		/// editor and its repository item under this one name.
		/// </summary>
		public const string CustomEditName = "DesignNameEdit";

		static RepositoryItemDesignNameEdit()
		{
			RegisterCustomEdit();
		}

		public RepositoryItemDesignNameEdit() : base()
		{
            // Every editor created from this repository item limits design names to 100
            // characters.
            this.MaxLength = 100;
		}

		public override string EditorTypeName 
		{
			get { return CustomEditName; }
		}

		public static void RegisterCustomEdit()
		{
			EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomEditName, typeof(DesignNameEdit), 
                typeof(RepositoryItemDesignNameEdit), typeof(TextEditViewInfo), new DevExpress.XtraEditors.Drawing.TextEditPainter(), true));
		}
	}
}
