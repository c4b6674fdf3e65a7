/*
 * Connects the browser's delete-child, delete-all-dynamic-rules and export-model events to
 * handlers. Each handler builds the matching command for the part carried in the event args and
 * runs it at once through ExecuteCommand, so this class keeps no state of its own.
 */
using Autodesk.Intent.Common.UI;
using Autodesk.Intent.HostServices.Commands;

namespace Autodesk.Intent.HostServices
{
    public class ModelBrowser
    {
        /// <summary>
        /// Each call adds another subscription to all three events, so calling it twice on the same
        /// content would run every command twice per event.
        /// </summary>
        public void HookEvents(ModelBrowserContent intentBrowserContent)
        {
            intentBrowserContent.DeleteChildCommandEvent += new System.EventHandler<Autodesk.Intent.Common.UI.UICommandEventArgs>(intentBrowserContent_DeleteChildCommandEvent);
            intentBrowserContent.DeleteAllDynamicRulesCommandEvent += new System.EventHandler<Autodesk.Intent.Common.UI.UICommandEventArgs>(intentBrowserContent_DeleteAllDynamicRulesCommandEvent);
            intentBrowserContent.ExportModelCommandEvent += new System.EventHandler<Autodesk.Intent.Common.UI.UICommandEventArgs>(intentBrowserContent_ExportModelCommandEvent);
        }
        
        /// <summary>
        /// A fresh command object is built for every event, so nothing carries over between runs.
        /// </summary>
        private void intentBrowserContent_ExportModelCommandEvent(object sender, UICommandEventArgs e)
        {
           ExportModelCommand export = new ExportModelCommand(e.SelectedPart);
           export.ExecuteCommand();
        }
               
        private void intentBrowserContent_DeleteChildCommandEvent(object sender, UICommandEventArgs e)
        {
            DeleteChildCommand delete = new DeleteChildCommand(e.SelectedPart, false);
            delete.ExecuteCommand();
        }

        private void intentBrowserContent_DeleteAllDynamicRulesCommandEvent(object sender, UICommandEventArgs e)
        {
            DeleteAllDynamicRulesCommand deleteRules = new DeleteAllDynamicRulesCommand(e.SelectedPart);
            deleteRules.ExecuteCommand();
        }
    }
}
