using Autodesk.Intent.Configuration;
using status = System.Runtime.InteropServices.ComTypes;


namespace office
{
}
