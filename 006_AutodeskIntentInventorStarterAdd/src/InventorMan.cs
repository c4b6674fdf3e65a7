namespace Autodesk.Intent.Inventor.StarterAddin
{
  using System;
  using System.Reflection;
  using Res = Properties.Resources;


  /// <summary>
  /// The static point of access for the InventorMan IPN Addin.
  /// </summary>
  /// <remarks>
  /// The correct Inventor.IRxTranslatorAddInServer2 object is resolved once at runtime from the Intent installation.
  /// This object simply serves as a point of contact, where all subsequent requests are passed as "duck typed"
  /// method calls via reflection.
  /// </remarks>
  internal static class InventorMan {
    #region Instance Members
    /// <summary>
    /// Must be set before the first access to Instance; an empty value counts as unset.
    /// </summary>
    public static string ProductEdition {
      get {
        if (string.IsNullOrEmpty (_ProductEdition)) {
          throw new OperationCanceledException ("ProductEdition is not set");
        }
        return _ProductEdition;
      }
      set { _ProductEdition = value; }
    }

    public static object Instance
    {
      get{
        // Resolution is retried on every access while it keeps returning null, so each failed
        // attempt shows its message again.
        if (_InventorMan == null){
          _InventorMan = InventorManResolver.ActiveInventorMan ();
        }
        return _InventorMan;
      }
      // Only clearing is allowed; any non-null value throws.
      private set {
        if (value != null) {
          throw new ArgumentOutOfRangeException ("InventorMan", Res.NullInventorManInstance);
        }
        _InventorMan = null;
      }
    }

    /// <summary>
    /// Drops the cached server so the next access resolves it again.
    /// </summary>
    public static void Reset ()
    {
      Instance = null;
    }

    public static object Invoke (string methodName, params object[] args)
    {
      try {
        if (Instance != null) {
          var type = Instance.GetType ();
          // Looks the method up by name only; an overloaded name makes GetMethod throw
          // AmbiguousMatchException, and an unknown name gives null.
          var method = type.GetMethod (methodName);
          return method.Invoke (Instance, args);
        }
        return null;
      } catch(TargetInvocationException tie) {
        // Rethrows the add-in's own exception so callers do not see the reflection wrapper, though
        // its stack trace is lost.
        throw tie.InnerException;
      }
    }

    public static object Invoke (string methodName)
    {
      // A null args array invokes a parameterless method.
      return Invoke (methodName, null);
    }

    public static object InvokePropGet (String propertyName)
    {
      try {
        if (Instance != null) {
          var type = Instance.GetType ();
          var property = type.GetProperty (propertyName);
          return property.GetValue (Instance, null);
        }
        return null;
      } catch(TargetInvocationException tie) {
        throw tie.InnerException;
      }
      
    }
    #endregion Instance Members

    #region Instance Variables
    private static object _InventorMan;
    private static string _ProductEdition;
    #endregion Instance Variables
  };
};
