/*
 * Base class for objects that raise PropertyChanged by name, with a debug-only check that a name
 * matches a real property.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;

namespace Autodesk.Intent.InstallerWizard
{
	[DataContract]
	public class ObservableObject : INotifyPropertyChanged
	{
		#region Events
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Methods
		protected void OnPropertyChanged( string propertyName )
		{
			// Copying the delegate first stops a concurrent unsubscribe from nulling it between
			// the check and the call.
			PropertyChangedEventHandler handler = PropertyChanged;
			if ( handler != null ) {
				handler( this, new PropertyChangedEventArgs( propertyName ) );
			}
		}

		/// <summary>
		/// Calls to this method are dropped unless DEBUG is defined. It throws only when a derived
		/// class overrides ThrowOnInvalidPropertyName to return true.
		/// </summary>
		[Conditional( "DEBUG" )]
		[DebuggerStepThrough]
		public void VerifyPropertyName( string propertyName )
		{
			if ( string.IsNullOrEmpty( propertyName ) ) {
				return;
			}

			if ( TypeDescriptor.GetProperties( this )[propertyName] == null ) {
				string message = string.Format( CultureInfo.CurrentCulture, "Invalid property name: {0}", propertyName );
				if ( ThrowOnInvalidPropertyName ) {
					throw new ArgumentException( message );
				}
			}
		}
		#endregion

		#region Properties
		protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
		#endregion
	}
}
