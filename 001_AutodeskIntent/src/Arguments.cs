using System.Collections.Generic;

using DFKWrap = Autodesk.Intent.Kernel.DFKWrapper;

namespace Autodesk.Intent
{
   /// <summary>
   /// Represents a set of Arguments
   /// </summary>
   public sealed class Arguments: IEnumerable<Argument>
   {
      /// <summary>
      /// A null list leaves _arguments null, so the indexers, Count, enumeration and ToString all
      /// throw NullReferenceException on such an instance.
      /// </summary>
      internal Arguments(List<Kernel.MethodFunctionArgument> methodArguments)
      {
         if (methodArguments != null)
         {
             // Preallocated to the kernel count so each kernel argument maps to exactly one
             // wrapper, in the same order.
             _arguments = new List<Argument>(methodArguments.Count);
             foreach (var arg in methodArguments)
             {
               _arguments.Add(new Argument(arg));
             }
         }
      }
      List<Argument> _arguments;

      /// <summary>
      /// Returns the argument at the specified indexed location.
      /// </summary>
      /// <param name="index"> 
      /// The 0-based index to find the argument at. </param>
      /// <returns>
      /// The argument at that index. </returns>
      public Argument this[int index]
      {
         get { return _arguments[index]; }
      }

      /// <summary>
      /// Returns the argument with the named argument passed in.
      /// </summary>
      /// <param name="name"> 
      /// The name of the argument to look up. </param>
      /// <returns>
      /// The requested argument, or null if not found. </returns>
      public Argument this[string name]
      {
         get 
         { 
            // Linear scan that returns the first match, so with duplicate names only the earliest
            // argument is reachable by name.
            foreach (Argument argument in _arguments)
            {
               // Name comparison goes through the shared API utilities rather than string
               // equality, so it requires the IntentAPI singleton to be available.
               if (IntentAPI.Instance.Utilities.EqualsName(name, argument.Name))
               {
                  return argument;
               }
            }
            return null;
         }
      }

      /// <summary>
      /// The count of arguments.
      /// </summary>
      public int Count
      {
         get { return _arguments.Count; }
      }
      
      #region IEnumerable Members
      /// <summary>
      /// Returns an enumerator that iterates through a collection.
      /// </summary>
      /// <returns> An IEnumerator object that can be used to iterate through the collection. </returns>
      public IEnumerator<Argument> GetEnumerator() { return _arguments.GetEnumerator(); }
      /// <summary>
      /// The non-generic enumerator comes from the underlying list as well, so both enumerations
      /// see the same order.
      /// </summary>
      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
         return ((System.Collections.IEnumerable)_arguments).GetEnumerator();
      }
      #endregion

      /// <summary>
      /// Provides a string representation of this object.
      /// </summary>
      /// <returns>
      /// String representation of this object. </returns>
      public override string ToString()
      {
         return ToStringHelper.ToString(_arguments);
      }
   }
}
