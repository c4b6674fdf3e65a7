using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
    /// <summary>
    /// A writeable collection of rules from a fixture or physical part.
    /// </summary>
    public sealed class Rules : RulesEnumerator
    {
        //Writeable collections are harder to implment, because each rule class
        //has multiple methods that need to be wrapped to expose a good Add implementation
        //in each of the derived rule classes.
        internal Rules(Part part) : base (part) { }

        internal Rules(Design design, bool localRules) : base(design, localRules) { }
    }
}
