namespace Autodesk.Intent.UI.DesignEditor.Properties {
    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Intent.UI.DesignEditor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   Looks up a localized string similar to Design Editor.
        /// </summary>
        internal static string DesignEditor_Title {
            get { return ResourceManager.GetString("DesignEditor_Title", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} has pending edits..
        /// </summary>
        internal static string DesignHasPendingEdits {
            get { return ResourceManager.GetString("DesignHasPendingEdits", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The design {0} is not valid after saving..
        /// </summary>
        internal static string InvalidDesignDemote_Format {
            get { return ResourceManager.GetString("InvalidDesignDemote_Format", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to NewMethod.
        /// </summary>
        internal static string NewMethodName {
            get { return ResourceManager.GetString("NewMethodName", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to NewRule.
        /// </summary>
        internal static string NewRuleName {
            get { return ResourceManager.GetString("NewRuleName", resourceCulture); }
        }
    }
}
