/*
 * Finds the Intent installation and creates its Inventor add-in server object so that InventorMan
 * can call it by reflection. ActiveInventorMan first looks for Autodesk.Intent.Inventor.addin
 * under the common application data folder in Autodesk, then the product edition, then Addins. If
 * that file is absent, FindOEMAddinFile looks in company and product folders named by an XML file
 * beside this assembly. ExtractInstallPath reads the install path from the add-in file.
 * ExtractInventorManType then loads bin\Intent.Inventor.Addin.dll from that path and picks the
 * type to instantiate. InventorMan.ProductEdition must be set before the first call.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;


namespace Autodesk.Intent.Inventor.StarterAddin
{
using Res = Properties.Resources;


  internal static class InventorManResolver {

    /// <summary>
    /// If no add-in file or install path is found, shows a message box and returns null. A missing
    /// DLL throws FileNotFoundException, and a missing server type throws
    /// IntentInstallationException. For example, edition E gives
    /// &lt;CommonApplicationData&gt;\Autodesk\E\Addins\Autodesk.Intent.Inventor.addin.
    /// </summary>
    public static object ActiveInventorMan ()
    {
      // Extract the user's local
      // Intent Installation Path.
      // Extract from the generated addin file.
      string commonAppDataPath = Environment.GetFolderPath (Environment.SpecialFolder.CommonApplicationData);
      commonAppDataPath = Path.Combine (commonAppDataPath, "Autodesk");
      // Reading ProductEdition throws OperationCanceledException when it is null or empty.
      commonAppDataPath = Path.Combine (commonAppDataPath, InventorMan.ProductEdition);
      commonAppDataPath = Path.Combine (commonAppDataPath, "Addins");

      var intentAddinDescriptionXmlFile = Path.Combine (commonAppDataPath, "Autodesk.Intent.Inventor.addin");
      // The OEM location is searched only when the default add-in file does not exist.
      if (!File.Exists (intentAddinDescriptionXmlFile)) {
        // This will be empty if not found.
        var oemAddinDescriptionXmlFile = FindOEMAddinFile ();
        if (string.IsNullOrEmpty (oemAddinDescriptionXmlFile)) {
          MessageBox.Show (string.Format (CultureInfo.CurrentUICulture,
                                          Res.CannotFindIntentAddiDescriptionFile0,
                                          intentAddinDescriptionXmlFile), "ETO 2012");
          return null;
        }
        else {
          intentAddinDescriptionXmlFile = oemAddinDescriptionXmlFile;
        }
      }

      // Extract install path from our config file.
      string intentInstallPath = ExtractInstallPath (intentAddinDescriptionXmlFile);
      // Null here covers a missing element and any load or parse error, which ExtractInstallPath
      // swallows. An element with empty text also ends here.
      if (string.IsNullOrEmpty (intentInstallPath)) {
        MessageBox.Show (string.Format (Res.CannotLoad0OrExtractNode1,
                                        intentAddinDescriptionXmlFile,
                                        SomeConstants.XmlIntentInstallPath),
                         "ETO 2012");
        return null;
      }


      // Load the Intent Inventor assembly from the install location,
      // find via reflection the type of inventor man it exports,
      // create it, and return it to the caller.
      intentInstallPath = Path.Combine (intentInstallPath, "bin");
      var intentInventorAssemblyFile = Path.Combine (intentInstallPath, "Intent.Inventor.Addin.dll");
      if (!File.Exists (intentInventorAssemblyFile)) {
        throw new FileNotFoundException (Res.CannotFindIntentInventorAssembly, intentInventorAssemblyFile);
      }

      // Loads the assembly into the process, so any load failure propagates from here.
      var inventorManType = ExtractInventorManType (intentInventorAssemblyFile);
      if (inventorManType == null) {
        throw new IntentInstallationException ("BUG:InventorMan not found in {0}", intentInventorAssemblyFile);
      }

      // Now simply create the correct Type object.
      return Activator.CreateInstance (inventorManType);
    }

    /// <summary>
    /// Return the path to the Intent Inventor addin XML file if it exists, otherwise return <see cref="string.Empty" />.
    /// </summary>
    private static string FindOEMAddinFile ()
    {
      // An OEM configuration file next to this assembly
      // names the company and product folders in which
      // the addin file is looked for.

      var executingAssemblyFolder = Path.GetDirectoryName (Assembly.GetExecutingAssembly ().Location);
      // This fixed file name is looked up only in the folder of the executing assembly.
      var oemConfigFilePath = Path.Combine (executingAssemblyFolder, "Autodesk.Intent.InventorOEM.configuration.xml");
      if (!File.Exists (oemConfigFilePath)) {
        return string.Empty;
      }

      var xmlDocument = new XmlDocument();
      // With no resolver, external resources such as DTDs referenced by the file are not fetched.
      xmlDocument.XmlResolver = null;
      xmlDocument.Load (oemConfigFilePath);
      // These paths are relative to the document, so the root element must be
      // IntentInventorOEMConfiguration with these elements as its direct children.
      var companyNameNode = xmlDocument.SelectSingleNode ("IntentInventorOEMConfiguration/CompanyName");
      var productNameNode = xmlDocument.SelectSingleNode ("IntentInventorOEMConfiguration/ProductName");
      if (companyNameNode == null || productNameNode == null) {
        return string.Empty;
      }

      var commonAppDataPath = Environment.GetFolderPath (Environment.SpecialFolder.CommonApplicationData);
      // For example, CompanyName C and ProductName P give
      // <CommonApplicationData>\C\P\Addins\Autodesk.Intent.Inventor.addin.
      commonAppDataPath = Path.Combine (commonAppDataPath, companyNameNode.InnerText);
      commonAppDataPath = Path.Combine (commonAppDataPath, productNameNode.InnerText);
      commonAppDataPath = Path.Combine (commonAppDataPath, "Addins");

      var addinFilePath = Path.Combine (commonAppDataPath, "Autodesk.Intent.Inventor.addin");
      if (!File.Exists (addinFilePath)) {
        return string.Empty;
      }

      return addinFilePath;
    }

    private static string ExtractInstallPath (string xmlFile)
    {
      try {
        var document = new XmlDocument ();
        document.XmlResolver = null;
        document.Load (xmlFile);
        var root = document.DocumentElement;

        // Only direct children of the root element are checked. The first one whose name matches
        // exactly, case-sensitively, supplies the path.
        foreach (XmlNode child in root.ChildNodes) {
          if (string.Equals (child.Name, SomeConstants.XmlIntentInstallPath, StringComparison.Ordinal)) {
            return child.InnerText;
          }
        }
      } catch {
        // No-op.
      }
      return null;
    }

    private static Type ExtractInventorManType (string inventoManAssembly)
    {
      var a = Assembly.LoadFrom (inventoManAssembly);
      // The interface is matched by case-insensitive full name rather than by Type equality. An
      // interface type with the same name from another assembly therefore still matches.
      var ipnTypeName = typeof (global::Inventor.IRxTranslatorAddInServer2);
      var ipnTypeFullName = ipnTypeName.FullName;

      // The first exported type that implements the interface wins, in the order GetExportedTypes
      // returns them.
      foreach (var type in a.GetExportedTypes ()) {
        var implementedInterfaces = type.GetInterfaces ();

        foreach (var interfaceType in implementedInterfaces) {
          if (string.Equals (ipnTypeFullName, interfaceType.FullName, StringComparison.OrdinalIgnoreCase)) {
            return type;
          }
        }
      }
      // Throws instead of returning null when no exported type implements the interface.
      throw new IntentInstallationException (
        string.Format (CultureInfo.CurrentCulture,
                       Res.CannotFindTypeIn0ThatImplementsInterface1,
                       inventoManAssembly,
                       ipnTypeName));
    }
  };

};
