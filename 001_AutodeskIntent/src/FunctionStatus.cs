namespace Autodesk.Intent {
    using System.Xml.Serialization;

    /// <remarks/>
    internal enum FunctionStatus 
    {
        
        /// <remarks/>
        OK = 0,
        
        /// <remarks/>
        Error = 1,
    }
}
