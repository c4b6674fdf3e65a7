using Autodesk.Intent.CSharpTarget;
using Autodesk.Intent.ConfigurationSystem.Configurations;
using Autodesk.Intent.Configuration;
using Autodesk.Intent.ConfigurationSystem.Configurations.Utilities;
using Microsoft.Vbe.Interop;
using excel=Intent.Excel9.Interop;
using status = System.Runtime.InteropServices.ComTypes;


namespace office
{
}
