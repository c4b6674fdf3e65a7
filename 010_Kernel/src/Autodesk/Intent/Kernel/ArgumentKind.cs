/*
 * Numeric argument-kind codes; Wad equals Required and Assembly equals Optional.
 */
namespace Autodesk.Intent.Kernel
{
    public enum ArgumentKind
    {
        Rest = 6,
        Optional = 5,
        Required = 4,
        Wad = 4,
        Dll = 3,
        Bci = 2,
        Bin = 1,
        Assembly = 5
    }
}
