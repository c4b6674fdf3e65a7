/*
 * Names the two component changes: the adopt flag or the design name.
 */
using Autodesk.Intent;


using Autodesk.Intent.InventorUtils;

using Intent.Adoption;
using Intent.Adoption.Internal;


namespace Intent.Adoption {
  public enum ComponentChangeType {
    AdoptFlagChanged,
    DesignNameChanged
  };

}
