using Inventor;

namespace Autodesk.Intent.InventorUtils
{
    /// <summary>
    /// Names of document properties.
    /// </summary>
    public static class DocumentUtil
    {
        /// <summary>
        /// The internal name of the design tracking property set, which holds the part number.
        /// </summary>
        public const string DesignTrackingPropertySet = "{32853F0F-3444-11d1-9E93-0060B03C1CA6}";

        /// <summary>
        /// The part number property's name in US English (locale 1033).
        /// </summary>
        public const string PartNumberInLocale1033 = "Part Number";

        /// <summary>
        /// The part number property's name as the host shows it: its display name in the active
        /// document. Without an active document it is the US English name.
        /// </summary>
        public static string PartNumberInLocale
        {
            get
            {
                Document doc = ThisApplication.IsInventor ? ThisApplication.ActiveDocument as Document : null;
                if (doc != null)
                {
                    foreach (PropertySet set in doc.PropertySets)
                    {
                        if (set.InternalName != DesignTrackingPropertySet)
                            continue;
                        foreach (Property prop in set)
                        {
                            if (prop.Name == PartNumberInLocale1033)
                                return prop.DisplayName;
                        }
                    }
                }
                return PartNumberInLocale1033;
            }
        }
    }
}
