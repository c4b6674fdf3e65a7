using System;
using System.Windows.Forms;
using Autodesk.Intent;
using Autodesk.IntentBase;
using Inventor;
using Autodesk.Intent.Common.UI;

namespace Autodesk.Intent.IntentInventor.Addin
{
  // Assorted utilities used by the add-in
  internal static class Utils
  {
    /// <summary>
    /// Reports an error message through the host.
    /// </summary>
    public static void EPrintf(string message)
    {
      Autodesk.Intent.Kernel.CADHost.EPrintf(message);
    }

    #region Design Project
    /// <summary>
    /// Create a design in the design project, with a specific root design name and optional display name
    /// </summary>
    internal static Design CreateDesign(string rootDesignName, string[] mixins)
    {
      return CreateDesign(rootDesignName, mixins, null);
    }

    internal static Design CreateDesign(string rootDesignName, string[] mixins, string displayName)
    {
      //first, get the root library for the current project
      Library designLib = AddinConfiguration.GetDesignProjectRootLibrary();
      // Null means the current project has no root library; callers get null without any message
      // box, unlike a creation failure.
      if (designLib == null)
      {
        return null;
      }

      Design design = null;
      try
      {
        design = designLib.Designs.Add(rootDesignName, mixins);
        // Both null and empty skip the annotation, so the overload without a display name adds
        // none.
        if (!String.IsNullOrEmpty(displayName))
        {
          design.Annotations.Add("%%DisplayName", displayName);
        }
      }
      catch (IntentException ex)
      {
        MsgBox.Show(ex.Message);
        // Clearing the result matters: if Add succeeded but adding the annotation threw, the
        // half-made design is not returned, so callers only ever see a named design or null.
        design = null;
      }
      return design;
    }
    #endregion

    /// <summary>
    /// Runs methods once the host's current event is over: on the next turn of the message loop.
    /// </summary>
    internal static class DelayedInvoker
    {
      internal static void Invoke(MethodInvoker method)
      {
        Timer timer = new Timer();
        timer.Interval = 1;
        timer.Tick += delegate
        {
          timer.Dispose();
          method();
        };
        timer.Start();
      }
    }
  }
}
