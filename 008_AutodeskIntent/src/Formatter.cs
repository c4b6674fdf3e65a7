using System;
using System.Globalization;

namespace Autodesk.Intent
{
    /// <summary>
    /// Number formatting for Intent values: display text in the current locale, formulas in the
    /// invariant culture.
    /// </summary>
    public static class Formatter
    {
        private static int _OutputPrecision = 6;

        /// <summary>
        /// The number format of the current locale, used for display text.
        /// </summary>
        public static NumberFormatInfo FormatInfo
        {
            get { return NumberFormatInfo.CurrentInfo; }
        }

        /// <summary>
        /// The list separator of the current locale.
        /// </summary>
        public static string ListSeparator
        {
            get { return CultureInfo.CurrentCulture.TextInfo.ListSeparator; }
        }

        /// <summary>
        /// The most decimal digits shown by <see cref="ToString(double)"/>; negative values count
        /// as 0.
        /// </summary>
        public static int OutputPrecision
        {
            get { return _OutputPrecision; }
            set { _OutputPrecision = Math.Max(0, value); }
        }

        /// <summary>
        /// Display text: rounded to OutputPrecision decimals, trailing zeros dropped, e.g. 2.50 is
        /// "2.5" and 1/3 with precision 2 is "0.33".
        /// </summary>
        public static string ToString(double d)
        {
            string format = _OutputPrecision == 0 ? "0" : "0." + new string('#', _OutputPrecision);
            return d.ToString(format, FormatInfo);
        }

        /// <summary>
        /// Formula text that reads back as the same number: round-trip digits in the invariant
        /// culture, with ".0" added to whole numbers so they stay numbers and not integers.
        /// </summary>
        public static string ToFormula(double d)
        {
            string s = d.ToString("R", CultureInfo.InvariantCulture);
            if (s.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0)
            {
                s += ".0";
            }
            return s;
        }
    }
}
