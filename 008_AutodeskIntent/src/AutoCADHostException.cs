/*
 * Exception of the General category that carries just a message and no error code.
 */
using System;

namespace Autodesk.Intent
{
    [Serializable()]
    public class AutoCADHostException : IntentException
    {
        public AutoCADHostException(String message)
            : base(ExceptionCategory.General, message)
        { }
    }
}
