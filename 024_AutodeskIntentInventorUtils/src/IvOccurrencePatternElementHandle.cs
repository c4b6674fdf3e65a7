/*
 * Handle for an occurrence pattern element; deleting it only runs the base handle cleanup and
 * never removes anything from Inventor itself.
 */
namespace Autodesk.Intent.InventorUtils
{

    public class IvOccurrencePatternElementHandle : IvHandle<Inventor.OccurrencePatternElement>
    {
        public IvOccurrencePatternElementHandle(Inventor.OccurrencePatternElement occPatElt)
            : base(occPatElt, IvxObjectType.ivUnspecified)
        {
        }

        public override void deleteObject()
        {
            base.deleteObject();
        }
    }
}
