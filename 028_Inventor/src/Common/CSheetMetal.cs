/*
 * Static helpers that tell whether an Inventor document is a sheet metal part and fetch its flat
 * pattern. A null or non-part document gives false or null, as does a part whose component
 * definition is not sheet metal or that has no flat pattern.
 */
using System;
using System.Windows.Forms;
using Inventor;

namespace Common
{
    sealed class CSheetMetal
    {
        #region static methods
        static string _SheetMetalGUID = "{9C464203-9BAE-11D3-8BAD-0060B0CE6BB4}";

        static public bool IsSheetMetalDoc(Document doc)
        {
            if (!(doc is PartDocument))
                return false;

            // The subtype matches whatever the letter case of either string.
            return (doc.SubType.Equals(_SheetMetalGUID, StringComparison.InvariantCultureIgnoreCase));

        }
        static public bool HasFlatPattern(Document doc)
        {
            if (!(doc is PartDocument))
                return false;

            SheetMetalComponentDefinition compDef = (doc as PartDocument).ComponentDefinition as SheetMetalComponentDefinition;
            if (compDef == null)
                return false;

            return compDef.HasFlatPattern;
        }

        static public FlatPattern GetFlatPattern(Document doc)
        {
            if (!(doc is PartDocument))
                return null;

            SheetMetalComponentDefinition compDef = (doc as PartDocument).ComponentDefinition as SheetMetalComponentDefinition;
            if (compDef == null)
                return null;

            // Without a flat pattern this returns null, so callers must test for null before using
            // the result.
            if (!compDef.HasFlatPattern)
                return null;

            return compDef.FlatPattern;
        }
        #endregion
    }
}
