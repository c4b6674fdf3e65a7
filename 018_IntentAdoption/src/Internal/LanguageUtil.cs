using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;

namespace Intent.Adoption.Internal
{
    /// <summary>
    /// Writes values as source text of the rule language, for the parameters of the adopted
    /// designs' children.
    /// </summary>
    public static class LanguageUtil
    {
        public static string GetValueString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A number always reads back as a number: 10 is written 10.0.
        /// </summary>
        public static string GetValueString(double value)
        {
            string text = value.ToString("R", CultureInfo.InvariantCulture);
            return text.IndexOfAny(new char[] { '.', 'E', 'N', 'I' }) < 0 ? text + ".0" : text;
        }

        public static string GetValueString(bool value)
        {
            return value ? "True" : "False";
        }

        /// <summary>A name literal: mate gives :mate.</summary>
        public static string MakeNameString(string name)
        {
            return ":" + name;
        }

        /// <summary>A part of the design, referred to by its name.</summary>
        public static string MakePartRefString(string partRef)
        {
            return partRef;
        }

        /// <summary>A string literal: a quote inside it is doubled.</summary>
        public static string MakeStringLiteral(string value)
        {
            return "\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        /// <summary>A list of the entries, which are source text already.</summary>
        public static string MakeListString(string[] listContents)
        {
            return "{" + string.Join(", ", listContents) + "}";
        }

        public static string MakePointString(double x, double y, double z)
        {
            return string.Format("Point_({0}, {1}, {2})", GetValueString(x), GetValueString(y), GetValueString(z));
        }

        public static string MakeVectorString(double x, double y, double z)
        {
            return string.Format("Vector_({0}, {1}, {2})", GetValueString(x), GetValueString(y), GetValueString(z));
        }

        /// <summary>
        /// The parameters of a child, one "name = value" line each, indented inside the child.
        /// </summary>
        public static string MakeParameterListString(IDictionary parameters)
        {
            StringBuilder sb = new StringBuilder();
            foreach (DictionaryEntry entry in parameters)
                AppendParameter(sb, (string)entry.Key, (string)entry.Value);
            return sb.ToString();
        }

        public static string MakeParameterListString(NameValueCollection parameters)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string name in parameters)
                AppendParameter(sb, name, parameters[name]);
            return sb.ToString();
        }

        private static void AppendParameter(StringBuilder sb, string name, string value)
        {
            sb.Append("    ").Append(name).Append(" = ").Append(value).Append(Environment.NewLine);
        }
    }
}
