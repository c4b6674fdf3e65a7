using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using Autodesk.IntentBase.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// Represents errors that occur during Intent execution.
    /// This is a "mustoverride" exception in that you need to apply it using
    /// an <see cref="ExceptionCategory"/> value. You <b>cannot</b> throw an
    /// IntentException directly.
    /// </summary>
    [Serializable]
    public abstract class IntentException : Exception
    {
        /// <summary>
        /// Chains with code 0 and no inner exception.
        /// </summary>
        protected IntentException(ExceptionCategory category, string message)
            : this(category, message, null)
        {
        }

        protected IntentException(
            ExceptionCategory category,
            string message,
            Exception innerException)
            : this(category, 0, message, innerException)
        {
        }

        protected IntentException(
            ExceptionCategory category,
            int code,
            string message) :
            this(category, code, message, null)
        {
        }

        /// <summary>
        /// Field initializers run in every constructor, the serialization one included, so
        /// ErrorDetail is never null.
        /// </summary>
        private readonly ErrorDetail _errorDetail = new ErrorDetail();

        protected IntentException(
            ExceptionCategory category,
            int code,
            string message,
            Exception innerException)
            : base(message, innerException)
        {
            // Null and empty messages are both rejected. This runs after the base constructor.
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentNullException("message");
            }

            this._category = category;
            this._code = code;
        }

        protected IntentException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets the type of error that the exception is categorized as.
        /// </summary>
        /// <value>The category.</value>
        public ExceptionCategory Category
        {
            get { return _category; }
        }

        /// <summary>
        /// Gets the category-specific error code.
        /// </summary>
        /// <value>The error code.</value>
        public int ErrorCode
        {
            // Category value plus code. E.g. category 2000 with code 5 gives 2005; constructors
            // without a code give the category value itself.
            get { return (int) this._category + this._code; }
        }

        /// <summary>
        /// Gets a value indicating if this Intent exception has error detail information.
        /// </summary>
        /// <value><c>true</c> if has error detail; otherwise, <c>false</c>.</value>
        public bool HasErrorDetail
        {
            // True when the evaluation stack holds at least one entry.
            get { return this.ErrorDetail.EvaluationStack.Length > 0; }
        }

        /// <summary>
        /// Gets the error detail.
        /// </summary>
        /// <value>The _error detail.</value>
        public ErrorDetail ErrorDetail
        {
            get { return _errorDetail; }
        }

        public string Title
        {
            set { _title = value; }

            get { return _title; }
        }

        public string Context
        {
            get { return _context; }
            set { _context = value; }
        }

        /// <summary>
        /// Replaces Exception.ToString, so the stack trace and inner exception are not included.
        /// </summary>
        public override string ToString()
        {
            StringBuilder errMessage = new StringBuilder();

            errMessage.Append(
                string.Format(CultureInfo.CurrentCulture, Resources.EvaluatorException_Message, Message));
            // A null context leaves just the trailing space.
            errMessage.AppendLine(" " + _context);

            bool firstTime = true;
            foreach (var x in this.ErrorDetail.EvaluationStack)
            {
                // The rule-stack header is written once, and only when the stack has entries.
                if (firstTime)
                {
                    errMessage.AppendLine(Resources.EvaluatorException_RuleStack);
                    firstTime = false;
                }
                // One line per stack entry, as "part - rule".
                errMessage.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0} - {1}", x.PartRef, x.RuleName));
            }

            return errMessage.ToString();
        }

        /// <summary>
        /// Appends additional text to the context of the current exception.
        /// </summary>
        /// <param name="appendedText">The appended text.</param>
        public void AppendContext(string appendedText)
        {
            // No separator is added. A null context plus "x" gives "x".
            this._context += appendedText;
        }

        /// <summary>
        /// Gets a description or a message about the current exception.
        /// </summary>
        /// <value>The Intent description.</value>
        public string Description { get { return Message; } }

        private readonly ExceptionCategory _category;
        private readonly int _code;
        private string _title;
        private string _context;
    }
}
