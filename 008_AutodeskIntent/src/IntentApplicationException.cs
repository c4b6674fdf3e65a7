/*
 * General-category exception whose caller supplies the Title; Message appends the WhileSpace
 * resource and Context whenever Context is non-empty.
 */
using System;

using Autodesk.IntentBase.Properties;

namespace Autodesk.Intent
{
    [Serializable()]
    public class IntentApplicationException : IntentException
    {
        public IntentApplicationException(string title, string message)
            : base(ExceptionCategory.General, message)
        {
            Title = title;
        }

        public override string Message
        {
            get
            {
                if (String.IsNullOrEmpty(Context))
                    return base.Message;
                else
                    return base.Message + Resources.WhileSpace + Context;
            }
        }
    }
}
