namespace Autodesk.Intent
{
    /// <summary>
    /// Arguments indicating when a model-level event
    /// occurred with respect to an operation
    /// </summary>
    public interface ITimingArgs
    {
        /// <summary>
        /// True if the event occurred before the operation,
        /// False if after
        /// </summary>
        bool BeforeOrAfter { get; }
    }
}
