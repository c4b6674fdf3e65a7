/*
 * Holds a fixed pair of Inventor major version and display name, which can only be created within
 * this assembly and prints as its name when converted to text.
 */
namespace Autodesk.Intent.Inventor.StarterAddin
{
    public class InventorDescription
    {
        private readonly int _MajorVersion;
        private readonly string _FullName;

        internal InventorDescription(int majorVersion, string fullName)
        {
            _MajorVersion = majorVersion;
            _FullName = fullName;
        }

        public int MajorVersion
        {
            get { return _MajorVersion; }
        }

        public string FullName
        {
            get { return _FullName; }
        }

        /// <summary>
        /// Returns only the name, leaving out the version.
        /// </summary>
        public override string ToString()
        {
            return FullName;
        }
    }
}
