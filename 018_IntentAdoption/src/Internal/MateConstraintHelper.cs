/*
 * Maps a mate constraint to IvMateConstraint with a "solution" of "mate"; the flush helper also
 * uses that design. Unless m_isiMateConstraint is set, it adds the converted offset and, for each
 * entity that has an inference, its inferred type as text.
 */
using System;
using Inventor;

using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;


namespace Intent.Adoption.Internal {
  public class MateConstraintHelper : ConstraintHelper {

    private MateConstraint mateConstraint;

    public MateConstraintHelper(AssemblyConstraint constraint) : base(constraint) {
      // The as cast leaves this null for any other constraint type.
      mateConstraint = constraint as MateConstraint;
    }

    protected override string IntentDesign {
      get { return "IvMateConstraint"; }
    }

    protected override void GetDetails(ParameterValueDictionary details) {
      base.GetDetails(details);
      if (false == m_isiMateConstraint) {
        Inventor.Parameter a = mateConstraint.Offset;
        double offset = Adopter.Instance.ConvertLengthUnits(a.GetValue());
        details.AddName("solution", "mate");
        details.Add("offset", offset);
        // An entity without an inference gets no inferredType entry at all, rather than a
        // NoInference value.
        if (mateConstraint.EntityOneInferredType != InferredTypeEnum.kNoInference) {
          details.AddName("inferredType1", InferredTypeValue(mateConstraint.EntityOneInferredType));
        }
        if (mateConstraint.EntityTwoInferredType != InferredTypeEnum.kNoInference) {
          details.AddName("inferredType2", InferredTypeValue(mateConstraint.EntityTwoInferredType));
        }
        
      }
    }

    /// <summary>
    /// Any enum value not listed here maps to an empty string.
    /// </summary>
    private static string InferredTypeValue(InferredTypeEnum inferredType) {
      switch (inferredType) {
        case InferredTypeEnum.kInferredLine:
          return "InferredLine";
        case InferredTypeEnum.kInferredPoint:
          return "InferredPoint";
        case InferredTypeEnum.kNoInference:
          return "NoInference";
        default:
          return String.Empty;
      }
    }

  }
}
