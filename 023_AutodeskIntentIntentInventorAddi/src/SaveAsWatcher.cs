/*
 * Holds an old and a new document name in static state. It counts as active only while both are
 * non-empty, and Clear resets both.
 */
namespace Autodesk.Intent.IntentInventor.Addin
{
    static class SaveAsWatcher
    {
        static internal string OldDocumentName
        {
            get; set;
        }

        static internal string NewDocumentName
        {
            get; set;
        }

        static internal bool IsActive
        {
            get
            { return !string.IsNullOrEmpty(OldDocumentName) && !string.IsNullOrEmpty(NewDocumentName); }
        }

        static internal void Clear()
        {
            OldDocumentName = null;
            NewDocumentName = null;
        }
    }
}
