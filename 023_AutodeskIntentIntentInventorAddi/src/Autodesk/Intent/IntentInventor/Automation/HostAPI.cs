namespace Autodesk.Intent.IntentInventor.Automation
{
    /// <summary>
    /// The add-in's automation object (TheAddin.Automation): it finds the host's objects of the
    /// Intent model's parts.
    /// </summary>
    public sealed class HostAPI
    {
        private static readonly HostAPI s_instance = new HostAPI();

        private HostAPI()
        {
        }

        public static HostAPI Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// The object of the active document that renders the part: the one whose Intent name is
        /// the part's reference chain, or null.
        /// </summary>
        public object HostObjectFromPart(Part part)
        {
            Inventor._Document document = InventorUtils.ThisApplication.ActiveDocument;
            if (document == null || part == null)
                return null;
            Inventor.ObjectCollection found = document.AttributeManager.FindObjects("Intent", "IntentName", part.RefChain.ToString());
            return found.Count > 0 ? found[1] : null;
        }
    }
}
