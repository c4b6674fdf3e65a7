/*
 * Handle for a planar sketch; deleting it removes the sketch from Inventor, ignoring any failure,
 * and then always runs the base handle cleanup.
 */
namespace Autodesk.Intent.InventorUtils
{

    using Inventor;

    public class IvSketchHandle : IvHandle<Inventor.PlanarSketch>
    {
        public IvSketchHandle(Inventor.PlanarSketch sk)
            : base(sk, IvxObjectType.ivUnspecified)
        {
        }

        public override void deleteObject()
        {
            var sketch = this.InventorObject;
            try
            {
                if (sketch != null)
                    sketch.Delete();
            }
            catch
            {
            }
            base.deleteObject();
        }
    }
}
