/*
 * Static glue between the host program and the Intent session. It installs callbacks for the
 * shared model updater and design tree, starts and ends the session, and loads or creates models.
 * It also sets the root design, evaluates expressions and builds the library search path. Program
 * calls Setup before InitializeIntentAPI and calls DeinitIntentAPI last, while the commands use
 * MsgBox and ShowLastErrorAndSuspend to report errors. The callbacks it installs are empty or
 * accept everything.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Text;
using System.IO;
using Autodesk.Intent.HostServices;
using Autodesk.Intent.Common.UI.Controls;
using Autodesk.Intent.Common.UI.Config;
using Autodesk.Intent.MinHost.Commands;
using Autodesk.Intent.Common.UI.Dialogs;
using Autodesk.Intent.Common.UI;
using Autodesk.Intent.MinHost.Properties;

namespace Autodesk.Intent.MinHost {

	internal static class IntentConnect {

		public static void Setup()
		{
			IntentModelUpdater.Instance = new IntentModelUpdater(
				new ValidateRootDesignHandler(ValidateRootDesign),
				ShowLastErrorAndSuspend,
				EnableDisableButtons,
				UpdateIntentBrowser );
			IntentModelUpdater.Instance.SetModelUpdatesEnabled(false, false);

			TreeDesigns.PopulateDesignFilter = new Predicate<Design>(IsValidRootDesign);
			TreeDesigns.ProjectLibraries = new LibraryDefinitionCollectionGetter(GetProjectLibraries);
		}

		public static void InitializeIntentAPI()
		{
			IntentSession.Initialize(new MinHostInfo());
		}

		public static void DeinitIntentAPI()
		{
			// ModelLibrary is deleted only while a session exists; the session is de-initialized
			// in either case.
			if (IntentSession.Established)
			{
				ModelLibrary.Delete();
			}
			IntentSession.DeInitialize();
		}

		public static void NewModel()
		{
			ModelLibrary.Delete();
			IntentAPI.Instance.ActiveModel.Reset();
			// The starting model comes from an embedded resource decoded as UTF-8, whereas
			// LoadModel reads files with Encoding.Default.
			string model = System.Text.Encoding.UTF8.GetString(Autodesk.Intent.MinHost.Properties.Resources.NewModel);
			IntentAPI.Instance.ActiveModel.LoadFromString(model);
		}

		public static void LoadModel(string fileName)
		{
			FileInfo info = new FileInfo(fileName);
			// The model library is created in the model file's folder before the active model is
			// reset and loaded.
			ModelLibrary.Create(info.DirectoryName);

			IntentAPI.Instance.ActiveModel.Reset();

			string model = File.ReadAllText(fileName, System.Text.Encoding.Default);
			try
			{
				IntentAPI.Instance.ActiveModel.LoadFromString(model);
			}
			catch (IntentException ex)
			{
				// Attaches the file name as context and rethrows the same exception with its
				// original stack.
				ex.Context = "loading " + fileName;
				throw;
			}
		}

		public static void ChangeRootDesign(string designName)
		{
			// Existing dynamic rules on the active root are removed first. Then a child named Root
			// is added to the project part's rules, with a Design parameter whose source is a
			// colon plus the name, so "Box" becomes ":Box".
			IntentAPI.Instance.ActiveRoot.DeleteDynamicRules(true, true);

			// Create new dynamic rules
			Parameters p = new Parameters();
			p.Add("Design", new Source(":" + designName));
			IntentAPI.Instance.ActiveModel.ProjectPart.GetDynamicRules().AddChild("Root", p);
		}

		/// <summary>
		/// Evaluates against the active root and prints the formula form of the result. A null or
		/// empty expression does nothing, and only IntentException is caught and printed.
		/// </summary>
		public static void EvaluateExpression(string expression)
		{
			if (!String.IsNullOrEmpty(expression))
			{
				try
				{
					Value val = IntentAPI.Instance.ActiveRoot.EvaluateExpression(new Source(expression));
					string ret = val.ToFormula();
					Console.WriteLine(ret);
				}
				catch (IntentException ex)
				{
					Console.WriteLine(ex.Message);
				}
			}
		}

		/// <summary>
		/// Library names are numbered from 0, or from 1 when a model library exists. For example,
		/// with a model library and two paths the names are MhLibrary_1 and MhLibrary_2. The model
		/// library is passed to Update separately from the new libraries.
		/// </summary>
		public static void UpdateSearchPath()
		{
			int counter = 0;

			SearchPath searchPath = IntentAPI.Instance.SearchPath;
			List<Library> libraries = new List<Library>();
			if (searchPath.ModelLibrary != null)
			{
				++counter;
			}
			foreach (string path in Program.Options.SearchPath)
			{
				string libName = String.Format(CultureInfo.InvariantCulture, "{0}_{1}", "MhLibrary", counter);
				libraries.Add(searchPath.AddSearchedTextLibrary(libName, libName, path));
				++counter;
			}
			searchPath.Update(searchPath.ModelLibrary, libraries);
		}

		/// <summary>
		/// Accepts every design, so the design tree filter hides none.
		/// </summary>
		internal static bool IsValidRootDesign(Design systemDesign)
		{
			return true;
		}

		internal static LibraryDefinitionCollection GetProjectLibraries()
		{
			return new LibraryDefinitionCollection();
		}

		static void ValidateRootDesign(Design des, bool designEditorRequest)
		{
		}

		public static void MsgBox(string text)
		{
			MessageBox.Show(text, Resources.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void ShowLastErrorAndSuspend(object obj)
		{
			// The button choice returned by ShowLastError is discarded.
			ShowLastError(obj, IntentErrorDialog.ButtonOptions.Ignore | IntentErrorDialog.ButtonOptions.Debug);
		}

		internal static IntentErrorDialog.ButtonOptions ShowLastError(object obj, IntentErrorDialog.ButtonOptions options)
		{
			return showLastError.Show(obj, options);
		}

		/// <summary>
		/// Wires the shared error-dialog helper to the empty activate, refresh and suspend handlers
		/// below.
		/// </summary>
		static ShowLastError showLastError = new ShowLastError(IntentBrowserActivate, UpdateIntentBrowser, Suspend);

		internal static void EnableDisableButtons()
		{

		}

		public static void UpdateIntentBrowser()
		{
		}

		private static void IntentBrowserActivate()
		{ }

		private static void Suspend(IntentErrorDialog dlg)
		{ }

	}
}
