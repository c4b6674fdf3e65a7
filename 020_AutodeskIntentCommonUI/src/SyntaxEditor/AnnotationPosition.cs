namespace Autodesk.Intent.Common.UI.SyntaxEditor
{
    /// <summary>
    /// What an annotation written at a place in the source would annotate.
    /// </summary>
    public enum AnnotationPosition
    {
        None,
        Design,
        Function,
        Rule
    }
}
