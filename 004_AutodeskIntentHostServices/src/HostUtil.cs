using System;
using System.IO;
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
    
        /// <summary>
        /// Makes sure the designs folder of a project can hold its designs: a missing folder is
        /// created, unless it must exist already. False when it is missing or cannot be created.
        /// </summary>
        public static bool InitializeDesignsFolder(DirectoryInfo designsFolder, bool mustExist)
        {
            if (designsFolder.Exists)
                return true;
            if (mustExist)
                return false;
            try
            {
                designsFolder.Create();
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Defines the root design of a project in the project's root library when the library has
        /// none of that name: a part design shown under the project's name, saved in the library's
        /// folder.
        /// </summary>
        public static void EnsureNecessaryDesignsAreDefined(Library rootLibrary, string rootDesignName, string projectName)
        {
            Designs designs = rootLibrary.GetDesigns();
            if (designs[rootDesignName] != null)
                return;
            Design root = designs.Add(rootDesignName, new string[] { "BasePart" });
            root.Annotations.Add("%%DisplayName", projectName);
            root.Save();
        }
    }
}
