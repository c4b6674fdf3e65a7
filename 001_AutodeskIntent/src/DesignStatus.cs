namespace Autodesk.Intent {
    using System.Xml.Serialization;
    
    /// <summary>
    /// Indicates the status of the design.
    /// </summary>
    internal enum DesignStatus {
        
        /// <summary>
        /// The status is not available.  A compile or recompile event must occur.
        /// </summary>
        Unknown = 0,
        
        /// <summary>
        /// No problems encountered.
        /// </summary>
        OK = 1,
        
        /// <summary>
        /// Unable to evaluate this design. 
        /// </summary>
        Error = 2,
    }
}
