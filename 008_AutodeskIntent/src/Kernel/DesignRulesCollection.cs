using System.Collections.Generic;

namespace Autodesk.Intent.Kernel
{
    /// <summary>
    /// The rules of one design: kernel rule handle by rule name token.
    /// </summary>
    public class DesignRulesCollection : Dictionary<uint, nint>
    {
    }
}
