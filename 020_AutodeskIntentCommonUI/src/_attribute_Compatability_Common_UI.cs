using Autodesk.Intent.Framework.Attributes;

[assembly:AssemblyMigrationAttribute("5.0.0.56")]
