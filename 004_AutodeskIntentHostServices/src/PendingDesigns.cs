using System;
using System.Windows.Forms;
using System.Text;
using System.Globalization;

using MsgBox = Autodesk.Intent.Common.UI.MsgBox;
using ProjectDesignsFunctionsCollection = Autodesk.Intent.Common.UI.Config.ProjectDesignsFunctionsCollection;
using Resources = Autodesk.Intent.HostServices.Properties.Resources;
using LibraryDefinitionCollection = Autodesk.Intent.Common.UI.Config.LibraryDefinitionCollection;
using SaveDesignsDialog = Autodesk.Intent.Common.UI.Dialogs.SaveDesignsDialog;

namespace Autodesk.Intent.HostServices
{
   /// <summary>
   /// This class helps in saving pending designs at the end
   /// </summary>
   public static class PendingDesigns
   {
      /// <summary>
      /// Flag that is true until the first time (per session) the method Save is called;
      /// that first call then skips prompting the user and clears the flag.
      /// </summary>
      private static bool _FirstTimeInSavePendingDesigns = true;

      /// <summary>
      /// Gets or sets whether the next call to Save skips prompting the user.
      /// It is cleared by the first call to Save that finds it set.
      /// </summary>
      public static bool DoNotAskSaveDesigns
      {
         get { return _FirstTimeInSavePendingDesigns;}
         set { _FirstTimeInSavePendingDesigns = value; }
      }
      /// <summary>
      /// This method shows to the user the list of design or function which are dirty
      /// and lets him save them under a new location
      /// </summary>
      /// <param name="reloadIfIgnored">if true, each design that has not been saved is reloaded from the disk
       /// this is sometime not what we want. Notably, because when we are closing a design from within itself, reloading it will
       /// cause an error! In that case the caller should pass false for this param</param>
      /// <param name="projectLibraries"></param>
      /// <returns>if false, the user pressed cancel or an error occured while saving the design. The caller should
      /// then interrupt whatever he is up to</returns>
      public static bool Save(bool reloadIfIgnored, LibraryDefinitionCollection projectLibraries)
      {
         // A set flag short-circuits the whole method once and is then cleared, so only the next
         // call skips the prompt. Setting DoNotAskSaveDesigns again re-arms it.
         if (DoNotAskSaveDesigns)
         {
            _FirstTimeInSavePendingDesigns = false;
            return true; // user doesn't want to be asked, just continue
         }

         // While any compilation is running this returns true without collecting or prompting, so
         // callers proceed as if nothing were pending.
         if (Design.InCompilationCount > 0)
            return true; // don't save during a compilation - this can force us to compile a design 
                         // there is no point in doing so, and this will cause an infinite loop

         bool result = true;
         // The same NeedsSave name is passed twice; overload resolution picks the Design version
         // for the first delegate and the Function version for the second.
         ProjectDesignsFunctionsCollection collection = Autodesk.Intent.Common.UI.Config.ProjectDesignsFunctionsCollection.Collect(false, NeedsSave, NeedsSave, projectLibraries);

         // With nothing pending no dialog is shown and the result stays true.
         if ( collection.Count > 0 )
         {
            using (SaveDesignsDialog savedialog = new SaveDesignsDialog(collection))
            {
               // Any result other than OK, including closing the dialog, counts as cancel and
               // leaves every item dirty.
               if ( savedialog.ShowDialog() == DialogResult.OK )
               {
                  // A false result here means at least one save threw, not that the user
                  // cancelled.
                  result = HandleDesignsSave(savedialog, reloadIfIgnored);
               }
               else
               {
                  // keep the design(s) dirty, and return false so the caller can interrupt
                  // what he was up to
                  result = false;
               }
            }
         }
         return result;
      }

