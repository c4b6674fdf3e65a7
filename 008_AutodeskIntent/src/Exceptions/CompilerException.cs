/*
 * Defines the compiler status codes and the exception that reports one, in the Compiler category
 * with the status as its integer error code. The message is looked up from resources by status
 * name, and an optional extra string is stored as the rule, design or item name, depending on the
 * status.
 */
using System;
using Autodesk.IntentBase.Properties;

namespace Autodesk.Intent
{
  public enum CompilerStatus
  {
    /// <summary>
    /// Values are implicit, from 0 for Failure up to 13 for DesignReferenceError, and they become
    /// the error code, so reordering the members changes the codes.
    /// </summary>
    Failure,
    Success,
    WarningDuplicateRule,
    DuplicateRule,
    NoSuchVariable,
    NoSuchDesign,
    NoSuchMixin,
    DuplicateRuleName,
    AssemblyProcessError,
    DesignProcessError,
    DesignStreamReadError,
    ExtensionProcessError,
    ExtensionStreamError,
    DesignReferenceError
  }

  [Serializable]
  public class CompilerException : IntentException
  {
    CompilerStatus m_status;
    string m_ruleName;
    string m_designName;
    string m_itemName;

    public CompilerStatus Status
    {
      get { return m_status; }
    }

    public string RuleName
    {
      get { return m_ruleName; }
      set { m_ruleName = value; }
    }

    public string DesignName
    {
      get { return m_designName; }
      set { m_designName = value; }
    }

    public string ItemName
    {
      get { return m_itemName; }
      set { m_itemName = value; }
    }

    public CompilerException (CompilerStatus status)
      :
      base (ExceptionCategory.Compiler, (int) status, GetMessageText (status))
    {
      m_status = status;
    }

    public CompilerException (CompilerStatus status, String extraInfo)
      :
      this (status)
    {
      // NoSuchMixin also fills DesignName, and for any status not listed, extraInfo is dropped.
      switch (status)
      {
      case CompilerStatus.NoSuchVariable:
        ItemName = extraInfo;
        break;
      case CompilerStatus.NoSuchDesign:
        DesignName = extraInfo;
        break;
      case CompilerStatus.DuplicateRule:
      case CompilerStatus.DuplicateRuleName:
        RuleName = extraInfo;
        break;
      case CompilerStatus.NoSuchMixin:
        DesignName = extraInfo;
        break;
      default:
        break;
      }
    }

    private static string GetMessageText (CompilerStatus status)
    {
      // For example, NoSuchDesign reads the key CompilerException_NoSuchDesign; a missing key
      // gives a null message.
      return Resources.ResourceManager.GetString ("CompilerException_" + status.ToString ());
    }
  }
}
