/*
 * Holds the finish page choice as one serialized flag, exposed through two properties that are
 * always opposite.
 */
using System.Runtime.Serialization;

namespace Autodesk.Intent.InstallerWizard
{
	[DataContract( Namespace = "http://schemas.datacontract.org/2011/04/Autodesk.Intent.InstallerWizard" )]
	public class FinishVM : ObservableObject
	{
		[DataMember]
		private bool m_createScriptOnly;
		public bool CreateScriptOnly
		{
			get { return m_createScriptOnly; }
			set 
			{ 
				m_createScriptOnly = value; 
				OnPropertyChanged( "CreateScriptOnly" );
				OnPropertyChanged( "BuildSetup" );
			}
		}
		public bool BuildSetup
		{
			get { return !m_createScriptOnly; }
			// Setting BuildSetup to false stores true in m_createScriptOnly. Both setters raise
			// both names so that bindings to either property refresh.
			set 
			{ 
				m_createScriptOnly = !value;
				OnPropertyChanged( "BuildSetup" );
				OnPropertyChanged( "CreateScriptOnly" );
			}
		}
	}
}
