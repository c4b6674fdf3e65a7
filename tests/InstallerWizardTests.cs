using System;
using System.IO;
using System.Linq;
using Autodesk.Intent.InstallerWizard;
using Autodesk.Intent.InstallerWizard.Properties;
using Xunit;

namespace Intent.Tests
{
	/// <summary>The installer wizard's (005) view models; the WPF pages are built, not run.</summary>
	public class InstallerWizardTests
	{
		static string NewFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			return folder;
		}

		static string NewFile(string folder, string name)
		{
			string file = Path.Combine(folder, name);
			File.WriteAllText(file, "<x/>");
			return file;
		}

		[Fact]
		public void ProjectFileIsSavedAndLoadedBackWithTheSameValues()
		{
			string folder = NewFolder();
			var wizard = new InstallerWizardVM { WelcomeVM = new WelcomeVM { ProjectFileLocation = folder, ProjectName = "Tool" } };
			wizard.ApplicationInformationVM.Publisher = "Acme";
			wizard.ApplicationInformationVM.Name = "Tool";
			wizard.ApplicationInformationVM.Version = "1.2";
			wizard.ApplicationComponentsVM.DeploymentTarget = 2;
			wizard.ApplicationComponentsVM.Is32BitTarget = true;
			wizard.ApplicationComponentsVM.IntentConfigPath = @"C:\Intent\bin\intent.config";
			wizard.ApplicationComponentsVM.OtherComponents.Add(new OtherComponentsVM(@"C:\setup\post.exe") { Parameters = "/q", DisplayName = "post.exe" });
			wizard.ApplicationFilesVM.MainExeFile = @"C:\Tool\tool.exe";
			wizard.ApplicationFilesVM.OtherApplicationFiles.Add(new OtherComponentsVM(@"C:\Tool\data") { DestinationPathBase = "ApplicationFolder", DestinationSubDir = "data", RecurseSubDirs = true });
			wizard.ApplicationDocumentationVM.LicenseFile = @"C:\Tool\license.rtf";
			wizard.FinishVM.CreateScriptOnly = true;
			wizard.Save();

			string file = Path.Combine(folder, "Tool", "Tool.xml");
			InstallerWizardVM loaded = InstallerWizardVM.Load(file);
			Assert.Equal("Acme", loaded.ApplicationInformationVM.Publisher);
			Assert.Equal("Tool", loaded.ApplicationInformationVM.Name);
			Assert.Equal("1.2", loaded.ApplicationInformationVM.Version);
			Assert.Equal(Path.Combine("Acme", "Tool"), loaded.ApplicationInformationVM.ApplicationFolder);
			Assert.Equal(2, loaded.ApplicationComponentsVM.DeploymentTarget);
			Assert.True(loaded.ApplicationComponentsVM.Is32BitTarget);
			Assert.Equal(@"C:\Intent\bin\intent.config", loaded.ApplicationComponentsVM.IntentConfigPath);
			OtherComponentsVM component = loaded.ApplicationComponentsVM.OtherComponents.Single();
			Assert.Equal(new[] { @"C:\setup\post.exe", "/q", "post.exe" }, new[] { component.ComponentName, component.Parameters, component.DisplayName });
			Assert.Equal(@"C:\Tool\tool.exe", loaded.ApplicationFilesVM.MainExeFile);
			OtherComponentsVM files = loaded.ApplicationFilesVM.OtherApplicationFiles.Single();
			Assert.Equal(new[] { @"C:\Tool\data", "ApplicationFolder", "data" }, new[] { files.ComponentName, files.DestinationPathBase, files.DestinationSubDir });
			Assert.True(files.RecurseSubDirs);
			Assert.Equal(@"C:\Tool\license.rtf", loaded.ApplicationDocumentationVM.LicenseFile);
			Assert.True(loaded.FinishVM.CreateScriptOnly);

			// What the constructors set up is set up again after loading.
			Assert.Equal(4, loaded.ApplicationComponentsVM.DeploymentTargets.Count);
			Assert.NotNull(loaded.ApplicationFilesVM.RemoveSelectedFileCmd);
			Assert.Same(loaded.ApplicationComponentsVM, loaded.ApplicationDocumentationVM.ComponentsVM);
			Assert.False(loaded.ApplicationComponentsVM.IsItemSelected);
			Assert.False(loaded.ApplicationFilesVM.IsItemSelected);
			loaded.ApplicationInformationVM.Name = "Other";
			Assert.Equal("Other", loaded.ApplicationInformationVM.StartMenuFolderName);
		}

