/*
 * Evaluator errors carry a numeric code alongside the message; the overload taking an inner
 * exception copies that exception's message into Title.
 */
using System;
using Autodesk.IntentBase.Properties;

namespace Autodesk.Intent
{
    [Serializable()]
    public class EvaluatorException : IntentException
    {
        public EvaluatorException(int err, String message)
            : base(ExceptionCategory.Evaluator, err, message)
        {
        }
        public EvaluatorException(int err, String message, Exception innerException)
            : base(ExceptionCategory.Evaluator, err, message, innerException)
        {
            this.Title = innerException.Message;
        }
    }

    [Serializable()]
    public class CircularReferenceException : EvaluatorException
    {
        /// <summary>
        /// Always uses error code 0 and a fixed title.
        /// </summary>
        public CircularReferenceException(String message)
            : base(0, message)
        {
            Title = "Circular Reference";
        }
        /// <summary>
        /// When Context is set, it is appended after the WhileSpace resource text; otherwise the
        /// base message is returned unchanged.
        /// </summary>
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
