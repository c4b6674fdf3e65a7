using System;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// General exception class in Intent API. <BR />
    /// </summary>
    public class APIException : IntentException
    {
        /// <summary>
        /// Creates an exception with a message.
        /// </summary>
        /// <param name="message">Error Message </param>
        internal APIException(string message) : this(APIError.General, message)
        {
        }

        /// <summary>
        /// The code is cast to int and filed under the API category so callers can tell these
        /// errors from other IntentException categories.
        /// </summary>
        internal APIException(APIError code, string message)
            : base(ExceptionCategory.API, (int)code, message)
        {
        }
    }

    /// <summary>
    /// Exception class to indicate that the model is not empty. <BR />
    /// </summary>
    public sealed class APIModelNotEmptyException : APIException
    {
        /// <summary>
        /// Thrown where an operation requires an empty model; the message comes from localized
        /// resources.
        /// </summary>
        internal APIModelNotEmptyException() : 
            base(APIError.ModelNotEmpty, Resources.APIModelNotEmpty)
        {
        }
    }

    /// <summary>
    /// Exception class to indicate that the Intent API has already been initialized. <BR />
    ///  This error happens when you call <see cref="IntentAPI.Initialize(Boolean,string,string[])"/> second time. <BR />
    /// </summary>
    public sealed class APIAlreadyInitializedException : APIException
    {
        /// <summary>
        /// Raised on a second initialization; every class here takes its message from Resources, so
        /// text follows the resource culture.
        /// </summary>
        internal APIAlreadyInitializedException() : 
            base(APIError.APIAlreadyInitialized, Resources.APIHasAlreadyBeenInitialized)
        {
        }
    }

    /// <summary>
    /// Exception class to indicate that the Intent API has not initialized. <BR />
    /// </summary>
    public sealed class APINotInitializedException : APIException
    {
        internal APINotInitializedException() : 
            base(APIError.APINotInitialized, Resources.APIIsNotInitializedYet)
        {
        }
    }

    /// <summary>
    /// Exception class to indicate that the model is not loaded. <BR />
    /// </summary>
    public sealed class APINoLoadedModelException : APIException
    {
        internal APINoLoadedModelException() :
            base(APIError.NoLoadedModel, Resources.NoLoadedModel)
        {
        }
    }

    /// <summary>
    /// Exception class to indicate that the model is already empty.
    /// </summary>
    public sealed class APIModelAlreadyEmptyException : APIException
    {
        /// <summary>
        /// Counterpart of APIModelNotEmptyException, for emptying a model that already holds
        /// nothing.
        /// </summary>
        internal APIModelAlreadyEmptyException() :
            base(APIError.ModelIsAlreadyEmpty, Resources.ModelIsAlreadyEmpty)
        {
        }
    }
}
