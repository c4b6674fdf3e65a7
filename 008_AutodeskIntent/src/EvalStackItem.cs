/*
 * Carries the details of one evaluation stack entry as plain settable values: the design name, the
 * function name and status, a part reference, a rule name and formula, and an integer state. Only
 * the part reference and the rule name appear in its text form. An obsolete subclass adds nothing,
 * so code using the older name gets the same members and behaviour.
 */
using System;
using System.Globalization;

namespace Autodesk.Intent
{
    public class EvaluationStackItem
    {
        string _designName;
        string _functionName;
        string _functionStatus;
        string _partRef;
        string _ruleName;
        string _ruleFormula;
        int _state;

        public string FunctionName
        {
            get
            {
                return _functionName;
            }
            set
            {
                _functionName = value;
            }
        }

        public string FunctionStatus
        {
            get
            {
                return _functionStatus;
            }
            set
            {
                _functionStatus = value;
            }
        }

        public string DesignName
        {
            get
            {
                return _designName;
            }
            set
            {
                _designName = value;
            }
        }

        public string PartRef
        {
            get
            {
                return _partRef;
            }
            set
            {
                _partRef = value;
            }
        }

        public string RuleName
        {
            get
            {
                return _ruleName;
            }
            set
            {
                _ruleName = value;
            }
        }

        public string RuleFormula
        {
            get
            {
                return _ruleFormula;
            }
            set
            {
                _ruleFormula = value;
            }
        }

        public int State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        /// <summary>
        /// Returns a formatted string describing the item.
        /// </summary>
        /// <returns>The formatted string</returns>
        public override string ToString()
        {
            // Formats with the current culture, so PartRef "Frame" and RuleName "Width" give
            // "Frame - Width"; a null value formats as empty, giving " - Width".
            return String.Format(CultureInfo.CurrentCulture, "{0} - {1}", PartRef, RuleName);
        }
    }

    /// <summary>
    /// The subclass is empty, so its instances behave exactly like the base type, and the attribute
    /// makes the compiler warn wherever this name is used.
    /// </summary>
    [Obsolete("Renamed to 'EvaluationStackItem'")]
    public class EvalStackItem : EvaluationStackItem
    {

    }
}
