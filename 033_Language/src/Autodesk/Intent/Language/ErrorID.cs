namespace Autodesk.Intent.Language
{
    /// <summary>
    /// Errors found while building the syntax tree; each is thrown as the ParserStatus of the same
    /// name.
    /// </summary>
    public enum ErrorID
    {
        DuplicateSlot = (int)ParserStatus.DuplicateSlot,
        RecursiveMixinisation = (int)ParserStatus.RecursiveMixinisation,
        UnknownFunction = (int)ParserStatus.UnknownFunction
    }
}
