extern alias hostlib;
namespace Autodesk.Intent.IntentInventor.Automation
{
    /// <summary>
    /// The add-in's automation object (TheAddin.Automation): it finds the host's objects of the
    /// Intent model's parts.
    /// </summary>
    public sealed class HostAPI
    {
        private static readonly HostAPI s_instance = new HostAPI();

        private HostAPI()
        {
        }

        public static HostAPI Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// The host object that the part stands for, as the host library finds it: the one whose
        /// Intent name is the part's reference chain, or an occurrence or a sheet by its name; or null.
        /// </summary>
        public object HostObjectFromPart(Part part)
        {
            return part == null ? null : hostlib::Module1.iv_findHostObject(part.RefChain.ToString());
        }
    }
}
