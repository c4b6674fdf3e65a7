using Autodesk.Intent.Kernel;

namespace Autodesk.Intent.HostServices
{
    /// <summary>
    /// Starts and ends the Intent API for a host.
    /// </summary>
    public static class HostUtil
    {
        /// <summary>
        /// Creates the IntentAPI singleton and initializes it for the host. When initializing
        /// fails the singleton is released again, so that a later call can retry.
        /// </summary>
        public static IntentAPI InitializeIntentApi(CADHostInfoBase hostInfo)
        {
            IntentAPI api = IntentAPI.Create();
            try
            {
                api.Initialize(hostInfo);
            }
            catch
            {
                IntentAPI.Release();
                throw;
            }
            return api;
        }

        /// <summary>
        /// Ends the host's kernel session and releases the singleton, so that a later session can
        /// create and initialize it again.
        /// </summary>
        public static void DeinitializeIntentApi(IntentAPI api)
        {
            try
            {
                if (api != null)
                    api.Dispose();
            }
            finally
            {
                IntentAPI.Release();
            }
        }
    }
}
