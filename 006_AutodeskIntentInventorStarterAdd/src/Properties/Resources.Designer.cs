namespace Autodesk.Intent.Inventor.StarterAddin.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Intent.Inventor.StarterAddin.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The add-in description file {0} was not found.
        /// </summary>
        internal static string CannotFindIntentAddiDescriptionFile0 {
            get {
                return ResourceManager.GetString("CannotFindIntentAddiDescriptionFile0");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The add-in assembly was not found.
        /// </summary>
        internal static string CannotFindIntentInventorAssembly {
            get {
                return ResourceManager.GetString("CannotFindIntentInventorAssembly");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No type in {0} implements the interface {1}.
        /// </summary>
        internal static string CannotFindTypeIn0ThatImplementsInterface1 {
            get {
                return ResourceManager.GetString("CannotFindTypeIn0ThatImplementsInterface1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file {0} could not be loaded, or its element {1} could not be read.
        /// </summary>
        internal static string CannotLoad0OrExtractNode1 {
            get {
                return ResourceManager.GetString("CannotLoad0OrExtractNode1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The add-in instance can only be cleared.
        /// </summary>
        internal static string NullInventorManInstance {
            get {
                return ResourceManager.GetString("NullInventorManInstance");
            }
        }
    }
}
