namespace ivhostlib.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("ivhostlib.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   Looks up a localized string similar to Both elements of the sublist must be given.
        /// </summary>
        internal static string BothListElementsShouldBeProvided {
            get { return ResourceManager.GetString("BothListElementsShouldBeProvided", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to feature suppression states
        /// </summary>
        internal static string Context_FeatureSuppressionStates {
            get { return ResourceManager.GetString("Context_FeatureSuppressionStates", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to part parameters
        /// </summary>
        internal static string Context_PartParameters {
            get { return ResourceManager.GetString("Context_PartParameters", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to skeleton part inputs
        /// </summary>
        internal static string Context_SkeletonPartInputs {
            get { return ResourceManager.GetString("Context_SkeletonPartInputs", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to iProperties
        /// </summary>
        internal static string Context_iProperties {
            get { return ResourceManager.GetString("Context_iProperties", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Created on: {0}
        /// </summary>
        internal static string CreatedOn0 {
            get { return ResourceManager.GetString("CreatedOn0", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The first element of each sublist of the {0} must be a String.
        /// </summary>
        internal static string FirstElementOfTheSublistShouldBeAString {
            get { return ResourceManager.GetString("FirstElementOfTheSublistShouldBeAString", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Each element of the list must be a List.
        /// </summary>
        internal static string InnerArgumentShouldBeAList {
            get { return ResourceManager.GetString("InnerArgumentShouldBeAList", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to An element of the list is not defined.
        /// </summary>
        internal static string InnerListIsNotDefined {
            get { return ResourceManager.GetString("InnerListIsNotDefined", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Each sublist must have two elements.
        /// </summary>
        internal static string InnerListShouldHaveALengthTwo {
            get { return ResourceManager.GetString("InnerListShouldHaveALengthTwo", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Each sublist must have two or three elements.
        /// </summary>
        internal static string InnerListShouldHaveALengthTwoOrThree {
            get { return ResourceManager.GetString("InnerListShouldHaveALengthTwoOrThree", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Machine name: {0}
        /// </summary>
        internal static string MachineName0 {
            get { return ResourceManager.GetString("MachineName0", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The argument must be a List.
        /// </summary>
        internal static string PartParametersShouldBeAList {
            get { return ResourceManager.GetString("PartParametersShouldBeAList", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The second element of each sublist must be a Boolean.
        /// </summary>
        internal static string SecondElementOfTheSublistShouldBeABoolean {
            get { return ResourceManager.GetString("SecondElementOfTheSublistShouldBeABoolean", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The second element of each sublist must be a Number, a String or a Boolean.
        /// </summary>
        internal static string SecondElementOfTheSublistShouldBeANumberStringOrBoolean {
            get { return ResourceManager.GetString("SecondElementOfTheSublistShouldBeANumberStringOrBoolean", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The second element of each sublist must be a String.
        /// </summary>
        internal static string SecondElementOfTheSublistShouldBeAString {
            get { return ResourceManager.GetString("SecondElementOfTheSublistShouldBeAString", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The second element of each sublist must be a Boolean, an Integer, a Number or a String.
        /// </summary>
        internal static string SecondElementOfTheSublistShouldBeAValidType {
            get { return ResourceManager.GetString("SecondElementOfTheSublistShouldBeAValidType", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The third element of each sublist must be a Boolean.
        /// </summary>
        internal static string ThirdElementOfTheSublistShouldBeABoolean {
            get { return ResourceManager.GetString("ThirdElementOfTheSublistShouldBeABoolean", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to User name: {0}
        /// </summary>
        internal static string UserName0 {
            get { return ResourceManager.GetString("UserName0", resourceCulture); }
        }
    }
}
