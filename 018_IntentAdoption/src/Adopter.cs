/*
 * Declares the adoption enums and the status-event delegate. AdoptStatus gives the overall run
 * state, AdoptError gives numeric result codes, AdoptOverwriteMode gives the overwrite choice, and
 * StatusUpdateType tags each status report by adoption phase.
 */
using IOut = Inventor;



using Intent;

using Intent.Adoption;
using Intent.Adoption.Internal;

using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;

using DxUtil = DevExpress.Utils;

namespace Intent.Adoption {
  public enum AdoptStatus {
    Ready,
    InProgress,
    Finished,
    Canceled,
    Failed
  };

}

namespace Intent.Adoption.Internal {

  /// <summary>
  /// Codes are grouped by hundreds per cause, with NoError at zero. CreateOutputFileError is in the
  /// 400 range, though it is declared last.
  /// </summary>
  public enum AdoptError {
    NoError = 0,
    // generic object validation errors
    NoInstructions = 100,
    NoOutputDirectory = 101,
    CreateOutputDirectoryError = 102,
    CreateAttributeSetFailed = 201,
    CreateAttributeFailed = 202,
    // table validation errors
    SuppressedConstraintOccurrence = 301,
    // inventor errors
    InventorError = 1001,
    CreateOutputFileError = 401
  };

  public delegate void AdoptStatusEventHandler(Adopter sender, AdoptStatusEventArgs args);
  
  public enum AdoptOverwriteMode {
    overwrite,
    noOverwrite,
    overwriteAll
  };

  public enum StatusUpdateType {
    Unspecified,
    BeforeStep,
    AfterStep,
    StepDetail,
    StepException,
    BeforeCleanup,
    CleanupDetail,
    AfterCleanup,
    AdoptionComplete,
    AdoptionAborted
  };

}
