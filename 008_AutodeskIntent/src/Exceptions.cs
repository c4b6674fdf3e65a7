/*
 * Exception types the kernel raises for missing rules, methods and types, type mismatches, bad
 * operators and named kernel errors, all derived from IntentException. Each one stores the
 * offending names in its own properties and sets the inherited Title. All but KernelException
 * override Message to rebuild the text from Title, those names and the inherited Context, and they
 * add Resources.WhileSpace plus Context only when Context is non-empty.
 */
namespace Autodesk.Intent
{
    using System;
    using Autodesk.IntentBase.Properties;

    /// <summary>
    /// Represents the exception raised by the Autodesk.Intent kernel.
    /// </summary>
    [Serializable]
    public class KernelException : IntentException 
    {
        /// <summary>
        /// The error code is kept and the message falls back to Resources.KernelException_Unknown.
        /// </summary>
        [Obsolete("Provide a 'message' argument")]
        public KernelException(int err)
            : this(err, Resources.KernelException_Unknown)
        {
        }

        /// <summary>
        /// This is the only constructor that files the exception under ExceptionCategory.Kernel,
        /// and it is the one that takes an error code.
        /// </summary>
        public KernelException(int err, string message)
            : base(ExceptionCategory.Kernel, err, message) 
        { 
        }

        /// <summary>
        /// Wraps another exception under ExceptionCategory.General and carries no error code.
        /// </summary>
        public KernelException(string message, Exception innerException)
            : base(ExceptionCategory.General, message, innerException)
        {
        }
    }

    [Serializable]
    public class NoSuchRuleException : IntentException
    {
        private string _ruleName;
        public string RuleName
        {
            get { return _ruleName; }
            set { _ruleName = value; }
        }

        /// <summary>
        /// No constructor sets Where; it shows up in Message only when assigned afterwards.
        /// </summary>
        private string _where;
        public string Where
        {
            get { return _where; }
            set { _where = value; }
        }

        // ctor takes ruleName, sets Message, and NDX context where
        // the rule was called (if known).
        public NoSuchRuleException(string ruleName)
            : base(ExceptionCategory.General, Resources.NoSuchRule + " : " + ruleName)
        {
            // The name has to be stored before title() runs because title() reads RuleName; a null
            // ruleName makes title() throw NullReferenceException.
            _ruleName = ruleName;
            Title = title();
        }

        /// <summary>
        /// The base message here leaves out the name, but Message rebuilds the text with the name
        /// and context anyway.
        /// </summary>
        public NoSuchRuleException(string ruleName, string context)
            : base(ExceptionCategory.General, Resources.NoSuchRule)
        {
            RuleName = ruleName;
            Context = context;
            Title = title();
        }

        public override string Message
        {
            get
            {
                // Example: RuleName "Foo", Where "Bar", Context "Baz" gives Title + " 'Foo' (Bar)
                // " + WhileSpace + "Baz"; an empty Where or Context drops its part.
                string msg = Title + " '" + _ruleName + "' ";
                if (!string.IsNullOrEmpty(_where))
                {
                    msg += "(" + _where + ") ";
                }

                if (!string.IsNullOrEmpty(Context))
                {
                    msg += Resources.WhileSpace + Context;
                }
                return msg;
            }
        }

        /// <summary>
        /// A dotted name such as "part.width" gets the UnresolvedReference title instead of
        /// NoSuchRule.
        /// </summary>
        private string title()
        {
            string value = Resources.NoSuchRule;
            if (RuleName.Contains("."))
            {
                value = Resources.UnresolvedReference;
            }
            return value;
        }
    }

    [Serializable]
    public class KernelErrorException : IntentException
    {
        public KernelErrorException(string errorName) : base(ExceptionCategory.General, errorName) 
        {
            // The error name is both the base message and the Title.
            this.Title = errorName;
        }

        public override string Message
        {
            get
            {
                // With no Context, the base message (the error name) is returned unchanged.
                if (string.IsNullOrEmpty(Context))
                {
                    return base.Message;
                }
                return base.Message + Resources.WhileSpace + Context;
            }
        }
    }

    // mimics "method missing"
    [Serializable]
    public class NoSuchMethodException : IntentException
    {
        private string _methodName;
        public string MethodName
        {
            get { return _methodName; }
            set { _methodName = value; }
        }

        public NoSuchMethodException(string methodName)
            : base(ExceptionCategory.General, Resources.NoSuchMethod + " : " + methodName)
        {
            // The " : " + name text passed to the base is replaced by Message below, which uses
            // Title and the stored name.
            _methodName = methodName;
            Title = Resources.NoSuchMethod;
        }

