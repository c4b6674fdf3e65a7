using Autodesk.Intent;

using IO = Intent.Model.IO;

using Autodesk.Intent.InventorAddIn;
using Autodesk.Intent.InventorUtils;
using Autodesk.IntentBase;

using Intent.Adoption;
using Intent.Adoption.Internal;


namespace Intent.Adoption {
  /// <summary>
  /// Which adoption setting of a component was changed.
  /// </summary>
  public enum ComponentChangeType {
    AdoptFlagChanged,
    DesignNameChanged
  };

}
