namespace Intent.Adoption.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("Intent.Adoption.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AssembliesToAdopt {
            get { return ResourceManager.GetString("AssembliesToAdopt", resourceCulture); }
        }

        internal static string AssemblyFile {
            get { return ResourceManager.GetString("AssemblyFile", resourceCulture); }
        }

        internal static string BeginningStep {
            get { return ResourceManager.GetString("BeginningStep", resourceCulture); }
        }

        internal static string Caption_AdoptWizard {
            get { return ResourceManager.GetString("Caption_AdoptWizard", resourceCulture); }
        }

        internal static string CompletedStep {
            get { return ResourceManager.GetString("CompletedStep", resourceCulture); }
        }

        internal static string DesignName {
            get { return ResourceManager.GetString("DesignName", resourceCulture); }
        }

        internal static string FileToAdopt_IntentAssemblyWarning {
            get { return ResourceManager.GetString("FileToAdopt_IntentAssemblyWarning", resourceCulture); }
        }

        internal static string FileToAdopt_NoParentDesign {
            get { return ResourceManager.GetString("FileToAdopt_NoParentDesign", resourceCulture); }
        }

        internal static string IntentAdoption {
            get { return ResourceManager.GetString("IntentAdoption", resourceCulture); }
        }

        internal static string ParentDesignName {
            get { return ResourceManager.GetString("ParentDesignName", resourceCulture); }
        }

        internal static string PartFile {
            get { return ResourceManager.GetString("PartFile", resourceCulture); }
        }

        internal static string PartsToAdopt {
            get { return ResourceManager.GetString("PartsToAdopt", resourceCulture); }
        }

        internal static string ProjectLibraryPath {
            get { return ResourceManager.GetString("ProjectLibraryPath", resourceCulture); }
        }

        internal static string StepFailed {
            get { return ResourceManager.GetString("StepFailed", resourceCulture); }
        }
    }
}
