using System;

namespace Autodesk.Intent
{
    /// <summary>
    /// Provides data for the <see cref="IntentModel.BeforeRender"/> event.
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
    public sealed class BeforeModelRenderArgs : EventArgs, IBeforeModelRenderArgs
    {
        /// <summary>
        /// Set once by the constructor and never changed, so a handler sees the ref string as it
        /// was when the event was raised.
        /// </summary>
        private string _RefString;

        #region Constructors
        /// <summary>
        /// Private so every instance must be created with a ref string through the internal
        /// constructor.
        /// </summary>
        private BeforeModelRenderArgs()
        {
        }
        /// <summary>
        /// Create a <see cref="IntentModel.BeforeRender"/> event argument object.
        /// </summary>
        /// <param name="refString">The ref string that is about to be rendered.</param>
        /// <seealso cref="EventArgs">EventArgs</seealso>
        /// 
        internal BeforeModelRenderArgs(string refString)
        {
            // Reset events pass string.Empty here, so an empty ref string means the whole model
            // rather than a single rule.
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

        /// <inheritdoc/>
        public override string ToString()
        {
            // Returns null when the instance was built with a null ref string.
            return RefString;
        }
    }
}
