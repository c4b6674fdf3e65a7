/*
 * Dialog that collects a component file path and a parameter string through two dependency
 * properties bound to itself. The browse button opens a file picker that fills Filename. OK closes
 * the dialog with DialogResult true only when Filename is not empty and the path check passes;
 * otherwise the dialog stays open.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Autodesk.Intent.InstallerWizard.Properties;

namespace Autodesk.Intent.InstallerWizard.Dialogs
{
	/// <summary>
	/// Interaction logic for AddEditComponent.xaml
	/// </summary>
	public partial class AddEditComponent : Window
	{
		#region Member Fields
		/// <summary>
		/// Both properties default to an empty string, so OK does nothing until a file is chosen or
		/// typed.
		/// </summary>
		public static readonly DependencyProperty FilenameProperty = DependencyProperty.Register( "Filename", typeof( string ), typeof( AddEditComponent ), new UIPropertyMetadata( string.Empty ) );
		public static readonly DependencyProperty ParametersProperty = DependencyProperty.Register( "Parameters", typeof( string ), typeof( AddEditComponent ), new UIPropertyMetadata( string.Empty ) );
		#endregion

		#region Constructor
		public AddEditComponent()
		{
			InitializeComponent();

			// Setup for DataBinding support
			this.DataContext = this;
		}
		#endregion

		#region DataBound Properties
		public string Filename
		{
			get { return (string)GetValue( FilenameProperty ); }
			set { SetValue( FilenameProperty, value ); }
		}

		public string Parameters
		{
			get { return (string)GetValue( ParametersProperty ); }
			set { SetValue( ParametersProperty, value ); }
		}
		#endregion

		#region Events        

		private void ChooseFileBtn_Click( object sender, RoutedEventArgs e )
		{
			LoadFile();
		}

		#endregion

		#region Methods

		/// <summary>
		/// A cancelled or closed picker leaves Filename unchanged.
		/// </summary>
		private void LoadFile()
		{
			OpenFileDialog fileDialog = new OpenFileDialog() { Filter = Properties.Resources.PostInstallExeFilesFilter, Title = Properties.Resources.SelectComponentTitle };
			bool? result = fileDialog.ShowDialog();
			if ( result ?? false ) // Testing function inline refers to DialogResult being true.
			{
				try {
					Filename = fileDialog.FileName;
				}
				catch ( Exception ex ) {
					MessageBox.Show( ex.Message, Properties.Resources.ReportErrorsDialogTitle, MessageBoxButton.OK, MessageBoxImage.Error );
				}
			}
		}

		/// <summary>
		/// With an empty Filename the click is ignored. If the path check throws ArgumentException,
		/// the error is shown and the dialog stays open, because DialogResult is set only after the
		/// check.
		/// </summary>
		private void OKBtn_Click( object sender, RoutedEventArgs e )
		{

			if( !string.IsNullOrEmpty( Filename ) ) {
				try {
					var tempName = Path.GetFileName(Filename);
					DialogResult = true;
					this.Close();
				}
				catch ( ArgumentException ex ) {
					MessageBox.Show( ex.Message, Properties.Resources.ReportErrorsDialogTitle, MessageBoxButton.OK, MessageBoxImage.Error );
				}
			}
		}

		#endregion
	}
}
