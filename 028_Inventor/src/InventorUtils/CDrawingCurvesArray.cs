/*
 * A typed list of drawing curves, with Item marked as its default member.
 */
using System.Collections.Generic;


namespace InventorUtils
{
    [System.Reflection.DefaultMember("Item")]
    class CDrawingCurvesArray : List<Inventor.DrawingCurve>
    {
    }
}
