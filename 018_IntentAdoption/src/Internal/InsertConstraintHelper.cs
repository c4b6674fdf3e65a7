/*
 * Maps an insert constraint to IvInsertConstraint. Unless m_isiMateConstraint is set, it adds the
 * distance after Adopter's length conversion, plus the AxesOpposed flag as "axesOpposed?".
 */
using Inventor;

using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;


namespace Intent.Adoption.Internal {
  public class InsertConstraintHelper : ConstraintHelper {

    private InsertConstraint insertConstraint;

    public InsertConstraintHelper(AssemblyConstraint constraint) : base(constraint) {
      // The as cast leaves this null for any other constraint type.
      insertConstraint = constraint as InsertConstraint;
    }

    protected override string IntentDesign {
      get { return "IvInsertConstraint"; }
    }

    protected override void GetDetails(ParameterValueDictionary details) {
      base.GetDetails(details);
      if (false == m_isiMateConstraint) {
        Inventor.Parameter d = insertConstraint.Distance;
        double distance = Adopter.Instance.ConvertLengthUnits(d.GetValue());
        details.Add("distance", distance);
        details.Add("axesOpposed?", insertConstraint.AxesOpposed);
      }
    }

  }
}
