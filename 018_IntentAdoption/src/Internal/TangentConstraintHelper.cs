/*
 * Maps a tangent constraint to IvTangentConstraint. Unless m_isiMateConstraint is set, it adds the
 * offset after Adopter's length conversion, plus the InsideTangency flag as "insideTangency?".
 */
using Inventor;

using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;


namespace Intent.Adoption.Internal {
  public class TangentConstraintHelper : ConstraintHelper {

    private TangentConstraint tangentConstraint;

    public TangentConstraintHelper(AssemblyConstraint constraint) : base(constraint) {
      // The as cast leaves this null for any other constraint type.
      tangentConstraint = constraint as TangentConstraint;
    }

    protected override string IntentDesign {
      get { return "IvTangentConstraint"; }
    }

    protected override void GetDetails(ParameterValueDictionary details) {
      base.GetDetails(details);
      if (false == m_isiMateConstraint) {
        Inventor.Parameter a = tangentConstraint.Offset;
        double offset = Adopter.Instance.ConvertLengthUnits(a.GetValue());
        details.Add("offset", offset);
        details.Add("insideTangency?", tangentConstraint.InsideTangency);
      }
    }
  }
}
