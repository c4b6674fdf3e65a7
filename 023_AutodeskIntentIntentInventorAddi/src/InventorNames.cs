/*
 * Gathers, as compile-time string constants, the internal names the Inventor host gives its
 * environments, command bars, commands and menu bars, along with the file extensions of its
 * document types. The class is static and holds only internal const fields, so it has no state and
 * is visible only within this assembly. Each use of a const is replaced by its literal when
 * compiled, and the string values, not the field names, are what must match the host.
 */
using System;

namespace Autodesk.Intent.IntentInventor.Addin
{
    /// <summary>
    /// used to house the internal names of options for the inventor system
    /// </summary>
    static class InventorNames
    {
        // Environment internal names
        internal const string InventorEnvironment_InternalName = "FWxMainFrameEnvironment";
        /// <summary>
        /// Each environment name is a complete literal; nothing here builds them from their shared
        /// prefix, so editing one affects no other.
        /// </summary>
        internal const string AssemblyEnvironment_InternalName = "AMxAssemblyEnvironment";
        internal const string AssemblySketchEnvironment_InternalName = "AMxAssemblySketchEnvironment";
        internal const string WeldmentEnvironment_InternalName = "AMxWeldmentEnvironment";
        internal const string WeldmentFeatureEnvironment_InternalName = "AMxWeldmentFeatureEnvironment";
        internal const string PresentationEnvironment_InternalName = "DXxPresentationEnvironment";
        internal const string DrawingEnvironment_InternalName = "DLxDrawingEnvironment";
        internal const string DrawingSketchEnvironment_InternalName = "DLxDrawingSketchEnvironment";
        internal const string DrawingCustomViewEnvironment_InternalName = "DLxDrawingCustomViewEnvironment";
        internal const string NotebookEnvironment_InternalName = "NBxNotebookEnvironment";
        internal const string PartEnvironment_InternalName = "PMxPartEnvironment";
        internal const string PartSketchEnvironment_InternalName = "PMxPartSketchEnvironment";
        internal const string PartSketch3dEnvironment_InternalName = "PMxPartSketch3dEnvironment";
        internal const string PartSolidEditEnvironment_InternalName = "PMxPartSolidEditEnvironment";
        internal const string PartConstructionEnvironment_InternalName = "PMxPartConstructionEnvironment";
        internal const string iFeatureEnvironment_InternalName = "PMxiFeatureEnvironment";
        internal const string SheetMetalEnvironment_InternalName = "MBxSheetMetalEnvironment";
        internal const string SheetMetalEnvironmentFP_InternalName = "PMxPartFlatPatternEditEnvironment";//FlatPattern environment inside part
        /// <summary>
        /// This value has a colon and no x-style prefix, unlike the other environment names, so it
        /// cannot be inferred from their pattern.
        /// </summary>
        internal const string InventorStudioEnvironment_InternalName = "Archon:Env";

        // UserInterface internal names
        internal const string AssemblyPanelBar_InternalName = "AMxAssemblyPanelCmdBar";
        /// <summary>
        /// Field names need not mirror their values; for example, PlaceFromContentCenter maps to a
        /// button name.
        /// </summary>
        internal const string PlaceFromContentCenter_InternalName = "CCV2PlaceButton";
        internal const string PatternComponent_InternalName = "AssemblyPatternComponentCmd";
        internal const string FileSaveAs_InternalName = "AppFileSaveAsCmd";
        internal const string FileCloseAll_InternalName = "AppCloseAllCmd";
        /// <summary>
        /// Unlike its neighbours, this field lacks the _InternalName suffix, and its name equals
        /// its value.
        /// </summary>
        internal const string AssemblyPlaceComponentCmd =  "AssemblyPlaceComponentCmd"; // pulldown

        // Document extensions
        internal const string Assembly_FileExtension = ".iam";
        /// <summary>
        /// Extensions keep the leading period, the form System.IO.Path.GetExtension returns, and
        /// are lower case, so comparisons against file names should ignore case.
        /// </summary>
        internal const string Part_FileExtension = ".ipt";
        internal const string Presentation_FileExtension = ".ipn";
        internal const string Drawing_FileExtension = ".idw";
        internal const string DesignView_FileExtension = ".idv";
        internal const string iFeature_FileExtension = ".ide";
        internal const string Project_FileExtension = ".ipj";

        // Menu Bar popup:  Meridian menu item internal names            
        internal const string AppHelpMenu_InternalName = "AppHelpMenu";
        /// <summary>
        /// Menu bar names: one application-wide bar, its help menu, and one bar per document or
        /// editing mode.
        /// </summary>
        internal const string AppMenuBar_InternalName = "AppMenuBar";
        internal const string AssemblyMenuBar_InternalName = "AssemblyMenuBar";
        internal const string DrawingCustomMenuBar_InternalName = "DrawingCustomMenuBar";
        internal const string DrawingManagerMenuBar_InternalName = "DrawingMangerMenuBar";
        internal const string PartMenuBar_InternalName = "PartMenuBar";
        internal const string PartFeatureMenuBar_InternalName = "PartFeatureMenuBar";
        internal const string NotebookMenuBar_InternalName = "NotebookMenuBar";
        internal const string PresentationMenuBar_InternalName = "PresentationMenuBar";
    }

}