        public NoSuchMethodException(string methodName, string context)
            : base(ExceptionCategory.General, Resources.NoSuchMethod)
        {
            _methodName = methodName;
            Context = context;
            Title = Resources.NoSuchMethod;
        }

        public override string Message
        {
            get
            {
                string msg = Title + " '" + _methodName + "' ";
                if (!string.IsNullOrEmpty(Context))
                {
                    msg += Resources.WhileSpace + Context;
                }
                return msg;
            }
        }
    }

    [Serializable]
    public class TypeException : IntentException
    {
        private string _want;
        public string Want
        {
            get { return _want; }
            set { _want = value; }
        }

        private string _have;
        public string Have
        {
            get { return _have; }
            set { _have = value; }
        }

        // ctor takes a want value and a have type (the type we have)
        public TypeException(string want, string have)
            : base(ExceptionCategory.General, Resources.TypeMismatch)
        {
            Title = Resources.TypeMismatch;
            Want = want;
            Have = have;
        }

        public override string Message
        {
            get
            {
                // Have fills placeholder {0} and Want fills {1} of the resource pattern, formatted
                // with the current culture.
                string msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.Found_0_where_1_wasExpected, Have, Want);
                if (!string.IsNullOrEmpty(Context))
                {
                    msg += Resources.WhileSpace + Context;
                }
                return msg;
            }
        }
    }

    [Serializable]
    public class BinaryOperationException : IntentException
    {
        private string _operator;
        private string _left;
        public string Left
        {
            get { return _left; }
            set { _left = value; }
        }

        private string _right;
        public string Right
        {
            get { return _right; }
            set { _right = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public BinaryOperationException(string left, string operatorString, string right)
            : base(ExceptionCategory.General, Resources.BinaryOperation)
        {
            Title = Resources.BinaryOperation;
            Left = left;
            Operator = operatorString;
            Right = right;
        }

        public override string Message
        {
            get
            {
                // The arguments go in the order Operator, Left, Right, filling placeholders {0},
                // {1} and {2} of BinaryOpError.
                string msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.BinaryOpError, Operator, Left, Right);
                if (!String.IsNullOrEmpty(Context))
                {
                    msg += Resources.WhileSpace + Context;
                }
                return msg;
            }
        }


    }

    [Serializable]
    public class UnaryOperationException : IntentException
    {
        private string _operator;
        private string _right;
        public string Right
        {
            get { return _right; }
            set { _right = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public UnaryOperationException(string operatorString, string right)
            : base(ExceptionCategory.General, Resources.UnaryOperation)
        {
            Title = Resources.UnaryOperation;
            Operator = operatorString;
            Right = right;
        }

        public override string Message
        {
            get
            {
                // Operator fills {0} and Right fills {1} of UnaryOpError.
                string msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.UnaryOpError, Operator, Right);
                if (!string.IsNullOrEmpty(Context))
                {
                    msg += Resources.WhileSpace + Context;
                }
                return msg;
            }
        }

    }

    [Serializable]
    public class NoSuchTypeException : IntentException
    {
        private string _typeName;
        public string TypeName
        {
            get { return _typeName; }
            set { _typeName = value; }
        }

        /// <summary>
        /// Like NoSuchRuleException.Where, this is set only after construction and appears in
        /// parentheses when non-empty.
        /// </summary>
        private string _where;
        public string Where
        {
            get { return _where; }
            set { _where = value; }
        }

        // ctor takes typeName, sets Message
        public NoSuchTypeException(string typeName)
            : base(ExceptionCategory.General, Resources.NoSuchType + " : " + typeName)
        {
            _typeName = typeName;
            Title = title();
        }

        public NoSuchTypeException(string typeName, string context)
            : base(ExceptionCategory.General, Resources.NoSuchType)
        {
            TypeName = typeName;
            Context = context;
            Title = title();
        }

        public override string Message
        {
            get
            {
                string msg = Title + " '" + _typeName + "' ";
                if (!string.IsNullOrEmpty(_where))
                {
                    msg += "(" + _where + ") ";
                }

                if (!string.IsNullOrEmpty(Context))
                {
                    msg += Resources.WhileSpace + Context;
                }
                return msg;
            }
        }

        /// <summary>
        /// Always returns the NoSuchType resource, so unlike NoSuchRuleException a dotted name gets
        /// no separate title.
        /// </summary>
        private static string title()
        {
            return Resources.NoSuchType;
        }
    }
}
