namespace Autodesk.Intent
{
    using System;

    /// <summary>
    /// Provides data for the <see cref="IntentModel.ModelModified"/> event.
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
    public sealed class ModelModifiedEventArgs : EventArgs, IModelModifiedArgs
    {
        /// <summary>
        /// Read-only after construction, so every handler of one event sees the same value.
        /// </summary>
        private bool _IsModified;

        #region Constructors
        /// <summary>
        /// Private so the modification state must always be supplied.
        /// </summary>
        private ModelModifiedEventArgs()
        {
        }
        /// <summary>
        /// Create a <see cref="IntentModel.ModelModified"/> event argument object.
        /// </summary>
        /// <param name="isModified">A value indicating the whether the model has been modified.</param>
        /// <seealso cref="EventArgs">EventArgs</seealso>
        /// 
        internal ModelModifiedEventArgs(bool isModified)
        {
            // False is also raised, so handlers can tell that the model went back to an unmodified
            // state.
            _IsModified = isModified;
        }
        #endregion

        /// <inheritdoc/>
        public bool IsModified
        {
            get { return _IsModified; }
        }
    }
}
