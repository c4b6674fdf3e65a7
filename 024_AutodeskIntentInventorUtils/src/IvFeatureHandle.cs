/*
 * Handle for an extrude feature with no specific object type; deleting it removes the feature from
 * the part before the base handle cleanup runs.
 */
namespace Autodesk.Intent.InventorUtils
{

    using Inventor;

    public class IvFeatureHandle : IvHandle<Inventor.ExtrudeFeature>
    {
        public IvFeatureHandle(Inventor.ExtrudeFeature sk)
            : base(sk, IvxObjectType.ivUnspecified)
        {
        }

        public override void deleteObject()
        {
            var feature = this.InventorObject;
            // Any failure during the Inventor delete is swallowed so that base.deleteObject still
            // runs. The first flag keeps the sketches the feature consumed.
            try
            {
                if(feature != null)
                    feature.Delete( true, false, false);
            }
            catch
            {
            }
            base.deleteObject();
        }
    }
}
