using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.Intent.HostServices;
using Autodesk.Intent.Common.UI;
using Autodesk.Intent.Common.UI.Config;
using Autodesk.Intent.IntentInventor.Addin.UI;
using Autodesk.Intent.IntentInventor.Addin.Properties;

namespace Autodesk.Intent.IntentInventor.Addin
{
    internal static class AddinConfiguration
    {
        #region Library Names
        // The Library with this name will be undefined when one of the following actions happens:
        //
        //      (1) the library filter is modified
        //      (2) the Update method is called.
        //      (3) the addin is unloaded when Inventor closes
        // 
        // It is created to allow access the the contents of the Library.  After the
        // Library is scanned, the designs property collection will contain all of the
        // designs defined in the library folder and its subfolders.
        // 
        // This library has the Inventor root folder for the project as its content path.
        // The Inventor root folder is the folder in which the first instance of the
        // Inventor file is defined.
        //
        // This library is needed so that the integration will be able to determine
        // whether a file already exists.

        /// <summary>
        /// The name of the project root design library. 
        /// </summary>
        internal const string DesignProjectRootLibraryName = "%%IvProjectRoot";
        #endregion

        #region ProjectSettings Related
        private static IvProjectSettings _ProjectSettings;

        /// <summary>
        /// Returns the Inventor Project Settings
        /// </summary>
        public static IvProjectSettings ProjectSettings
        {
            get 
            {
                // Created lazily. Update replaces it so that settings are read again.
                if (_ProjectSettings == null)
                {
                    _ProjectSettings = new IvProjectSettings();
                }

                return _ProjectSettings; 
            }
        }

        /// <summary>
        /// The name of the ROOT design.
        /// </summary>
        public static string ProjectRootDesignName
        {
            get
            {
                // Note: this name is hardcoded now.  If the code is changed to allow a user to specify a name, then we can update this.
                return ProjectSettings.IntentName + "Root";
            }
        }

        /// <summary>
        /// The name of the AdoptedComponentsDesign
        /// </summary>
        public static string AdoptedComponentsDesignName
        {
            get
            {
                // Note: this name is hardcoded now.  If the code is changed to allow a user to specify a name, then we can update this.
                return ProjectSettings.IntentName + "AdoptedComponents";
            }
        }
        #endregion

