using System.Xml.Serialization;

namespace Intent.Adoption.Schemas.AdoptInstructions
{
    /// <summary>
    /// The length units of the adopted designs, named as the host names them.
    /// </summary>
    public enum LengthUnits
    {
        mm,
        cm,
        m,
        @in,
        ft
    }

    /// <summary>
    /// What one adoption run does: the folder the source files go to, their length units, the
    /// parts and assemblies to adopt (parts first; an assembly after the assemblies it holds), and
    /// the project of a top-level assembly.
    /// </summary>
    [XmlRoot("AdoptInstructions")]
    public class AdoptInstructions
    {
        public string OutputDirectory;
        public LengthUnits LengthUnits;
        public Part[] Parts;
        public Assembly[] Assemblies;
        public Project Project;
    }

    /// <summary>A file to adopt as a design that mixes in its parent design.</summary>
    public class Part
    {
        public string FileName;
        public string IntentDesign;
        public string ParentDesign;
    }

    /// <summary>An assembly file to adopt, with what a part has.</summary>
    public class Assembly : Part
    {
    }

    /// <summary>The project of a top-level assembly: its model file names the root design.</summary>
    public class Project
    {
        public string Name;
        public string RootDesign;
        public string FileName;
    }
}
