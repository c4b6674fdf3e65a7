/*
 * Keywords, punctuation and string.Format templates for composing Intent source text; callers fill
 * the {0} and {1} placeholders.
 */
namespace Autodesk.Intent
{
    static class LanguageStrings
    {
        internal const string ArgAs = "As";
        internal const string ArgEquals = "=";
        internal const string ArgOptional = "Optional";
        internal const string ArgsEnd = ")";
        internal const string ArgsSeparator = ",";
        internal const string ArgsStart = "(";
        internal const string ChildEnd = "End Child";
        internal const string ChildParameter = "{0} = {1}";
        internal const string ChildStart = "Child {0} As {1}";
        internal const string Design = "Design";
        internal const string DesignMixin = "Design {0} : {1}";
        internal const string DesignOnly = "Design {0}";
        internal const string DynamicChild = "DynamicChild";
        internal const string Ellipsis = "...";
        internal const string EndDesign = "End Design";
        /// <summary>
        /// string.Format(FakeDesign, "1 + 1") gives a three-line design, joined by "\r\n", whose
        /// only rule is "= 1 + 1"; its name is the same text as FakeRule.
        /// </summary>
        internal const string FakeDesign =
            "Design %%DesignThatWeWantToUseAsPlaceholder " +
            "\r\n" +
            "    Rule RuleThatWeWantToUseAsPlaceholder as Any = {0}" +
            "\r\n" +
            "End Design";
        internal const string FakeRule =
            "%%DesignThatWeWantToUseAsPlaceholder";
        internal const string False = "False";
        /// <summary>
        /// {1} follows the header, the Return line and End Function, so "F" and "\r\n" give three
        /// lines ending in a newline.
        /// </summary>
        internal const string FunctionStub = "Function {0}() As Any{1} Return " +
            "NoValue{1}End Function{1}";
        internal const string Hidden = "%";
        internal const string ListEnd = "}";
        internal const string ListSeparator = ",";
        internal const string ListStart = "{";
        internal const string Marker = "3.0";
        internal const string NamePrefix = ":";
        internal const string NoValue = "NoValue";
        internal const string Null = "null";
        internal const string ParamNameSeparator = ":";
        internal const string Rule0As1Eq2 = "Rule {0} As {1} = {2}";
        // rule name, its as clause, and its statement
        internal const string True = "True";
        /// <summary>
        /// Doubled braces print as literal braces in string.Format, so "1A" yields "&lt;u
        /// {0x1A}&gt;".
        /// </summary>
        internal const string UserToString = "<u {{0x{0}}}>";
    }
}
