/*
 * Derives from EvaluationStackItem without adding members, so the older name stays usable.
 */
namespace Autodesk.Intent.Exceptions
{
  [System.Obsolete ("Renamed to 'EvaluationStackItem'")]
  public class EvalStackItem:EvaluationStackItem
  {

  }
}
