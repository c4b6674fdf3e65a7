using Autodesk.Intent.Exceptions;

namespace Autodesk.Intent.Kernel
{
    /// <summary>
    /// Intent language utilities
    /// </summary>
    public static class Language
    {
        /// <summary>
        /// Gets the version
        /// </summary>
        public static int CurrentVersion
        {
            get { return (3); }
        }
        /// <exclude/>
        public static string RefChainSeparator
        {
            get { return ("."); }
        }
        public static string RefChainSuffix
        {
            get { return (string.Empty); }
        }
        public static string FormulaSuffix
        {
            get { return (string.Empty); }
        }

        /// <summary>
        /// Returns an empty array: this language version defines no reference terminators.
        /// </summary>
        public static char[] GetRefTerminatorChars()
        {
            return (new char[0]);
        }

        public static char RefChainSeparatorChar
        {
            // Taken from the first character of RefChainSeparator, so the two always agree.
            get { return (Language.RefChainSeparator[0]); }
        }
    }
}
