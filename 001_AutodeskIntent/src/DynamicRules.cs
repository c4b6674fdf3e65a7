using Autodesk.Intent.Kernel;
using DFKWrap = Autodesk.Intent.Kernel.DFKWrapper;

using System.Text;

namespace Autodesk.Intent
{
   /// <summary>
   /// Provides access to an available set of Dynamic Rules.
   /// </summary>
   public sealed class DynamicRules: RulesEnumerator
   {
      Part _Part;

      #region Constructors
      internal DynamicRules(Part part)
         : this(part.AllRules.DynamicRules, part)
      { }

      private DynamicRules(RulesEnumerator rules, Part part)
         : base(rules)
      {
         _Part = part;
      }
      #endregion

      /// <summary>
      /// Creates a dynamic child rule.
      /// </summary>
      /// <param name="childName"> 
      /// Specifies the name to use when creating the child. </param>
      /// <param name="design"> 
      /// Specifies the design to use in the Child rule. </param>
      /// <remarks>
      /// If this method is called inside of an Undo Group, it will add any results generated
      /// to the Undo Group being built. If there is no undogroup currently being built, it 
      /// will create one to hold these results.
      /// 
      /// If the childName is null or empty, a unique name will be generated
      /// based on "DynamicChild".
      /// </remarks>
      public ChildRule AddChild(string childName, Design design)
      {
         Parameters parameters = new Parameters();
         // The leading colon makes the design name a Name literal, the form matched by Source's
         // NameForm.
         parameters.Add("Design", new Source(":" + design.Name));
         return AddChild(childName, parameters);
      }

      /// <summary>
      /// Creates a dynamic child rule.
      /// </summary>
      /// <param name="name"> 
      /// Specifies the name to use when creating the child. </param>
      /// <param name="parameters"> 
      /// Specifies the parameters to use in the child. </param>
      /// <remarks>
      /// If this method is called inside of an Undo Group, it will add any results generated
      /// to the Undo Group being built. If there is no undogroup currently being built, it 
      /// will create one to hold these results.
      /// 
      /// If the name is null or empty, a unique name will be generated
      /// based on "DynamicChild".
      /// </remarks>
      public ChildRule AddChild(string name, ParametersEnumerator parameters)
      {
         // A generated unique name avoids colliding with existing children when the caller gives
         // no name.
         if (string.IsNullOrEmpty(name))
         {
            name = IntentAPI.Instance.Utilities.UniqueName("DynamicChild");
         }

         StringBuilder result = new StringBuilder();

         // Without a Design parameter nothing is appended, the text stays empty and the text
         // overload throws ArgumentNullException.
         Parameter designParameter = parameters["Design"];
         if (designParameter != null)
         {
            result.AppendFormat(
               System.Environment.NewLine + "\tChild {0} As {1}" + System.Environment.NewLine, 
               name, designParameter.Formula);

            foreach (Parameter parameter in parameters)
            {
               // The design is already emitted in the Child header, so it is skipped among the
               // body parameters; this compares references, not names.
               if (parameter == designParameter)
               {
                  continue;
               }
               // Example output: "\t\tLength = 10 in" on its own line between the header and End
               // Child.
               result.AppendFormat(
                  System.Environment.NewLine + "\t\t{0} = {1}" + System.Environment.NewLine,
                  parameter.Name, parameter.Formula.ToString());
            }

            result.Append(
               System.Environment.NewLine + "\tEnd Child" + System.Environment.NewLine);
         }
         return AddChild(result.ToString());
      }

      /// <summary>
      /// Adds a dynamic child rule to the part.
      /// </summary>
      /// <param name="childText"> 
      /// Specifies the text of the dynamic child. </param>
      /// <remarks>
      /// If this method is called inside of an Undo Group, it will add any results generated
      /// to the Undo Group being built. If there is no undogroup currently being built, it 
      /// will create one to hold these results.
      /// </remarks>
      public ChildRule AddChild(string childText)
      {
         if (string.IsNullOrEmpty(childText))
         {
            throw new System.ArgumentNullException("childText");
         }

         // Creation runs inside an undo group, so a rejected rule type throws inside the group
         // instead of partly committing outside it.
         return WrapIn.UndoGroup<ChildRule>(Properties.Resources.AddChild, () =>
            {
               TokenID ruleId = DFKWrap.CreateDynamicRule(_Part.RefChain.TokenIDList, childText);
               Rule rule = Rule.CreateRule(_Part, ruleId);
               // Text that compiles to a non-child rule is rejected here even though the kernel
               // has already created it.
               if (!(rule is ChildRule))
               {
                  throw new System.ArgumentException(string.Format(Properties.Resources.CannotAddChild0toPart1, childText, _Part.RefChain));
               }

               return (ChildRule)rule;
            });
      }

      /// <summary>
      /// Adds a new basic dynamic rule to the Rules of the model associated with these DynamicRules.
      /// </summary>
      /// <param name="name"> 
      /// Specifies the name to use for the new rule. </param>
      /// <param name="formula"> 
      /// Specifies the formula to use for the new rule. </param>
      /// <param name="returned"> 
      /// Specifies the type of value the rule is returning. </param>
      /// <remarks>
      /// If this method is called inside of an Undo Group, it will add any results generated
      /// to the Undo Group being built. If there is no undogroup currently being built, it 
      /// will create one to hold these results.
      /// </remarks>
      /// <example>
      /// The following example adds a rule named PenDistance which is equal to 10 inches:
      /// <code>
      /// DynamicRules rules = model.All.DynamicRules;
      /// rules.AddRule("PenDistance", "10 in", DataType.Measurement);
      /// </code>
      /// </example>
      public BasicRule AddRule(string name, string formula, DataType returned)
      {
         // Design is not written as a rule type, so it is declared as Object.
         if (returned == DataType.Design)
         {
            returned = DataType.Object;
         }

         string ruleFormat = "Rule {0} As {1} = {2}" + System.Environment.NewLine;

         // For example: Rule PenDistance As Measurement = 10 in, with name and formula inserted
         // unescaped.
         string ruleText = string.Format(ruleFormat, name, returned.ToString(), formula);
         return AddRule(ruleText);
      }

      /// <summary>
      /// Adds a new rule based on text passed in.
      /// </summary>
      /// <param name="ruleText"> 
      /// Specifies the rule to add. </param>
      /// <remarks>
      /// If this method is called inside of an Undo Group, it will add any results generated
      /// to the Undo Group being built. If there is no undogroup currently being built, it 
      /// will create one to hold these results.
      /// </remarks>
      public BasicRule AddRule(string ruleText)
      {
         return WrapIn.UndoGroup<BasicRule>(Properties.Resources.AddRule, () =>
            {
               TokenID ruleId = DFKWrap.CreateDynamicRule(_Part.RefChain.TokenIDList, ruleText);
               Rule rule = Rule.CreateRule(_Part, ruleId);
               if (!(rule is BasicRule))
               {
                  throw new System.ArgumentException(string.Format(Properties.Resources.CannotAddRule0ToPart1, ruleText, _Part.RefChain));
               }

               return (BasicRule)rule;
            });
      }
   }
}
