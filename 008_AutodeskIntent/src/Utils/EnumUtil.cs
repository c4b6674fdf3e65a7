using System;

namespace Autodesk.Intent.Utils
{
    /// <summary>Set of static methods for performing operations on enumeration types.</summary>
    /// <remarks>Because the <see cref="Enum"/> class and its methods are part of the CLR, its
    /// methods are not <see langword="generic"/> and requires the client to do a lot of casting.
    /// In contrast, this class exclusively uses <see langword="generic"/>
    /// methods to allow the caller to avoid casting at all.</remarks>
    public static class EnumUtil
    {
        /// <summary>Converts the <see cref="String"/> representation of the name
        /// of an enumerated constant to an equivalent
        /// enumerated object. A return value indicates whether the conversion
        /// succeeded or failed.</summary>
        /// <param name="value">A string containing the name to convert.</param>
        /// <param name="result">When this method returns, contains an object of type <typeparamref name="T"/>
        /// whose value is represented by <paramref name="value"/> if the parse operation
        /// succeeds. If the parse operation fails, contains the default value of
        /// <typeparamref name="T"/>. This parameter is passed uninitialized.</param>        
        /// <returns><see langword="true"/> if the value parameter was converted
        /// successfully; otherwise, <see langword="false"/>.</returns>
        /// <exception cref="ArgumentException"><typeparamref name="T"/> is not an <see langword="enum"/> type.</exception>
        /// <remarks>This method is case sensitive.</remarks>
        [CLSCompliant(false)]
        public static bool TryParse<T>(string value, out T result) where T : struct, IComparable, IFormattable , IConvertible
        {
            return TryParse(value, out result, false);
        }
        /// <summary>
        /// Converts the <see cref="String"/> representation of the name
        /// of an enumerated constant to an equivalent
        /// enumerated object. A parameter specifies whether the operation
        /// is case-insensitive. The return value indicates whether the conversion
        /// succeeded or failed.
        /// </summary>
        /// <param name="strType">A string containing the name to convert.</param>
        /// <param name="result">When this method returns, contains an object of type <typeparamref name="T"/>
        /// whose value is represented by <paramref name="strType"/> if the parse operation
        /// succeeds. If the parse operation fails, contains the default value of
        /// <typeparamref name="T"/>. This parameter is passed uninitialized.</param>
        /// <param name="ignoreCase">
        /// <see langword="true"/> to ignore case; <see langword="false"/> to regard case.
        /// </param>
        /// <returns><see langword="true"/> if the value parameter was converted
        /// successfully; otherwise, <see langword="false"/>.</returns>
        /// <exception cref="ArgumentException"><typeparamref name="T"/> is not an <see langword="enum"/> type.</exception>
        [CLSCompliant(false)]
        public static bool TryParse<T>(string strType, out T result, bool ignoreCase) where T : struct, IComparable, IFormattable, IConvertible
        {
            result = default(T);

            // Case-sensitive parse rejects undefined names up front; IsDefined throws if T is not
            // an enum or value is null.
            if (!ignoreCase && !Enum.IsDefined(typeof(T), strType))
                return false;

            string tryString = strType;

            var comparison = ignoreCase
                           ? StringComparison.OrdinalIgnoreCase
                           : StringComparison.Ordinal;

            // Compares against declared names only, so numeric text such as "1" never matches.
            foreach (var name in Enum.GetNames(typeof(T)))
            {
                if (name.Equals(tryString, comparison))
                {
                    try
                    {
                        // Parse receives the matched declared name, so ignoreCase can no longer
                        // change the outcome.
                        result = (T)Enum.Parse(typeof(T), name, ignoreCase);
                        return true;
                    }
                    catch (ArgumentException)
                    {
                        return false;
                    }
                }
            }

            // Also returned when the case-insensitive search finds no name; result stays
            // default(T).
            return false;
        }
    }
}
