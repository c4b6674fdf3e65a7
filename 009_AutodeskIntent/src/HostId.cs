namespace Autodesk.Intent
{
    /// <summary>
    /// an Enumeration of identifiers allowable for hosting Intent
    /// </summary>
	public enum HostId : int
	{
        /// <summary>
        /// Explicit values are given, so keep them stable when adding members.
        /// </summary>
        Generic = 0,
        Inventor = 1,
        AutoCAD = 2,
        Revit = 3
    }
}
