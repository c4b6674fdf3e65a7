/*
 * Reports a flush constraint under the shared IvMateConstraint design, told apart from a mate by a
 * "solution" name of "flush". Unless m_isiMateConstraint is set, it adds the offset after passing
 * it through Adopter's length conversion.
 */
using Inventor;

using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;


namespace Intent.Adoption.Internal {
  public class FlushConstraintHelper : ConstraintHelper {

    private FlushConstraint flushConstraint;

    public FlushConstraintHelper(AssemblyConstraint constraint) : base(constraint) {
      // The as cast leaves this null for any other constraint type.
      flushConstraint = constraint as FlushConstraint;
    }

    protected override string IntentDesign {
      get { return "IvMateConstraint"; }
    }

    protected override void GetDetails(ParameterValueDictionary details) {
      base.GetDetails(details);
      if (false == m_isiMateConstraint) {
        Inventor.Parameter a = flushConstraint.Offset;
        double offset = Adopter.Instance.ConvertLengthUnits(a.GetValue());
        details.AddName("solution", "flush");
        details.Add("offset", offset);
      }
    }
  }
}
