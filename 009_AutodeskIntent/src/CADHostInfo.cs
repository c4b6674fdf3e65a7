using System;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
	/// <summary>
	/// Specifies information about the host which is connecting / initializing Intent.
	/// </summary>
	public class CADHostInfo : CADHostInfoBase
	{
		/// <summary>
		/// Initializes a new instance of the CADHostInfo class.
		/// </summary>
        public CADHostInfo()
            {
            // A default instance always reports the generic host.
            HostId = HostId.Generic;
            Name = "Generic Host";
			// Both constructors take the version from the assembly containing this class, not from
			// the host application.
			Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        }

        /// <summary>
        /// Initializes a new instance of the CADHostInfo class for a given host id
        /// </summary>
        public CADHostInfo(HostId hostId)
        {
            HostId = hostId;
            // The display name is the enum member name, for example "Revit" for HostId.Revit.
            Name = hostId.ToString();
            Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        }

        public HostId HostId { get; private set; }

        public override string ProductId
        {
            // Fixed for every host id.
            get { return "Intent Common Files"; }
        }
	}
}
