namespace Autodesk.Intent.IntentInventor.Addin.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Intent.IntentInventor.Addin.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The add-in is not initialized to handle the operation {0}.
        /// </summary>
        internal static string AddinIsNotInitializedToHandleOperation0 {
            get {
                return ResourceManager.GetString("AddinIsNotInitializedToHandleOperation0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adopted Components
        /// </summary>
        internal static string AdoptedComponents {
            get {
                return ResourceManager.GetString("AdoptedComponents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculating the remaining time...
        /// </summary>
        internal static string CalculatingRemainingTime {
            get {
                return ResourceManager.GetString("CalculatingRemainingTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Completing...
        /// </summary>
        internal static string Completing {
            get {
                return ResourceManager.GetString("Completing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intent Initialization
        /// </summary>
        internal static string IntentInitialization_Title {
            get {
                return ResourceManager.GetString("IntentInitialization_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The library {0} is not defined.
        /// </summary>
        internal static string Library0IsNotDefined {
            get {
                return ResourceManager.GetString("Library0IsNotDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The operation {0} is not supported when the host runs as a server.
        /// </summary>
        internal static string OperationIsNotSupportedOnInventorServer0 {
            get {
                return ResourceManager.GetString("OperationIsNotSupportedOnInventorServer0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Performing the render operation
        /// </summary>
        internal static string PerformingRenderOperation {
            get {
                return ResourceManager.GetString("PerformingRenderOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing step {0} of {1}
        /// </summary>
        internal static string ProcessingStep0Of1 {
            get {
                return ResourceManager.GetString("ProcessingStep0Of1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Running...
        /// </summary>
        internal static string Running {
            get {
                return ResourceManager.GetString("Running", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The current design files folder {0} refers to a folder that does not exist or cannot be created.
        /// </summary>
        internal static string TheCurrentDesignFilesFolder0RefersTo {
            get {
                return ResourceManager.GetString("TheCurrentDesignFilesFolder0RefersTo", resourceCulture);
            }
        }
    }
}
