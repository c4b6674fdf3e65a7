using System.Text.RegularExpressions;

namespace Autodesk.Intent
{
   ///<summary>
   ///Represents a Source object.
   ///</summary>
   ///<remarks>
   ///Values for string will be prefixed with a quote, and if the string has embedded quotes they
   ///must be wrapped in pairs of quotes. Header attributes may be queried using the | operator, which
   ///has no actual function associated with, just used by the API.
   ///</remarks>
   public sealed class Source
   {
      private const string IntegerForm = @"^\d+$";
      /// <summary>
      /// A name is a colon followed by a non-digit, so for example :Block matches but :1Block does
      /// not.
      /// </summary>
      private const string NameForm = @"^:\D\w*$";
      /// <summary>
      /// The opening and closing quote may each be straight or curly, and an inner quote counts
      /// only when doubled.
      /// </summary>
      private const string StringForm = @"^[""\u201c\u201d]([""\u201c\u201d][""\u201c\u201d]|[^""\u201c\u201d])*[""\u201c\u201d]$";

      private string _String;

      internal Source()
      {
         _String = string.Empty;
      }
      
      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="str">Specifies a Source object.</param>
      public Source(string str)
      {
         _String = str;
      }

      // This is computed once, no more disk hits.
      static string s_headerLine;
      /// <summary>
      /// Specifies the properties stored on the model.
      /// </summary>
      /// <remarks>
      /// The may be set using the SetHeader.
      /// 
      /// An example: name changedAt modifiedAt customKey1 customKey2
      /// </remarks>
      public static string HeaderLine
      {
         get
         {
            // The lazy caches are not locked, so concurrent first calls may each read the header,
            // which gives the same result.
            if (s_headerLine == null)
            {
               s_headerLine = Kernel.Utils.GetFileHeaderLine();
            }
            return s_headerLine;
         }
      }

      // This is computed once, no more disk hits
      static string s_header;
      ///<summary>
      ///Returns the Source for the header of the model.
      ///</summary>
      public static string Header
      {
         get
         {
            if (s_header == null)
            {
               s_header = HeaderLine;
               // Line breaks are removed so the header fits on a single line.
               s_header = s_header.Replace("\r", string.Empty);
               s_header = s_header.Replace("\n", string.Empty);
            }
            return s_header;
         }
      }

      ///<summary>
      ///The text of this Source.
      ///</summary>
      internal string Text
      {
         get { return _String; }
      }

      ///<summary>
      ///Returns a string representation of this object.
      ///</summary>
      ///<returns>Returns the value of Text.</returns>
      public override string ToString()
      {
         return Text;
      }

      /// <summary>
      /// Whether the input of the form is a literal or not
      /// </summary>
      /// <param name="formula">string form to test</param>
      /// <param name="dataType">DataType for the literal</param>
      /// <returns>Whether the input of the form is a literal or not</returns>
      /// <remarks>
      /// The result is whether formula is a literal of the datatype provided.
      /// </remarks>
      public static bool IsLiteralFormula(string formula, DataType dataType)
      {
         switch (dataType)
         {
            case DataType.Boolean:
               return IsLiteralBoolean(formula);
            case DataType.Integer:
               return IsLiteralInteger(formula);
            case DataType.Number:
               return IsLiteralNumber(formula);
            case DataType.Name:
               return IsLiteralName(formula);
            case DataType.String:
               return IsLiteralString(formula);
         }
         // Types without a literal check, such as Measurement, are never reported as literals.
         return false;
      }


      /// <summary>
      /// Whether the input of the form is a literal or not
      /// </summary>
      /// <param name="formula">string form to test</param>
      /// <returns>Whether the input of the form is a literal or not</returns>
      public static bool IsLiteralFormula(string formula)
      {
         // The checks run in order and stop at the first match, so the order changes only speed,
         // not the result.
         return IsLiteralBoolean(formula) || 
                IsLiteralInteger(formula) || 
                IsLiteralName(formula) || 
                IsLiteralNumber(formula) || 
                IsLiteralString(formula);
      }

      static bool IsLiteralBoolean(string formula)
      {
         bool dummy;
         // TryParse accepts only true or false in any letter case, with surrounding whitespace
         // allowed.
         return bool.TryParse(formula, out dummy);
      }

      static bool IsLiteralInteger(string formula)
      {
         if (IntegerRegEx == null)
         {
            IntegerRegEx = new Regex(IntegerForm, RegexOptions.None);
         }
         // A null formula throws on Trim; Boolean is the only check that accepts null.
         Match match = IntegerRegEx.Match(formula.Trim());
         return match.Success;
      }
      static Regex IntegerRegEx;

      static bool IsLiteralName(string formula)
      {
         if (NameRegex == null)
         {
            NameRegex = new Regex(NameForm, RegexOptions.None);
         }
         Match match = NameRegex.Match(formula.Trim());
         return match.Success;
      }
      static Regex NameRegex;

      ///<summary>
      ///Creates a new Source with any comments stripped out.
      ///</summary>
      /// <returns>
      /// A source stripped of comments.
      /// </returns>
      public Source StripComments()
      {
         string strippedSource = Language.IntentSourceUtil.stripComments(_String);
         return new Source(strippedSource);
      }

      static bool IsLiteralNumber(string formula)
      {
         if (NumberRegex == null)
         {
            // IgnorePatternWhitespace is needed because the exponent pattern uses spaces for
            // readability, which otherwise would have to match literally.
            NumberRegex = new Regex(string.Join("|", NumberForms), RegexOptions.IgnorePatternWhitespace);
         }
         Match match = NumberRegex.Match(formula.Trim());
         return match.Success;
      }

      static Regex NumberRegex;

      static string[] NumberForms = new string[] { 
@"^(-?[0-9]+)$", // matches integer: 1, 12
@"^(-?[0-9]+\.[0-9]*)$", // matches 1.0, 23.00
@"^(-?\.[0-9]+)$", // matches .1, .23
@"^(-?(([0-9]+(\.[0-9]*)?) | (\.[0-9]+) | ([0-9]+)) [Ee] (([0-9]+) | ([\+\-][0-9]+)))$" }; // matches -?((digit+.?digit*|.digit+|digit+)[Ee](d+|[+-]d+))  0.1E5, .1e1, 1.1E1, 1e10, 1e+10, 1e-10, -1e-10, 1E-100, -1E-100

      static bool IsLiteralString(string formula)
      {
         if (StringRegex == null)
         {
            StringRegex = new Regex(StringForm, RegexOptions.Singleline);
         }
         Match match = StringRegex.Match(formula.Trim());
         return match.Success;
      }
      static Regex StringRegex;

   }
}
