/*
 * Carries the assembly constraint that could not be adopted. Message is built on each read from
 * the AdoptError.UnsupportedConstraint format, using the constraint's Name and Type.
 */
using System;
using Inventor;
using Intent.Adoption;

namespace Intent.Adoption.Internal {
  [Serializable]
  public class UnsupportedConstraintException : Exception {
    private readonly AssemblyConstraint theConstraint;

    public UnsupportedConstraintException(AssemblyConstraint constraint) {
      theConstraint = constraint;
    }

    public AssemblyConstraint Constraint {
      get { return theConstraint; }
    }

    public override string Message {
      get {
        return Adopter.FormatString("AdoptError.UnsupportedConstraint",
          theConstraint.Name, theConstraint.Type);
      }
    }
  }
}
