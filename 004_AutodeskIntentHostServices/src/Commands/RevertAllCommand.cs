namespace Autodesk.Intent.HostServices.Commands
{
    public class RevertAllCommand : SimpleCommand
    {
        public RevertAllCommand()
        {
        }

        protected override void OnExecute()
        {
            try
            {
                // Any failure here still reaches the model update in the finally block, so the
                // model is refreshed even after a partial revert.
                string[] libnames = IntentAPI.Instance.SearchPath.LibNames();

                foreach (string libname in libnames)
                {
                    // Libraries are looked up by the search path names, so only libraries on the
                    // search path are reverted.
                    Library lib = ((LibrariesEnumerator)IntentAPI.Instance.Libraries)[libname];

                    // ignore system libraries
                    if (!lib.IsSystem)
                    {
                        DesignsEnumerator designsEnum = lib.InstantiatedDesigns;

                        // The rescan runs only when the library had instantiated designs.
                        if (designsEnum.Count > 0)
                        {
                            foreach (Design design in designsEnum)
                            {
                                // only delete unlocked designs as it is safe to do so
                                if (!design.IsLocked)
                                {
                                    // Designs still locked stay in place and keep their current
                                    // state.
                                    design.Delete(false);
                                }
                            }
                            // rescan library to capture those files that could not be deleted
                            lib.Rescan(); 
                        }
                    }    
                }
            }
            finally
            {
                // Update design env after revert
                IntentModelUpdater.Instance.UpdateIntentModel(true, false);
            }
        }
    }
}