      /// <summary>
      /// Does the work of saving as required by the users in the save designs dialog
      /// </summary>
      /// <param name="dlg"></param>
      /// <param name="requireReload">if true, each design that has not been saved is reloaded from the disk
      /// this is sometime not what we want. Notably, because when we are closing a design from within itself, reloading it will
      /// cause an error! In that case the caller should pass false for this param</param>
      /// <returns></returns>
      private static bool HandleDesignsSave(SaveDesignsDialog dlg, bool requireReload)
      {
         // The header line is always added, but the text is shown only when exceptionCount is
         // above zero.
         StringBuilder sb = new StringBuilder();
         sb.AppendLine(Resources.OneOrMoreDesignsOrFunctionsCouldNotBeSaved);

         // One counter is shared by the design and function loops, so the cap of 20 reported lines
         // applies to both together.
         int exceptionCount = 0;
         // save selected designs
         foreach (Design design in dlg.DesignsToSave)
         {
            try
            {
               Autodesk.Intent.UI.DesignEditor.DesignEditorInstance.Save(design);
            }
            catch (Exception theException)
            {
               // The post-increment still counts every failure after the cap. With 25 failures, 20
               // lines are reported and exceptionCount ends at 25, so the method still returns
               // false.
               if (exceptionCount++ < 20)
                  // only report to the user if there are not too many issues
                  sb.AppendLine(string.Format(CultureInfo.CurrentCulture, Resources.DesignNameMessage, design.Name, theException.Message));
            }
         }

         // hide those not selected
         foreach (Design design in dlg.DesignsToIgnore)
         {
            // A null LoadPath means the item was never on disk, so there is nothing to reload and
            // it is deleted instead.
            if (design.LoadPath != null)
            {
               if (requireReload && !design.IsKnownInvalid)
                  // reload the design so the user can use the version that has been saved previously
                  // avoid to reload designs that we know are invalid, it will definitely cause a crash.
                  design.Reload();
               // Items known to be invalid keep IsModified set even when the user chose to ignore
               // them.
               if ( ! design.IsKnownInvalid )
                  design.IsModified = false;
            }
            else
            { // the design is in memory only, discard it
               design.Delete(false);
            }  
         }
         // This runs after the ignored designs are reloaded or deleted, so the open editors pick
         // up the final state. Ignored functions do not trigger it.
         if (dlg.DesignsToIgnore.Count > 0 && Autodesk.Intent.UI.DesignEditor.DesignEditorDialog.Instance != null)
            // reload the designs which have changed on the disk
            Autodesk.Intent.UI.DesignEditor.DesignEditorDialog.Instance.Controller.ReloadOpenDesigns();

         // process functions in the select list
         foreach (Function function in dlg.FunctionsToSave)
         {
            try
            {
               Autodesk.Intent.UI.DesignEditor.DesignEditorInstance.Save(function);
            }
            catch (Exception theException)
            {
               if (exceptionCount++ < 20)
                  // only report to the user if there are not too many issues
                  sb.AppendLine(string.Format(CultureInfo.CurrentCulture, Resources.FunctionNameMessage, function.Name, theException.Message));
            }
         }

         // process functions the user did not select
         foreach ( Function function in dlg.FunctionsToIgnore )
         {
            // Same rules as for ignored designs: reload only when asked and valid, clear the dirty
            // flag only when valid, delete when in memory only.
            if (function.LoadPath != null)
            {
               if (requireReload && !function.IsKnownInvalid)
                  // reload the function so the user can use the version that has been saved previously
                  // avoid to reload functions that we know are invalid, it will definitely cause a crash
                  // when they are used.
                  function.Reload();
               if (!function.IsKnownInvalid)
                  function.IsModified = false;
            }
            else
            { // the function is in memory only, discard it
               function.Delete(false);
            }
         }

         // if one design could not be saved, give the user a hint about what went wrong
         // and give him a chance to continue his work
         if (exceptionCount > 0)
         {
            // Unsaved items were already processed above. The false return lets the caller stop
            // before continuing its work.
            MsgBox.Show(sb.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
         }
         return true;
      }

      /// <summary>
      /// Used by the delegate that collects the designs which need to be saved at the exit of the package
      /// </summary>
      /// <param name="des"></param>
      /// <returns></returns>
      static bool NeedsSave(Design des)
      {
         // This returns the editor's answer unchanged. The dialog lists only items that match this
         // test.
         return Autodesk.Intent.UI.DesignEditor.DesignEditorInstance.NeedsSave(des);
      }

      /// <summary>
      /// Used by the delegate that collects the functions which need to be saved at the exit of the package
      /// </summary>
      /// <param name="fun"></param>
      /// <returns></returns>
      static bool NeedsSave(Function fun)
      {
         return Autodesk.Intent.UI.DesignEditor.DesignEditorInstance.NeedsSave(fun);
      }
   }
}
