using Autodesk.Intent.Kernel;
using Autodesk.Intent.Language;
using DFKWrap = Autodesk.Intent.Kernel.DFKWrapper;

namespace Autodesk.Intent
{
   /// <summary>
   /// Represents the Compiler detail of the API.
   /// </summary>
   public sealed class Compiler
   {
      #region Constructors
      internal Compiler()
      { }
      #endregion

      /// <summary>
      /// This items compiles a string and updates the model with the results.
      /// </summary>
      /// <param name="source"> 
      /// Specifies the source to parse into the model. </param>
      /// <remarks>
      /// If this method is called inside of an Undo Group, it will add any results generated
      /// to the Undo Group being built. If there is no undo group currently being built, it 
      /// will create one to hold these results.
      /// </remarks>
      public void Compile(string source)
      {
         // Passing null as the first argument hands the choice of compile target to the kernel.
         DFKWrap.CompileString(null, source);
      }

      /// <summary>
      /// Returns a string representation of this object.
      /// </summary>
      /// <returns>
      /// String representation of the language version compatibility. </returns>
      public override string ToString()
      {
        // The language version shown is fixed at 3 and does not come from the Version property.
        return string.Format(Properties.Resources.LanguageVersion0, 3);
      }
   }
}
