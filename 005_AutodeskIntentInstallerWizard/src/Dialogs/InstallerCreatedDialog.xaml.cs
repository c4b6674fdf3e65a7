/*
 * Result dialog that shows where the installer and script were written. Its title and the
 * visibility of the installer line depend on whether an installer path was given. The two
 * locations are dependency properties, while the title and visibility are computed from
 * InstallerLocation each time they are read.
 */
using System.Windows;
using Autodesk.Intent.InstallerWizard.Properties;

namespace Autodesk.Intent.InstallerWizard.Dialogs
{
	/// <summary>
	/// Interaction logic for InstallerCreatedDialog.xaml
	/// </summary>
	public partial class InstallerCreatedDialog
	{
		#region Member Fields
		public static readonly DependencyProperty InstallerLocationProperty = DependencyProperty.Register( "InstallerLocation", typeof( string ), typeof( InstallerCreatedDialog ), new UIPropertyMetadata( string.Empty ) );
		public static readonly DependencyProperty ScriptFileLocationProperty = DependencyProperty.Register( "ScriptFileLocation", typeof( string ), typeof( InstallerCreatedDialog ), new UIPropertyMetadata( string.Empty ) );
		#endregion

		#region Constructor
		public InstallerCreatedDialog()
		{
			InitializeComponent();

			// Setup for DataBinding support
			this.DataContext = this;
		}
		#endregion

		#region DataBound Properties
		public string InstallerLocation
		{
			get { return (string)GetValue( InstallerLocationProperty ); }
			set { SetValue( InstallerLocationProperty, value ); }
		}

		/// <summary>
		/// Any visibility other than Visible, which here means Collapsed, picks the script-only
		/// title.
		/// </summary>
		public string LabelText
		{
			get 
			{
				switch( this.InstallerCreatedVisibility )
				{
					case Visibility.Visible:
						return Properties.Resources.InstallWizardResultsTitle;
					default:
						return Properties.Resources.InstallWizardResultsScriptOnlyTitle;

				}

			}
		}

		/// <summary>
		/// For example, an empty InstallerLocation gives Collapsed and so the script-only title,
		/// while any non-empty path gives Visible. These getters raise no change notification.
		/// </summary>
		public Visibility InstallerCreatedVisibility
		{
			get
			{
				if(!string.IsNullOrEmpty( this.InstallerLocation )) 
				{
					return Visibility.Visible;
				}
				return Visibility.Collapsed;

			}
		}

		public string ScriptFileLocation
		{
			get { return (string)GetValue( ScriptFileLocationProperty ); }
			set { SetValue( ScriptFileLocationProperty, value ); }
		}
		#endregion


	}
}
