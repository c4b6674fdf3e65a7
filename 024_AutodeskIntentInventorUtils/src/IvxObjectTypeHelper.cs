namespace Autodesk.Intent.InventorUtils
{
    using System.Collections.Generic;

    /// <summary>
    /// helper to convert object types to string.
    /// </summary>
    internal static class IvxObjectTypeHelper
    {
        /// <summary>
        /// Filled once by the static constructor with every enum name; values not in the enum, such
        /// as casts from integers, get the fallback text.
        /// </summary>
        static Dictionary<IvxObjectType, string> _Dict;

        static IvxObjectTypeHelper()
        {
            FillDictionary();
        }

        private static void FillDictionary()
        {
            _Dict = new Dictionary<IvxObjectType, string>();
            var enumVals = System.Enum.GetValues(typeof(IvxObjectType));
            foreach (IvxObjectType e in enumVals)
            {
                _Dict.Add(e, e.ToString());
            }
        }

        /// <summary>
        /// Gets the object type string.
        /// </summary>
        /// <param name="oType">Type of the o.</param>
        /// <returns></returns>
        public static string GetObjectTypeString(IvxObjectType oType)
        {
            string retVal;
            if (!_Dict.TryGetValue(oType, out retVal))
                retVal = "** No string for type";
            return retVal;
        }
    }
}
