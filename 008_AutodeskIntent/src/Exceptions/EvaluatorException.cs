/*
 * Defines the evaluator's exception and the error record it carries: an ErrorDetail with a title,
 * an optional message and an ordered list of evaluation stack items. The exception creates its own
 * empty ErrorDetail, which callers fill afterwards through its setters and AddStackItem. Message
 * prefers the detail's message over the one passed in. ToString uses resource format strings to
 * build a multi-line report of the message, error code, title and stack.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Permissions;
using System.Text;
using Autodesk.IntentBase.Properties;

namespace Autodesk.Intent.Exceptions
{
  /// <summary>
  /// Exception raised by the evaluator, carrying error details.
  /// </summary>
  [Serializable]
  public class EvaluatorException : IntentException
  {
    /// <summary>
    /// The reference never changes after construction, and the getter exposes this same instance
    /// for filling in.
    /// </summary>
    private ErrorDetail _errorDetail = new ErrorDetail();

    public EvaluatorException (int err, string message)
      :
      base (ExceptionCategory.Evaluator, err, message)
    {
    }

    public EvaluatorException(int err, string message, System.Exception innerException)
      : 
      base(ExceptionCategory.Evaluator, err, message, innerException)
    {
    }

    public ErrorDetail ErrorDetail
    {

      get { return _errorDetail; }

    }

    public override string Message
    {
      get
      {
        // While ErrorDetail.Message is null, this falls back to the message given to the
        // constructor.
        return ErrorDetail.Message ?? base.Message;
      }
    }

    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();

      builder.AppendLine(String.Format(CultureInfo.CurrentCulture, Resources.EvaluatorException_Message, Message));
      builder.AppendLine(String.Format(CultureInfo.CurrentCulture, Resources.EvaluatorException_ErrorCode, ErrorCode));
      builder.AppendLine(String.Format(CultureInfo.CurrentCulture, Resources.EvaluatorException_Title, ErrorDetail.Title));

      // The rule-stack heading is written once, before the first item, and is left out entirely
      // when the stack is empty.
      bool first = true;
      foreach (EvaluationStackItem item in ErrorDetail.EvaluationStack)
      {
        if (first)
        {
          builder.AppendLine(Resources.EvaluatorException_RuleStack);
          first = false;
        }
        // Each stack line has the form "PartRef - RuleName", the same text
        // EvaluationStackItem.ToString produces.
        builder.AppendLine(String.Format(CultureInfo.CurrentCulture, "{0} - {1}",item.PartRef,item.RuleName));
      }
      return builder.ToString();
    }
  }

  public class ErrorDetail
  {
    private string _title;
    private string _message;
    /// <summary>
    /// Items keep the order in which AddStackItem received them.
    /// </summary>
    private List<EvaluationStackItem> _evalStack = new List<EvaluationStackItem>();

    /// <summary>
    /// Gets or sets the title.
    /// </summary>
    /// <value>The title.</value>
    public string Title
    {
      get { return _title; }
      set { _title = value; }
    }

    /// <summary>
    /// Gets or sets the message.
    /// </summary>
    /// <value>The message.</value>
    public string Message
    {
      get { return _message; }
      set { _message = value; }
    }

    public EvaluationStackItem[] EvaluationStack
    {
      // Each call returns a new array, so changing it does not alter the stored stack; only
      // AddStackItem adds items.
      get { return _evalStack.ToArray (); }
    }

    public void AddStackItem(EvaluationStackItem item)
    {
      _evalStack.Add(item);
    }
  }

  public class EvaluationStackItem
  {
    private string _designName;
    private string _functionName;
    private string _functionStatus;
    private string _partRef;
    private string _ruleName;
    private string _ruleFormula;
    private int _state;

    public string FunctionName
    {
      get { return _functionName; }
      set { _functionName = value; }
    }

    public string FunctionStatus
    {
      get { return _functionStatus; }
      set { _functionStatus = value; }
    }

    public string DesignName
    {
      get { return _designName; }
      set { _designName = value; }
    }

    public string PartRef
    {
      get { return _partRef; }
      set { _partRef = value; }
    }

    public string RuleName
    {
      get { return _ruleName; }
      set { _ruleName = value; }
    }

    public string RuleFormula
    {
      get { return _ruleFormula; }
      set { _ruleFormula = value; }
    }

    /// <summary>
    /// Gets or sets the state.
    /// </summary>
    /// <value>The state.</value>
    public int State
    {
      get { return _state; }
      set { _state = value; }
    }

    public override string ToString ()
    {
      // With PartRef "P" and RuleName "R", this gives "P - R"; a null value shows as an empty
      // part.
      return  String.Format (CultureInfo.CurrentCulture,"{0} - {1}", PartRef, RuleName);
    }
  }
}
