/*
 * Holds the XML element, attribute and XPath names shared by the part-signature code, plus
 * process-wide mutable state: a user-to-model length factor and a counter. The length factor must
 * be set before ModelLength is used, and each read of NextHashValue advances the counter.
 */
using System;
namespace Intent.Inventor.ivhostlib
{
    internal static class Globals
    {
        public const string FIM_InventorMajorAttr = "i";
        public const string FIM_InputFileNameAttr = "o";// This is the factory input file name.
        public const string FIM_CacheFileNameAttr = "f";
        public const string FIM_UnitsFactor = "u";
        public const string FIM_MaterialAttr = "m";
        public const string FIM_NameAttr = "n";
        public const string FIM_DateTimeAttr = "dt";
        public const string FIM_ValueAttr = "v";
        public const string FIM_ValueStrAttr = "vstr";
        public const string FIM_TypeAttr = "t";
        public const string FIM_VersionAttr = "Version";
        public const string FIM_ParametersElt = "Parameters";
        public const string FIM_ParameterElt = "Param";
        public const string FIM_FeaturesElt = "Features";
        public const string FIM_FeatureElt = "Feat";
        public const string FIM_FeatureInputsElt = "FeatureInputs";
        public const string FIM_FeatureInputElt = "FeatInput";
        public const string FIM_SheetMetalInputsElt = "SheetMetalInputs";
        public const string FIM_SheetMetalInputElt = "SheetMetalInput";
        public const string FIM_SkeletonsElt = "Skeletons";
        public const string FIM_SkeletonElt = "Skel";
        public const string FIM_PropertiesElt = "Properties";
        public const string FIM_PropertyElt = "Prop";
        public const string FIM_InstancesElt = "Instances";
        /// <summary>
        /// Rooted XPath strings select from the document root, so they match only when Instances is
        /// the top element.
        /// </summary>
        public const string FIM_InstancesXPath = "/Instances";
        public const string FIM_PartsXPath = "/Instances/Parts";
        public const string FIM_PartXPath = "/Instances/Parts/P";
        public const string FIM_Part = "Part";
        public const string FIM_ParametersXPath = "/Instances/Parts/P/Parameters";
        public const string FIM_AssemblyXPath = "/Instances/Assemblies/A";
        public const string FIM_SignatureAttr = "Signature";
        /// <summary>
        /// The {0} placeholder is meant to be filled through string formatting, selecting A
        /// elements whose Signature attribute equals that text.
        /// </summary>
        public const string FIM_FindAssemblyXPathFmt = "/Instances/Assemblies/A[@Signature='{0}']";

        /// <summary>
        /// Starts at 0 until assigned, so ModelLength returns 0 for every input until the setter
        /// has run.
        /// </summary>
        static double _UserToModelLengthConversionFactor;
        public static double UserToModelLengthConversionFactor
        {
            get
            {
                return _UserToModelLengthConversionFactor;
            }
            set
            {
                _UserToModelLengthConversionFactor = value;
            }
        }

        /// <summary>
        /// Scales by the stored factor; for example, a factor of 2 turns a user length of 10 into
        /// 20.
        /// </summary>
        public static double ModelLength(double userLength)
        {
            return userLength * _UserToModelLengthConversionFactor;
        }

        /// <summary>
        /// For example, 180 degrees gives 180 × (π / 180) = π.
        /// </summary>
        public static double Radians(double degrees)
        {
            return degrees * (Math.PI / 180.0);
        }

        /// <summary>
        /// Starts at 0 and is changed only by the NextHashValue getter.
        /// </summary>
        static int _NextHashValue;
        public static int NextHashValue
        {
            // Pre-increments, so the first read returns 1 and the next returns 2; reading the
            // property changes state.
            get
            {
                return ++_NextHashValue;
            }
        }
    }
}
