/*
 * Defines the data passed around during an adoption: status and file-exists event arguments, an
 * exception carrying an error code and context, and a result record. AdoptException builds its
 * Message by passing the string id "AdoptError." plus the error code name, with its parameters, to
 * Adopter.FormatString. AdoptExceptionContext records the document, component and entity involved,
 * and renders them as prefixed lines.
 */
using System;
using System.Windows.Forms;
using System.Text;


namespace Intent.Adoption.Internal
{
  // Adoption-specific event argument bundles ....

  public class AdoptStatusEventArgs : EventArgs
  {
    private bool cancel;
    public int DetailLevel = 1;

    public StatusUpdateType UpdateType;

    public AdoptResult Result;

    public string Description;
    public AdoptExceptionContext ErrorContext;

    public AdoptStatusEventArgs()
    {
    }
    /// <summary>
    /// The step argument is not stored; this constructor only chains to the parameterless one.
    /// </summary>
    public AdoptStatusEventArgs(AdoptStep step)
      : this()
    {
    }
    public bool Cancel
    {
      get { return this.cancel; }
      set { this.cancel = value; }
    }
  }

  public class AdoptFileExistsEventArgs : EventArgs
  {
    public AdoptOverwriteMode OverwriteMode;
    public readonly string FileName;
    public bool Cancel;

    public AdoptFileExistsEventArgs(string fileName)
    {
      FileName = fileName;
      // A new instance starts in overwrite mode until a handler changes OverwriteMode.
      OverwriteMode = AdoptOverwriteMode.overwrite;
    }
  }
  [Serializable]
  public class AdoptException : Exception
  {
    public readonly AdoptError ErrorCode;
    protected bool cancelStep;
    public enum ExceptionSeverity
    {
      Info,
      Warning,
      Error,
      Fatal
    }
    /// <summary>
    /// Starts as Warning; nothing in this class changes it, so only derived classes can set it
    /// through the protected field.
    /// </summary>
    protected ExceptionSeverity severity = ExceptionSeverity.Warning;

    public AdoptException(AdoptError errorCode)
      : base("AdoptError")
    {
      ErrorCode = errorCode;
    }
    public AdoptException(AdoptError errorCode, Exception ex) 
      :  base("AdoptError", ex)
    { 
      ErrorCode = errorCode;
    }
    public ExceptionSeverity Severity
    {
      get { return severity; }
    }
    public bool CancelStep
    {
      get { return cancelStep; }
      set { cancelStep = value; }
    }
    public override string Message
    {
      get
      {
        // For an error code named X, the lookup id is "AdoptError.X", formatted with whatever
        // GetErrorParams returns, which may be null.
        return Adopter.FormatString(ErrorStringId, GetErrorParams());
      }
    }
    private string ErrorStringId
    {
      get { 
        return "AdoptError." + ErrorCode.ToString();
      }
    }
    private object[] errorParams;
    public void SetErrorParams(object[] errors)
    {
      errorParams = errors;
    }
    /// <summary>
    /// Explicit parameters win; otherwise the inner exception's message becomes the single
    /// parameter; with neither, null is returned.
    /// </summary>
    public object[] GetErrorParams()
    {
      if (errorParams != null)
        return errorParams;
      if (InnerException != null)
        return new object[] { InnerException.Message };
      return null;
    }
    private AdoptExceptionContext context = new AdoptExceptionContext();
    public AdoptExceptionContext Context
    {
      get { return context; }
    }
  }
  public class AdoptExceptionContext
  {
    private bool hasContextInfo;
    public bool HasContextInfo
    {
      get { return hasContextInfo; }
    }
    private int numContextInfoLines;
    public int NumberOfContextInfoLines
    {
      get { return numContextInfoLines; }
    }
    /// <summary>
    /// Only the property setters set hasContextInfo; assigning these public fields directly leaves
    /// the flag unchanged.
    /// </summary>
    public string adoptedDocument = null;
    public string AdoptedDocument
    {
      get { return adoptedDocument; }
      set { adoptedDocument = value; hasContextInfo = true; }
    }
    public string componentType = null;
    public string ComponentType
    {
      get { return componentType; }
      set { componentType = value; hasContextInfo = true; }
    }
    public string componentName = null;
    public string ComponentName
    {
      get { return componentName; }
      set { componentName = value; hasContextInfo = true; }
    }
    public string entityDocument = null;
    public string EntityDocument
    {
      get { return entityDocument; }
      set { entityDocument = value; hasContextInfo = true; }
    }
    public string entityType = null;
    public string EntityType
    {
      get { return entityType; }
      set { entityType = value; hasContextInfo = true; }
    }
    public string entityName = null;
    public string EntityName
    {
      get { return entityName; }
      set { entityName = value; hasContextInfo = true; }
    }
    public override string ToString()
    {
      return ToString("");
    }
    public string ToString(string prefix)
    {
      // The count is reset on every call, so NumberOfContextInfoLines describes only the latest
      // rendering and stays 0 when no context was set.
      numContextInfoLines = 0;
      if (!hasContextInfo)
        return string.Empty;

      StringBuilder sb = new StringBuilder();
      AddContextPiece("Adopted Document", adoptedDocument, sb, prefix);
      AddContextPiece("Component Type", componentType, sb, prefix);
      AddContextPiece("Component Name", componentName, sb, prefix);
      AddContextPiece("Entity Document", entityDocument, sb, prefix);
      AddContextPiece("Entity Type", entityType, sb, prefix);
      AddContextPiece("Entity Name", entityName, sb, prefix);
      return sb.ToString();
    }
    private void AddContextPiece(
      string name, 
      string value, 
      StringBuilder toBuilder,
      string prefix)
    {
      // Only null values are skipped, so an empty string still produces a line with nothing after
      // the colon.
      if (value == null)
        return;
      numContextInfoLines++;
      // With prefix "  ", name "Entity Type" and value "Table", this appends "  Entity Type:
      // Table" followed by a newline.
      toBuilder.AppendFormat("{0}{1}: {2}", prefix, name, value);
      toBuilder.Append(Environment.NewLine);
    }
  }
  public class AdoptResult
  {
    public bool Canceled;
    /// <summary>
    /// A new result counts as in progress until this field is cleared.
    /// </summary>
    public bool InProgress = true;
    public AdoptError ErrorCode;
    public AdoptException Exception;
  }
}
