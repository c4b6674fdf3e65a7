/*
 * Defines one enum whose forty members carry explicit, contiguous integer values from 0 to 39, so
 * each name maps to one fixed number.
 */
namespace Autodesk.Intent.InventorUtils
{
 
   public enum IvxObjectType
   {
      /// <summary>
      /// Zero is the value any uninitialized field or default(IvxObjectType) takes, so such values
      /// read as unspecified.
      /// </summary>
      ivUnspecified = 0,
      /// <summary>
      /// Explicit numbers keep each member's value fixed even if lines are reordered.
      /// </summary>
      ivGenericDocument = 1,
      ivAssemblyDocument = 2,
      ivDrawingDocument = 3,
      ivPartDocument = 4,
      ivComponentOccurrence = 5,
      ivPatternOccurrence = 6,
      ivAssemblyConstraint = 7,
      ivOccurrencePattern = 8,
      ivSheet = 9,
      ivDrawingView = 10,
      ivSectionDrawingView = 11,
      ivDetailDrawingView = 12,
      ivGeneralDimension = 13,
      ivLinearGeneralDimension = 14,
      ivDiameterGeneralDimension = 15,
      ivRadiusGeneralDimension = 16,
      ivAngularGeneralDimension = 17,
      ivLeaderNote = 18,
      ivSketchedSymbol = 19,
      ivDrawingSketch = 20,
      ivSketchArc = 21,
      ivSketchCircle = 22,
      ivSketchLine = 23,
      ivTextBox = 24,
      ivPositionalRepresentation = 25,
      ivPosRepOverride = 26,
      ivCustomTable = 27,
      ivPartsList = 28,
      ivGeneralNote = 29,
      ivWorkPlane = 30,
      ivWorkAxis = 31,
      ivWorkPoint = 32,
      iviMateResult = 33,
      iviMateDefinition = 34,
      ivAssemblyFeature = 35,
      ivCentermark = 36,
      ivCenterline = 37,
      ivBalloon = 38,
      /// <summary>
      /// Highest defined value; casting an integer outside 0 to 39 still compiles but yields an
      /// unnamed value, for which Enum.IsDefined returns false.
      /// </summary>
      ivBreakOperation = 39,
   }  
}
