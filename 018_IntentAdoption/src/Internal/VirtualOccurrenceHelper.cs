using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;
using Inventor;

namespace Intent.Adoption.Internal
{
    /// <summary>
    /// Note: this inherits from OccurrenceHelper, not PartOccurrenceHelper; there are certain properties belonging to parts
    /// that don't make sense for virtual components, even though they share the PartComponentDefinition in Inventor.
    /// </summary>
    class VirtualOccurrenceHelper : OccurrenceHelper
    {
        private VirtualComponentDefinition vcd;

        public VirtualOccurrenceHelper(ComponentOccurrence occurrence) : base(occurrence)
        {
            vcd = theOccurrence.Definition as VirtualComponentDefinition;
        }

        public override string GetDesign()
        {
            return "IvVirtualComponent";
        }

        protected override void GetDetails(ParameterValueDictionary details)
        {
            base.GetDetails(details);

            // The definition's BOM structure is always written; the occurrence's own structure
            // follows only when it overrides it.
            details.AddName("DefaultBOMStructure", AdoptUtil.GetBOMStructureString(vcd.BOMStructure));

            // Only specify the BOMStructure if it's different from the default
            if (theOccurrence.BOMStructure != BOMStructureEnum.kDefaultBOMStructure && theOccurrence.BOMStructure != vcd.BOMStructure)
                details.AddName("BOMStructure", AdoptUtil.GetBOMStructureString(theOccurrence.BOMStructure));

            BOMQuantityTypeEnum quantityType;
            object quantityVal;
            vcd.BOMQuantity.GetBaseQuantity(out quantityType, out quantityVal);

            // Each-type quantities need no base quantity or units, so nothing more is written.
            if (quantityType == BOMQuantityTypeEnum.kEachBOMQuantity)
                return;

            // We have to get the value, because the parameter holds it internally as a double.
            // We convert to a string, and cover ourselves by providing the base units as well.
            Inventor.Parameter parameter = quantityVal as Inventor.Parameter;
            UnitsOfMeasure uom = Adopter.Instance.Uom;
            // The value is written as a string in the quantity's base units, with those units
            // alongside, so it can be read back unambiguously.
            string baseUnitsVal = uom.GetStringFromValue(ParameterMigration.GetValue(parameter), vcd.BOMQuantity.BaseUnits);
            details.AddStringValue("BOMBaseQuantity", baseUnitsVal);
            details.AddStringValue("BOMBaseUnits", vcd.BOMQuantity.BaseUnits);
        }
    }
}
