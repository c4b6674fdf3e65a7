namespace Autodesk.Intent
{
    /// <summary>
    /// Defines the valid Protection area types that are available.
    /// </summary>
    internal enum ProtectionArea
    {
        /// <summary>
        /// Evaluation is currently the only protection area.
        /// </summary>
        Evaluation,
    }
}
