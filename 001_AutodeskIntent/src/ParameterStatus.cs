using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// Parameter status includes I/O status of a design rule
    /// </summary>
    public sealed class ParameterStatus
    {
        private readonly CompletionStatus m_completionStatus;
        private readonly string[] m_remainingParameters;

        internal ParameterStatus(DFKInputStatus dfkStatus)
        {
            // Unknown kernel values throw ArgumentException during construction, so no instance
            // exists with an unmapped status.
            m_completionStatus = GetParameterStatus(dfkStatus.Status);
            // The array is returned as is by RemainingParameters; a caller could cast it back and
            // change it.
            m_remainingParameters = dfkStatus.GetRemainingParameters();
        }

        private static CompletionStatus GetParameterStatus(DFKInputStatus.CompletionStatus dfkStatus)
        {
            switch (dfkStatus)
            {
                case DFKInputStatus.CompletionStatus.Incomplete:
                    return CompletionStatus.Incomplete;
                case DFKInputStatus.CompletionStatus.Sufficient:
                    return CompletionStatus.Sufficient;
                case DFKInputStatus.CompletionStatus.Complete:
                    return CompletionStatus.Complete;
                case DFKInputStatus.CompletionStatus.Overspecified:
                    return CompletionStatus.Overspecified;
                default:
                    // Guards against kernel enum values added later that this mapping does not
                    // cover.
                    throw new ArgumentException(Resources.InvalidCompletionStatusValue + dfkStatus.ToString());
            }
        }

        /// <summary>
        /// Gets the completion status of design rule parameters.
        /// </summary>
        public CompletionStatus CompletionStatus
        {
            get
            {
                return m_completionStatus;
            }
        }

        /// <summary>
        /// Gets a localized description of the completion status.
        /// </summary>
        public string CompletionStatusText
        {
            get
            {
                // The resource key is built from the enum name, e.g.
                // "CompletionStatus_Sufficient"; renaming an enum member needs a matching resource
                // entry or the lookup returns null.
                string key = "CompletionStatus_" + CompletionStatus.ToString();
                return Resources.ResourceManager.GetString(key, Resources.Culture);
            }
        }

        /// <summary>
        /// Returns parameter required to complete the arg list formation.
        /// </summary>
        public IEnumerable<string> RemainingParameters
        {
            get
            {
                return m_remainingParameters;
            }
        }

        /// <summary>Returns the debugging representation of the object as text.</summary>
        /// <returns>A String that represents this object.</returns>
        public override string ToString()
        {
            return string.Format(Resources.CompletionStatus0RemainingParameters1, this.CompletionStatus.ToString(),
                                 ToStringHelper.ToString(this.RemainingParameters));
        }
    }
}
