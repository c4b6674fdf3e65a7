/*
 * Event argument types for model rendering, progress and modification. The first three can only be
 * built inside this assembly through internal constructors, and each is read-only once created.
 */
using System;
using System.Globalization;

namespace Autodesk.Intent
{
    using Autodesk.IntentBase.Properties;

    public sealed class BeforeModelRenderArgs : EventArgs, IBeforeModelRenderArgs
    {
        String _RefString;

        /// <summary>
        /// The private parameterless constructor keeps other code from creating an instance without
        /// a reference string.
        /// </summary>
        private BeforeModelRenderArgs()
        {
        }

        internal BeforeModelRenderArgs(String refString)
        {
            _RefString = refString;
        }

        public String RefString { get { return _RefString; } }

        public override String ToString()
        {
            return RefString;
        }
    }

    public sealed class AfterModelRenderedArgs : EventArgs, IAfterModelRenderArgs
    {
        bool _Success;
        String _RefString;

        private AfterModelRenderedArgs()
        {
        }

        internal AfterModelRenderedArgs(bool success, String refString)
        {
            _Success = success;
            _RefString = refString;
        }

        public String RefString { get { return _RefString; } }

        public bool Success { get { return _Success; } }

        public override String ToString()
        {
            // Builds the text from the RefString0Success1 resource, with the reference string as
            // {0} and Success as {1}.
            return String.Format(CultureInfo.InvariantCulture, Resources.RefString0Success1, RefString, Success);
        }
    }

    public sealed class ModelModifiedEventArgs : EventArgs, IModelModifiedArgs
    {
        bool _IsModified;

        private ModelModifiedEventArgs()
        {
        }

        internal ModelModifiedEventArgs(bool isModified)
        {
            _IsModified = isModified;
        }

        public bool IsModified { get { return _IsModified; } }
    }

    public sealed class ModelRenderProgressEventArgs : EventArgs, IModelRenderProgressArgs
    {
        /// <summary>
        /// Public, unlike the other constructors here; the values are stored as given, with no
        /// check that the current value stays within the maximum.
        /// </summary>
        public ModelRenderProgressEventArgs(long curValue, long maxValue)
        {
            CurrentValue = curValue;
            MaximumValue = maxValue;
        }

        public long CurrentValue { get; private set; }

        public long MaximumValue { get; private set; }
    }
}
