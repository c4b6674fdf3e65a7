using System.IO;
using Autodesk.Intent.InventorUtils;
using Inventor;

namespace Intent.Adoption.Internal
{
    /// <summary>
    /// An assembly file and the Intent data that it may carry: the project text of an adopted
    /// assembly, kept as the IntentData attribute of the document's "Intent" attribute set. An
    /// assembly with Intent data is an Intent assembly, adopted already.
    /// </summary>
    public class AssemblyDocumentEx
    {
        private const string IntentDataName = "IntentData";
        private readonly Application application;
        private readonly string fileName;
        private AssemblyDocument document;

        public AssemblyDocumentEx(Application application, string fileName)
        {
            this.application = application;
            this.fileName = fileName;
        }

        /// <summary>Opens the assembly (invisibly) to look; a file that is no assembly has none.</summary>
        public bool HasIntentData
        {
            get
            {
                if (!string.Equals(Path.GetExtension(fileName), ".iam", System.StringComparison.OrdinalIgnoreCase))
                    return false;
                string data;
                return Iv.getIntentAttribute(Open(false), IntentDataName, out data);
            }
        }

        /// <summary>The assembly's document, opened or found open.</summary>
        public AssemblyDocument Open(bool visible)
        {
            document = (AssemblyDocument)application.Documents.Open(fileName, visible);
            return document;
        }

        public void SetIntentData(string data)
        {
            Iv.setIntentAttribute(document, IntentDataName, data);
        }

        /// <summary>Closes the document, not skipping its save, even while other documents still refer to it.</summary>
        public void ReallyClose()
        {
            document.Close(false);
            document = null;
        }
    }
}
