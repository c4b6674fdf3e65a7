/*
 * Builds a System.Drawing.Font from the Inventor application's text appearance and text size
 * options.
 */
using Inventor;

namespace Autodesk.Intent.InventorUtils
{
    public static class InventorSettings
    {
        public static System.Drawing.Font GetInventorDisplayFont(Application inventorApp)
        {
            if (inventorApp == null)
            {
                throw new System.ArgumentNullException("inventorApp");
            }

            var fontName = inventorApp.GeneralOptions.TextAppearance;
            // The int cast drops any fractional part, so a size of 9.75 becomes 9 before the Font
            // is created.
            var height = (int)inventorApp.GeneralOptions.TextSize;

            return new System.Drawing.Font(fontName, height);
        }
    }
}
