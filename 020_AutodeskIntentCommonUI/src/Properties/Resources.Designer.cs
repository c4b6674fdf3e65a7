namespace Autodesk.Intent.Common.UI.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Intent.Common.UI.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Icon similar to (Icon).
        /// </summary>
        internal static System.Drawing.Icon Design {
            get {
                object obj = ResourceManager.GetObject("Design", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NewDesign.
        /// </summary>
        internal static string DefaultDesignName {
            get {
                return ResourceManager.GetString("DefaultDesignName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a name for the design..
        /// </summary>
        internal static string DesignName_Empty {
            get {
                return ResourceManager.GetString("DesignName_Empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A design named "{0}" already exists..
        /// </summary>
        internal static string DesignName_Exists {
            get {
                return ResourceManager.GetString("DesignName_Exists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to "{0}" is not a valid design name..
        /// </summary>
        internal static string DesignName_Invalid {
            get {
                return ResourceManager.GetString("DesignName_Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The design cannot have the name of its system design..
        /// </summary>
        internal static string DesignName_SameAsSystemDesign {
            get {
                return ResourceManager.GetString("DesignName_SameAsSystemDesign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find.
        /// </summary>
        internal static string FindDialogs_Title {
            get {
                return ResourceManager.GetString("FindDialogs_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid root design {0}.
        /// </summary>
        internal static string InvalidRootDesign0 {
            get {
                return ResourceManager.GetString("InvalidRootDesign0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a parent design..
        /// </summary>
        internal static string NewDesignDialog_InvalidParentDesign {
            get {
                return ResourceManager.GetString("NewDesignDialog_InvalidParentDesign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a system design..
        /// </summary>
        internal static string NewDesignDialog_InvalidSystemDesign {
            get {
                return ResourceManager.GetString("NewDesignDialog_InvalidSystemDesign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Design.
        /// </summary>
        internal static string Title_CreateDesign {
            get {
                return ResourceManager.GetString("Title_CreateDesign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected system design is not a custom design.\nCreate the design anyway?.
        /// </summary>
        internal static string Warning_SystemDesignNoIvVanillaAssembly {
            get {
                return ResourceManager.GetString("Warning_SystemDesignNoIvVanillaAssembly", resourceCulture);
            }
        }
    }
}
