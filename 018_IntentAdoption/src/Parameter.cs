/*
 * Declares the parameter kinds and the two parameter changes: adopt flag and rule name.
 */
using System;
using System.Windows.Forms;
using Autodesk.Intent.InventorUtils;

using Intent.Adoption.Internal;

namespace Intent.Adoption {
  public enum ParameterType {
    User,
    Model,
    Table,
    Reference,
    Derived
  };

  public enum ParameterChangeType {
    AdoptFlagChanged,
    RuleNameChanged
  };

}
