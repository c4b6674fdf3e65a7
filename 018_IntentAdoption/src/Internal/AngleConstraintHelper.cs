/*
 * Maps the helper to the IvAngleConstraint design. Unless m_isiMateConstraint is set, it adds the
 * constraint's angle to the base class details under "angle", after passing it through Adopter's
 * angle conversion.
 */
using Inventor;

using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;


namespace Intent.Adoption.Internal {
  public class AngleConstraintHelper : ConstraintHelper {

    private AngleConstraint angleConstraint;

    public AngleConstraintHelper(AssemblyConstraint constraint) : base(constraint) {
      // The as cast leaves this null for any other constraint type.
      angleConstraint = constraint as AngleConstraint;
    }

    protected override string IntentDesign {
      get { return "IvAngleConstraint"; }
    }

    protected override void GetDetails(ParameterValueDictionary details) {
      base.GetDetails(details);
      if (false == m_isiMateConstraint) {
        Inventor.Parameter a = angleConstraint.Angle;
        double angle = Adopter.Instance.ConvertAngleUnits(a.GetValue());
        details.Add("angle", angle);
      }
    }

  }
}
