namespace Autodesk.Intent.Inventor.StarterAddin
{
  /// <summary>
  /// The add-in server that the host creates and activates. It forwards each call to the add-in
  /// that InventorMan resolves from the install, for the host product edition it names.
  /// </summary>
  public class StandardAddInServer : global::Inventor.ApplicationAddInServer {
    /// <summary>
    /// The folder of the host's add-in description files, below the common application data.
    /// </summary>
    public const string HostProductEdition = "Inventor";

    public StandardAddInServer ()
    {
      InventorMan.ProductEdition = HostProductEdition;
    }

    public void Activate (global::Inventor.ApplicationAddInSite AddInSiteObject, bool FirstTime)
    {
      InventorMan.Invoke ("Activate", AddInSiteObject, FirstTime);
    }

    /// <summary>
    /// The add-in is resolved again at the next activation.
    /// </summary>
    public void Deactivate ()
    {
      InventorMan.Invoke ("Deactivate");
      InventorMan.Reset ();
    }

    public void ExecuteCommand (int CommandID)
    {
      InventorMan.Invoke ("ExecuteCommand", CommandID);
    }

    public object Automation {
      get { return InventorMan.InvokePropGet ("Automation"); }
    }
  };
};
