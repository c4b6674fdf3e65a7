/*
 * Marks Inventor documents with an "Intent" document interest, and lets callers find or remove
 * that mark. A separate disposable scope switches the application into silent operation.
 * IntentDocumentInterest.MarkedByIntent is true exactly when Find returns an interest, so Create,
 * Find and Delete all work on the same mark.
 */
namespace Autodesk.Intent.InventorUtils
{
    using System;

    using Inventor;

    public static class IntentDocumentInterest
    {
        public static bool MarkedByIntent(Document doc)
        {
            return Find(doc) != null;
        }

        public static DocumentInterest Find(Document doc)
        {
            if (doc == null)
                return null;

            DocumentInterests interests = doc.DocumentInterests;
            // HasInterest is checked first so the loop over every interest runs only when a match
            // exists. The loop then returns the first interest whose name matches, ignoring case.
            if (interests.HasInterest("Intent"))
            {
                foreach (DocumentInterest interest in interests)
                {
                    if (string.Equals("Intent", interest.Name, StringComparison.InvariantCultureIgnoreCase))
                        return interest;
                }
            }
            return null;
        }

        public static DocumentInterest Create(Document doc)
        {
            if (doc == null)
                return null;

            // Registers a DLL-type interest named "Intent" with version 1 under a fixed client id.
            // It does not look for an existing interest first.
            return doc.DocumentInterests.Add("{7B2D71D4-8F71-4600-8EFC-B5A2F785B926}", "Intent", DocumentInterestTypeEnum.kDLLDocumentInterest, 1, "");
        }

        public static void Delete(Document doc)
        {
            if (doc != null)
            {
                DocumentInterest interest = Find(doc);

                if (interest != null)
                    interest.Delete();
            }
        }
    }

    /// <summary>
    /// Meant for a using block. It records the current SilentOperation value and sets it to true,
    /// and Dispose restores the recorded value rather than false, so nested scopes unwind
    /// correctly.
    /// </summary>
    public sealed class IvSilentOperation : IDisposable
    {
        private readonly bool originalState;

        public IvSilentOperation()
        {
            originalState = ThisApplication.SilentOperation;
            ThisApplication.SilentOperation = true;
        }

        public void Dispose()
        {
            ThisApplication.SilentOperation = originalState;
        }
    }
}
