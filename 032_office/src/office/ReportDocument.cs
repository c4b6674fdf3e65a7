using Autodesk.Intent.Configuration;


namespace office
{
}
