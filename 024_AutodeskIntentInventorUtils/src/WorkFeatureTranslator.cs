/*
 * Maps the US English names of a part's origin work features to the names used in the current
 * document, in both directions, ignoring case. Create rebuilds both maps from a part definition.
 * It filters fixed work points, axes and planes by definition-type code and pairs them, by
 * position, with fixed English names. The translate methods return null when there is no entry or
 * when the translation equals the input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;

namespace Autodesk.Intent.InventorUtils
{
    public static class WorkFeatureTranslator
    {
        /// <summary>
        /// These are compared with the integer value of each feature's DefinitionType to select the
        /// fixed origin features.
        /// </summary>
        private const int FixedWorkPointDefinitionType = 12806;
        private const int FixedWorkAxisDefinitionType = 12551;
        private const int FixedWorkPlaneDefinitionType = 12041;

        static Dictionary<string, string> _UStoLocal = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        static Dictionary<string, string> _LocalToUS = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static void Create(PartComponentDefinition definition)
        {
            // Both maps are cleared first, so each Create call replaces the previous part's names.
            _UStoLocal.Clear();
            _LocalToUS.Clear();

            // Any failure is swallowed, such as fewer than three axes found or a duplicate name in
            // AddEntry. Entries added before the failure stay, so the maps can be partial.
            try
            {
                var wpts = FindFixed(definition.WorkPoints);
                // Relies on enumeration order: the first fixed point is taken as the center, the
                // axes as X, Y, Z and the planes as YZ, XZ, XY.
                AddEntry("Center Point", wpts[0].Name);

                var axes = FindFixed(definition.WorkAxes);
                AddEntry("X Axis", axes[0].Name);
                AddEntry("Y Axis", axes[1].Name);
                AddEntry("Z Axis", axes[2].Name);

                var planes = FindFixed(definition.WorkPlanes);
                AddEntry("YZ Plane", planes[0].Name);
                AddEntry("XZ Plane", planes[1].Name);
                AddEntry("XY Plane", planes[2].Name);
            }
            catch { }
        }

        // Translates the local, translated name to the US english name.
        // Returns null if there is no translation or the name is already the US english name.
        public static string TranslateToUS(string value)
        {
            string translated;
            // When there is no entry, translated stays null and is returned. A null value throws
            // from TryGetValue.
            _LocalToUS.TryGetValue(value, out translated);
            // If the document's local name for X Axis is also "X Axis", the lookup gives "X Axis",
            // the two match ignoring case, and null is returned.
            if (string.Equals(value, translated, StringComparison.OrdinalIgnoreCase))
                return null;
            return translated;
        }

        public static string TranslateToLocal(string value)
        {
            string translated;
            _UStoLocal.TryGetValue(value, out translated);
            if (string.Equals(value, translated, StringComparison.OrdinalIgnoreCase))
                return null;
            return translated;
        }

        private static void AddEntry(string us, string local)
        {
            // Dictionary.Add throws on a key already present, ignoring case, and the catch in
            // Create absorbs that.
            _UStoLocal.Add(us, local);
            _LocalToUS.Add(local, us);
        }

        private static WorkPoint[] FindFixed(WorkPoints coll)
        {
            // The typed range variable casts each collection item to WorkPoint, and results keep
            // the collection's enumeration order.
            var query = from WorkPoint wp in coll
                        where (int)wp.DefinitionType == FixedWorkPointDefinitionType
                        select wp;
            return query.ToArray();
        }

        private static WorkAxis[] FindFixed(WorkAxes coll)
        {
            var query = from WorkAxis wa in coll
                        where (int)wa.DefinitionType == FixedWorkAxisDefinitionType
                        select wa;
            return query.ToArray();
        }

        private static WorkPlane[] FindFixed(WorkPlanes coll)
        {
            var query = from WorkPlane wp in coll
                        where (int)wp.DefinitionType == FixedWorkPlaneDefinitionType
                        select wp;
            return query.ToArray();
        }
    }
}
