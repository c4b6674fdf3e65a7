namespace Autodesk.Intent
{
    /// <summary>
    /// A node of the function category tree; Path is its full "A/B/C" name.
    /// </summary>
    internal class FunctionCategory
    {
        public FunctionCategory(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>The name shown in the tree; the name itself.</summary>
        public string DisplayName
        {
            get { return Name; }
        }

        public string Path { get; set; }
    }
}
