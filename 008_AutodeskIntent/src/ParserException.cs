using System;
using Autodesk.IntentBase.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// What went wrong while reading Intent source. The member names are resource keys
    /// ("ParserException_" + name); the values start at 100 so they differ from the compiler's.
    /// </summary>
    public enum ParserStatus
    {
        TokenError = 100,
        SyntaxError,
        SyntaxOnlyError,
        CommentError,
        InternalError,
        GrammarError,
        MergeError,
        CircularKind,
        CircularDependency,
        DuplicateSlot,
        RecursiveMixinisation,
        UnknownFunction
    }

    /// <summary>
    /// An error in Intent source: the status, and where it was found when that is known (the
    /// line number is 1-based; 0 when unknown).
    /// </summary>
    [Serializable]
    public class ParserException : IntentException
    {
        private readonly ParserStatus _ParserStatus;
        private readonly int _LineNumber;
        private readonly int _LinePosition;
        private readonly string _LineText;

        public ParserException(ParserStatus status)
            : this(status, 0, 0, null, null)
        {
        }

        public ParserException(ParserStatus status, int lineNumber, int linePosition, string lineText, string tokenText)
            : base(ExceptionCategory.Compiler, (int)status, Resources.ResourceManager.GetString("ParserException_" + status))
        {
            _ParserStatus = status;
            _LineNumber = lineNumber;
            _LinePosition = linePosition;
            _LineText = lineText;
            TokenText = tokenText;
        }

        public ParserStatus ParserStatus
        {
            get { return _ParserStatus; }
        }

        public int LineNumber
        {
            get { return _LineNumber; }
        }

        public int LinePosition
        {
            get { return _LinePosition; }
        }

        public string LineText
        {
            get { return _LineText; }
        }

        /// <summary>
        /// The text of the token at fault, or the name involved (e.g. the design of a circular
        /// mixin).
        /// </summary>
        public string TokenText { get; set; }
    }
}
