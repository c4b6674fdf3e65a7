using System.Collections.Generic;

namespace Autodesk.Intent
{
    /// <summary>
    /// Keeps the extra folders searched for .NET assemblies when a type named by a rule is not
    /// found among the loaded ones.
    /// </summary>
    public sealed class RuleStorageManager
    {
        private static readonly RuleStorageManager _Instance = new RuleStorageManager();

        private RuleStorageManager()
        {
        }

        public static RuleStorageManager Instance
        {
            get { return _Instance; }
        }

        /// <summary>The folders, searched in order; empty until someone adds to it.</summary>
        public IList<string> TempSearchPaths { get; } = new List<string>();
    }
}