		[Fact]
		public void ValidateFieldsReportsEmptyRequiredFieldsAndMissingFiles()
		{
			string folder = NewFolder();
			var setup = new SetupDataVM(folder);
			DataEntryError[] errors = setup.ValidateFields().ToArray();
			Assert.Contains(errors, e => e is RequiredFieldError && e.FieldName == Resources.ApplicationNameLabel && e.WizardPageName == Resources.ApplicationInfo);
			Assert.Contains(errors, e => e is RequiredFieldError && e.FieldName == Resources.IntentConfigLabel);
			Assert.Contains(errors, e => e is RequiredFieldError && e.FieldName == Resources.InventorOEMInstall);
			Assert.Contains(errors, e => e is RequiredFieldError && e.FieldName == Resources.MainExeFile);
			// With the Inventor OEM target the missing licence is explained as an OEM requirement.
			Assert.Contains(errors, e => e.FieldName == Resources.LicenseFileLabel && e.ErrorMessage == Resources.OEMRequiredLicenseFile);

			// The components page finds intent.config under the install location by itself.
			Directory.CreateDirectory(Path.Combine(folder, "bin"));
			string config = NewFile(folder, Path.Combine("bin", "intent.config"));
			setup = new SetupDataVM(folder);
			Assert.Equal(config, setup.ApplicationComponentsVM.IntentConfigPath);
			setup.ApplicationInformationVM.Name = "Tool";
			setup.ApplicationInformationVM.Version = "1";
			setup.ApplicationInformationVM.Publisher = "Acme";
			setup.ApplicationComponentsVM.DeploymentTarget = 3;
			setup.ApplicationFilesVM.MainExeFile = Path.Combine(folder, "none.exe");
			setup.ApplicationDocumentationVM.LicenseFile = NewFile(folder, "license.txt");
			errors = setup.ValidateFields().ToArray();
			DataEntryError error = Assert.Single(errors);
			Assert.IsType<FileNotExistError>(error);
			Assert.Equal(Path.Combine(folder, "none.exe"), error.FieldName);
		}

		[Fact]
		public void InventorOEMTargetNeedsAReadableConfigurationFile()
		{
			string folder = NewFolder();
			var wizard = new InstallerWizardVM();
			wizard.ApplicationComponentsVM.DeploymentTarget = 0;
			wizard.ProcessInventorOEMSelection(false);
			wizard.ApplicationComponentsVM.InventorOEMConfigurationPath = Path.Combine(folder, "OEMConfigSettings.xml");
			Assert.ThrowsAny<IOException>(() => wizard.ProcessInventorOEMSelection(false));
			NewFile(folder, "OEMConfigSettings.xml");
			Assert.Null(Record.Exception(() => wizard.ProcessInventorOEMSelection(false)));
			File.WriteAllText(wizard.ApplicationComponentsVM.InventorOEMConfigurationPath, "not xml");
			Assert.Throws<System.Xml.XmlException>(() => wizard.ProcessInventorOEMSelection(false));
			// Another target does not read the file.
			wizard.ApplicationComponentsVM.DeploymentTarget = 1;
			Assert.Null(Record.Exception(() => wizard.ProcessInventorOEMSelection(false)));
		}

		[Fact]
		public void WelcomePageChecksTheProjectDirectory()
		{
			string folder = NewFolder();
			var welcome = new WelcomeVM { ProjectFileLocation = folder, ProjectName = "Tool" };
			Assert.Equal(0, welcome.ValidateProjectName());
			welcome.UseExistingScript = true;
			Assert.Equal(-1, welcome.ValidateProjectName());
			Directory.CreateDirectory(welcome.ProjectDirectory);
			Assert.Equal(0, welcome.ValidateProjectName());
			welcome.CreateNewScript = true;
			Assert.Equal(1, welcome.ValidateProjectName());
		}

		[Fact]
		public void ComponentListMovesAndRemovesTheSelectedEntry()
		{
			var components = new SetupDataVM(NewFolder()).ApplicationComponentsVM;
			foreach (string name in new[] { "a.exe", "b.exe", "c.exe" })
				components.OtherComponents.Add(new OtherComponentsVM(name));
			components.SelectedComponent = 0;
			Assert.False(components.CanMoveUp);
			Assert.True(components.CanMoveDown);
			components.MoveComponentDownCmd.Execute(null);
			components.SelectedComponent = 2;
			Assert.False(components.CanMoveDown);
			components.MoveComponentUpCmd.Execute(null);
			components.RemoveSelectedComponentCmd.Execute(null);
			Assert.Equal(new[] { "b.exe", "c.exe" }, components.OtherComponents.Select(c => c.ComponentName));
		}
	}
}
