namespace Autodesk.IntentBase.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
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
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.IntentBase.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Binary operation error.
        /// </summary>
        internal static string BinaryOperation {
            get {
                return ResourceManager.GetString("BinaryOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operator {0} cannot be applied to {1} and {2}..
        /// </summary>
        internal static string BinaryOpError {
            get {
                return ResourceManager.GetString("BinaryOpError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error loading the configuration file {0}: {1}.
        /// </summary>
        internal static string BUGErrorLoadingConfigurationFile01 {
            get {
                return ResourceManager.GetString("BUGErrorLoadingConfigurationFile01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The install location {0} does not exist..
        /// </summary>
        internal static string BUGInstallLocationDoesNotExist0 {
            get {
                return ResourceManager.GetString("BUGInstallLocationDoesNotExist0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The configuration file was not found in {0}..
        /// </summary>
        internal static string BUGIntentConfigFileNotFoundAt0 {
            get {
                return ResourceManager.GetString("BUGIntentConfigFileNotFoundAt0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot convert from {0} to {1}..
        /// </summary>
        internal static string CannotConvertFrom0To1 {
            get {
                return ResourceManager.GetString("CannotConvertFrom0To1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error code: {0}.
        /// </summary>
        internal static string EvaluatorException_ErrorCode {
            get {
                return ResourceManager.GetString("EvaluatorException_ErrorCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error: {0}.
        /// </summary>
        internal static string EvaluatorException_Message {
            get {
                return ResourceManager.GetString("EvaluatorException_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rule stack:.
        /// </summary>
        internal static string EvaluatorException_RuleStack {
            get {
                return ResourceManager.GetString("EvaluatorException_RuleStack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title: {0}.
        /// </summary>
        internal static string EvaluatorException_Title {
            get {
                return ResourceManager.GetString("EvaluatorException_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Found {0} where {1} was expected..
        /// </summary>
        internal static string Found_0_where_1_wasExpected {
            get {
                return ResourceManager.GetString("Found_0_where_1_wasExpected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown kernel error..
        /// </summary>
        internal static string KernelException_Unknown {
            get {
                return ResourceManager.GetString("KernelException_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No such design.
        /// </summary>
        internal static string NoSuchDesign {
            get {
                return ResourceManager.GetString("NoSuchDesign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No such method.
        /// </summary>
        internal static string NoSuchMethod {
            get {
                return ResourceManager.GetString("NoSuchMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No such rule.
        /// </summary>
        internal static string NoSuchRule {
            get {
                return ResourceManager.GetString("NoSuchRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No such type.
        /// </summary>
        internal static string NoSuchType {
            get {
                return ResourceManager.GetString("NoSuchType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RefString = {0}, Success = {1}.
        /// </summary>
        internal static string RefString0Success1 {
            get {
                return ResourceManager.GetString("RefString0Success1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type mismatch.
        /// </summary>
        internal static string TypeMismatch {
            get {
                return ResourceManager.GetString("TypeMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unary operation error.
        /// </summary>
        internal static string UnaryOperation {
            get {
                return ResourceManager.GetString("UnaryOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operator {0} cannot be applied to {1}..
        /// </summary>
        internal static string UnaryOpError {
            get {
                return ResourceManager.GetString("UnaryOpError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unresolved reference.
        /// </summary>
        internal static string UnresolvedReference {
            get {
                return ResourceManager.GetString("UnresolvedReference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  while .
        /// </summary>
        internal static string WhileSpace {
            get {
                return ResourceManager.GetString("WhileSpace", resourceCulture);
            }
        }
    }
}