        #region Launch/Update Related
        /// <summary>
        /// Initialize the Intent workspace for Inventor.
        /// </summary>
        internal static Boolean Initialize(bool showUI)
        {
            // Any pending designs will be saved.
            SavePendingDesigns(false);

            // Keeping the existing folder is requested only for a project that already has Intent
            // data and a non-default designs path.
            DirectoryInfo designsFolder = ProjectSettings.DesignsPathAbs;

            bool ok = HostUtil.InitializeDesignsFolder(
                            designsFolder, 
                            ProjectSettings.HasIntentData && !ProjectSettings.IsDefaultDesignsPath);

            // Repeats until the folder initializes. Without UI, or if the editor is cancelled,
            // initialization stops and returns false. A retry after editing asks for no folder to
            // be kept.
            while (!ok)
            {
                string title = Resources.IntentInitialization_Title;
                string message = string.Format(
                    Resources.TheCurrentDesignFilesFolder0RefersTo,
                    designsFolder);

                MsgBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                if (!showUI) return false;

                using (ProjectEditorDialog projectEditor = new ProjectEditorDialog(true))
                {
                    if (projectEditor.ShowDialog() == DialogResult.OK)
                    {
                        designsFolder = ProjectSettings.DesignsPathAbs;
                        ok = HostUtil.InitializeDesignsFolder(designsFolder, false);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            Units prUnits = ProjectSettings.Units;
            Inventor.UnitsTypeEnum linear = prUnits.LinearUnits;
            Inventor.UnitsTypeEnum angular = prUnits.AngularUnits;

            //clear and create the "Project Root" Library
            global::ProjectSettings.Initialize(ProjectSettings.ProjectFileData.Workspace,
                designsFolder.FullName, linear, angular);

            // The libraries are built after the workspace is initialized, and before the designs
            // are created because those need the root library.
            RefreshProjectLibraries();

            // create 'root' design and adopts design, if necessary
            // Even for switching between projects, having an Adopted components design is a good idea since that's where
            // users will be encouraged to add new designs
            EnsureNecessaryDesignsAreDefined();

            return true;
        }

        /// <summary>
        /// Creates a library definition based on the information associated with this client node
        /// </summary>
        /// <returns>The new LibraryDefinition</returns>
        private static LibraryDefinition CreateLibraryDefinition(int index, IvProjectSettings ps)
        {
            string idString;
            string name;

            // Index 0 gets the project root library name and higher indexes get dependent names.
            // Both use the project's Intent name for display.
            if (index == 0)
            {
                idString = LibraryDefinition.GetProjectRootLibraryName(ps.ProjectLibraryNamePrefix);

                // Display the name as the current project name (or the prefix out of wich the library defintion was created).
                name = ps.IntentName;
            }
            else
            {
                idString = LibraryDefinition.GetDependentLibraryName(ps.ProjectLibraryNamePrefix, index);

                // Display the name as the current project name (or the prefix out of wich the library defintion was created).
                name = ps.IntentName;
            }

            // Create a library returning it
            return new LibraryDefinition(idString, name, ps.DesignsPathAbs.FullName);
        }

        /// <summary>
        /// This method ensures that the 'root' and adopts annotations are created.
        /// Note: this was pretty much copied from Catia/C5
        /// </summary>
        private static void EnsureNecessaryDesignsAreDefined()
        {
            string projectName = ProjectSettings.IntentName;

            // Ok to be called multiple times
            Library root = DesignProjectRootLibrary;

            Designs designs = root.Designs;

            try
            {
                // required.
                string rootName = ProjectRootDesignName;
                HostUtil.EnsureNecessaryDesignsAreDefined(root, rootName, ProjectSettings.IntentName);

                // "adopts" design. used for referencing unknown
                // hosts objects
                string adoptsName = AdoptedComponentsDesignName;

                // The adopted design is created only if it is missing and derives from the root
                // design. The rescan makes new designs visible in the library.
                Design adopts = designs[adoptsName];
                if (adopts == null)
                {
                    adopts = designs.Add(adoptsName, new string[] { rootName });
                    adopts.Annotations.Add(
                        "%%DisplayName",
                        Resources.AdoptedComponents);

                    adopts.Save();
                }
                root.Rescan();
            }
            catch (Exception e)
            {
                // Errors are reported, not thrown, so a setup problem here does not fail
                // initialization.
                TheAddin.ShowSystemMessages(e.ToString());
            }
        }

        /// <summary>
        /// Returns true if the Intent workspace update succeeded, false otherwise
        /// Re-initialize the Intent workspace for Inventor.
        /// </summary>
        internal static bool Update(bool showUI)
        {
            // Fresh settings make Initialize read the current project instead of the cached one.
            _ProjectSettings = new IvProjectSettings();

            return Initialize(showUI);
        }
        #endregion

        #region Project Library Related
        private static LibraryDefinitionCollection _projectLibraries;

        /// <summary>
        /// Returns the list of project Libraries.
        /// </summary>
        internal static LibraryDefinitionCollection ProjectLibraries
        {
            get 
            {
                return _projectLibraries; 
            }
        }

        /// <summary>
        /// Returns the list of the project libraries.
        /// </summary>
        internal static LibraryDefinitionCollection GetProjectLibraries()
        {
            return ProjectLibraries;
        }

        /// <summary>
        /// Returns the list of library names to use as the Inventor search path.
        /// </summary>
        /// <returns>The list of library names which make up the Inventor search path.</returns>
        private static string[] GetInventorSearchPath()
        {
            if (_projectLibraries == null)
            {
                return null;
            }

            return _projectLibraries.GetLibraryNames();
        }

        private static void RefreshProjectLibraries()
        {
            IvProjectSettings primarySettings = ProjectSettings;

            // Old libraries are undefined before new ones are defined, so names from a previous
            // project do not stay active.
            if (_projectLibraries != null)
            {
                _projectLibraries.UndefineLibraries<IvLibraryFeedback>();
                _projectLibraries = null;
            }

            int index = 0;

            _projectLibraries = new LibraryDefinitionCollection();
            // Order matters: the primary project comes first at index 0, then alternate projects
            // as 1, 2 and so on. That order becomes the search path order.
            _projectLibraries.Append(CreateLibraryDefinition(index++, ProjectSettings));

            // Update search path
            foreach (IvProjectSettings ps in primarySettings.GetAltProjectSettings())
            {
                LibraryDefinition projectLib = CreateLibraryDefinition(index++, ps);
                _projectLibraries.Append(projectLib);
            }

            _projectLibraries.DefineLibraries<IvLibraryFeedback>();

            // The model library and the project libraries, in that order, lead the search path.
            List<string> searchPath = new List<string>();
            UpdateSearchPath(searchPath);
            TheAddin.IntentAPI.SearchPath.Update(null, searchPath.ConvertAll(name => TheAddin.IntentAPI.Libraries[name]));
        }

        /// <summary>
        /// This method updates the provided library list by adding application specific entries.
        /// </summary>
        /// <param name="libs">The list of library names to update.</param>
        internal static void UpdateSearchPath(List<string> libs)
        {
            int index = 0;

            // Add the model library
            if (TheAddin.IntentAPI.Options.ModelLibrary != null)
            {
                string modelLibName = TheAddin.IntentAPI.Options.ModelLibrary.Name;

                if (!libs.Contains(modelLibName))
                {
                    libs.Insert(index++, modelLibName);
                }
            }

            // Add/insert the project libraries            
            string[] projectLibNames = GetInventorSearchPath();

            if (projectLibNames != null)
            {
                foreach (string projectLibName in projectLibNames)
                {
                    if (TheAddin.IntentAPI.Libraries[projectLibName] != null)
                    {
                        libs.Insert(index++, projectLibName);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the Intent Project Root Library. This method is deprecated as part of the
        /// work for ownership of designs.  It is recommended that you use the more specific
        /// method GetDesignProjectRootLibrary.
        /// </summary>
        public static Autodesk.Intent.Library DesignProjectRootLibrary
        {
            get 
            { 
                return IntentAPI.Instance.Libraries[DesignProjectRootLibraryName]; 
            }
        }

        /// <summary>
        /// Returns the Intent Project Root Library.
        /// </summary>
        public static Autodesk.Intent.Library GetDesignProjectRootLibrary()
        {
            // Shows a message when the library is not defined but still returns null, so callers
            // must check the result.
            Autodesk.Intent.Library root = DesignProjectRootLibrary;

            if (root == null)
            {
                string message = string.Format(Resources.Library0IsNotDefined, DesignProjectRootLibraryName);

                MsgBox.Show(message);
            }

            return root;
        }
        #endregion

        #region Saving Pending Designs
        internal static Boolean DontAskSaveDesigns
        {
            set { PendingDesigns.DoNotAskSaveDesigns = value; }
        }

        internal static Boolean SavePendingDesigns(bool reloadIfIgnored)
        {
            // With no Intent session there is nothing to save, and that counts as success.
            if (!IntentSession.Established)
            {
                return true;
            }

            return PendingDesigns.Save(reloadIfIgnored, ProjectLibraries);
        }
        #endregion

    }
}
