/*
 * Exception of the General category built from a message alone, with no error code or title.
 */
using System;

namespace Autodesk.Intent
{
    [Serializable()]
    public class InventorHostException : IntentException
    {
        public InventorHostException(String message)
            : base(ExceptionCategory.General, message)
        { }
    }
}
