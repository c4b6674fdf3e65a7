using System;
using System.Collections.Generic;

namespace Autodesk.Intent
{
    /// <summary>
    /// The function categories known to the system, by path. None are predefined: categories are
    /// made from the functions' %%Category annotations as the tree is built.
    /// </summary>
    internal class FunctionCategories : Dictionary<string, FunctionCategory>
    {
        private FunctionCategories()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public static FunctionCategories GetCategories()
        {
            return new FunctionCategories();
        }

        /// <summary>The category with this path, or null.</summary>
        public FunctionCategory FindCategory(string path)
        {
            FunctionCategory category;
            TryGetValue(path, out category);
            return category;
        }
    }
}
