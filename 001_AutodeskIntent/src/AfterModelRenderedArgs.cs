using System;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// Provides data for the <see cref="IntentModel.AfterRender"/> event.
    /// <seealso cref="IntentModel#AfterRender"/>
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
    public sealed class AfterModelRenderedArgs : EventArgs, IAfterModelRenderArgs
    {
        /// <summary>
        /// Both fields are fixed at construction; the args are read-only for event handlers.
        /// </summary>
        private bool _Success;
        private string _RefString;

        #region Constructors
        /// <summary>
        /// Private so callers outside the assembly cannot create an instance without a result and
        /// ref string.
        /// </summary>
        private AfterModelRenderedArgs()
        {
        }
        /// <summary>
        /// Create a <see cref="IntentModel.AfterRender"/> event argument object.
        /// </summary>
        /// <param name="success">A value indicating the result of the render.</param>
        /// <param name="refString">The ref string that has been rendered.</param>
        /// <seealso cref="EventArgs">EventArgs</seealso>
        /// 
        internal AfterModelRenderedArgs(bool success, string refString)
        {
            _Success = success;
            // Empty for model reset events, where the result covers all rules rather than one ref
            // string.
            _RefString = refString;
        }
        #endregion

        /// <summary>
        /// Get a value indicating the ref string.
        /// </summary>
        /// <value>A <see cref="String"/> 
        /// value indicating the current 
        /// ref string being rendered.</value>
        /// 
        public string RefString
        {
            get { return _RefString; }
        }

        /// <summary>
        /// Get a value indicating whether or not the render succeeded.
        /// </summary>
        /// <value>A <see cref="Boolean"/> 
        /// value which indicates whether the 
        /// render succeded (true), otherwise (false).</value>
        /// 
        public bool Success
        {
            get { return _Success; }
        }
        /// <inheritdoc/>
        public override string ToString()
        {
            // Uses a localized resource with {0} for the ref string and {1} for the Boolean, which
            // formats as "True" or "False".
            return string.Format(Resources.RefString0Success1, RefString, Success);
        }
    }
}
