using System;

namespace Autodesk.Intent
{
    /// <summary>
    /// Provides data for the <see cref="IntentModel.ModelRenderProgress"/> event.
    /// <seealso cref="IntentModel#RenderProgress"/>
    /// </summary>
    /// <remarks>
    /// The <see cref="EventArgs"/> class was the standard for generics events
    /// for the .NET 1.0 Framework. This class is the starting point for .NET
    /// event argument classes. Using <see cref="EventArgs"/> the way defined
    /// in the .NET Framework's online help file allows referencing argument
    /// classes as their own entities no matter what assemblies the senders
    /// and receivers of the events may reside in.
    /// 
    /// All classes that define about a single event must derive from
    /// <see cref="EventArgs"/>. Notice that the class is only required to
    /// contain an empty constructor. The class name must be the same as
    /// the name of the event it is associated with, concatenated with
    /// "args". Notice also that class must save any initialization data
    /// passed into the constructor as a public property of the args class.
    /// </remarks>
    public sealed class ModelRenderProgressEventArgs : EventArgs, IModelRenderProgressArgs
    {

        #region Constructors
        /// <summary>
        /// Create a <see cref="IntentModel.ModelRenderProgress"/> event argument object.
        /// </summary>
        /// <param name="curValue">the current render progress amount.</param>
        /// <param name="maxValue">the maximum render progress amount.</param>
        /// <seealso cref="EventArgs">EventArgs</seealso>
        /// 
        public ModelRenderProgressEventArgs(long curValue, long maxValue)
        {
            // No check is made that the current value lies between zero and the maximum; handlers
            // that compute a percentage must guard a zero maximum themselves.
            CurrentValue = curValue;
            // Both values are long so step counts above the Int32 range can be reported.
            MaximumValue = maxValue;
        }
        #endregion

        /// <summary>
        /// Get a value indicating current render progress.
        /// </summary>
        /// <value>A <see cref="long"/> 
        /// value indicating he render progress.</value>
        /// 
        public long CurrentValue { get; private set; }

        /// <summary>
        /// Get a value indicating maximum render progress.
        /// </summary>
        /// <value>A <see cref="long"/> 
        /// value indicating he maximum render progress.</value>
        /// 
        public long MaximumValue { get; private set; }
    }
}
