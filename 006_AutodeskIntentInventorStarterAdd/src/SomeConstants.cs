/*
 * Holds the XML element name read for the Intent install path and two GUID strings.
 */
namespace Autodesk.Intent.Inventor.StarterAddin
{
  internal static class SomeConstants {
    public const string XmlIntentInstallPath = "IntentInstallPath";
    public const string AddinGuidString = "7B2D71D4-8F71-4600-8EFC-B5A2F785B926";
    public const string TlbGuidString = "CA9900ED-378E-4998-B6EE-B4CE96E86B5A";
  };
}
