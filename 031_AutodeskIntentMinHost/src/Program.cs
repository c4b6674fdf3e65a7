/*
 * Entry point of the host. It parses the command line and starts the Intent session and its search
 * path. It then either runs the main window or, in console mode, loads a model (or creates one for
 * a named root design) and prints the value of one expression. CheckArgs fills static properties
 * such as ModelFileName, RootDesignName and ExpressionToEvaluate; when it fails, it leaves a
 * message in ErrorMsg, which Usage prints before the help text. Options is a lazily created shared
 * instance, and the command-line search paths are merged into it before the session's search path
 * is built.
 */
using System;
using System.Globalization;

using System.IO;

using System.Reflection;
using Autodesk.Intent.Common.UI.Controls;
using Autodesk.Intent.Common.UI.Config;

using System.Collections.Generic;
using Autodesk.Intent.Common.UI.Dialogs;

using System.Windows.Forms;

using Autodesk.Intent.MinHost.Properties;




namespace Autodesk.Intent.MinHost {

	internal static class Program {

		/// <summary>
		/// Created on first access and shared by the whole program, including OptionsCommand and
		/// IntentConnect.UpdateSearchPath.
		/// </summary>
		public static Options Options
		{
			get {
				if (_Options == null) {
					_Options = new Options();
				}

				return _Options;
			}
		}

		static Options _Options;

		static bool UIMode
		{
			get;
			set;
		}

		static string ModelFileName
		{
			get;
			set;
		}

		static string ErrorMsg
		{
			get;
			set;
		}

		static string ExpressionToEvaluate
		{
			get;
			set;
		}

		public static string RootDesignName
		{
			get;
			set;
		}

		static List<string> _searchPath;
		/// <summary>
		/// On first use, copies the configured Options.SearchPath. Directories added by -path
		/// therefore come after the configured ones when Main writes the list back.
		/// </summary>
		static List<string> SearchPath
		{
			get
			{
				if (_searchPath == null)
				{
					_searchPath = new List<string>();
					foreach (string p in Options.SearchPath)
					{
						_searchPath.Add(p);
					}
				}
				return _searchPath;
			}
		}

		[STAThread]
		static void Main(string[] args)
		{
			// ShortExeName, the assembly's simple name, becomes the product id before any argument
			// is parsed.
			Settings.SetProductId(ShortExeName);

			if (!CheckArgs(args)) {
				Usage();
				return;
			}

			try {
				IntentConnect.Setup();
				IntentConnect.InitializeIntentAPI();

				// Runs after the session is initialized. UpdateSearchPath reads
				// Options.SearchPath, so the merged list has to be stored first.
				Options.SearchPath = SearchPath.ToArray();
				IntentConnect.UpdateSearchPath();
			} catch (IntentException ex) {
				Console.WriteLine(ex.Message);
				return;
			} catch (InvalidOperationException ex) {
				Console.WriteLine(ex.Message);
				return;
            } catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return;
            }

            Options.ModelFileName = ModelFileName;
			Options.ExpressionToEvaluate = ExpressionToEvaluate;

			if (UIMode) {
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				Application.Run(new MainWindow(UIMode));
			} else {
				try {
					// A model file takes precedence here, but CheckArgs already rejects giving
					// both a model and a design.
					if (!string.IsNullOrEmpty(ModelFileName)) {
						IntentConnect.LoadModel(ModelFileName);
						IntentConnect.EvaluateExpression(ExpressionToEvaluate);
					} else if (!string.IsNullOrEmpty(RootDesignName)) {
						IntentConnect.NewModel();
						IntentConnect.ChangeRootDesign(RootDesignName);
						IntentConnect.EvaluateExpression(ExpressionToEvaluate);
					}
				} catch (IntentException ex) {
					Console.WriteLine(ex.Message);
					return;
				}
			}

			IntentConnect.DeinitIntentAPI();
		}


		/// <summary>
		/// Accepts the switch name after a hyphen, an en dash or a slash, ignoring case; "-M", "–m"
		/// and "/m" all match "m".
		/// </summary>
		static bool CheckSwitch(string arg, string switchName) {
			if (String.Equals(arg, "-" + switchName, StringComparison.CurrentCultureIgnoreCase))
				return true;
			if (String.Equals(arg, "–" + switchName, StringComparison.CurrentCultureIgnoreCase))
				return true;
			if (String.Equals(arg, "/" + switchName, StringComparison.CurrentCultureIgnoreCase))
				return true;
			return false;
		}

		/// <summary>
		/// Turns single quotes into double quotes, then collapses each doubled double quote into
		/// one. For example, 'a b' becomes "a b", and a''b becomes a""b and then a"b.
		/// </summary>
		static string GetArg(string[] args, int index)
		{
			string arg = args[index];
			arg = arg.Replace("'", "\"");
			arg = arg.Replace("\"\"", "\"");
			return arg;
		}

		/// <summary>
		/// Returns true with UIMode set when there are no arguments. Otherwise, each switch that
		/// takes a value consumes the next argument, and a repeated -m, -d or -eval or an unknown
		/// argument fails. After the loop, exactly one of model file and root design must be given,
		/// along with an expression, even when -ui is present. Every false result sets ErrorMsg
		/// except -?, which only leads to usage.
		/// </summary>
		static bool CheckArgs(string[] args) {

			if (args.Length == 0) {
				UIMode = true;
				return true;
			}

			for (int i = 0; i < args.Length; ++i)
			{
				string arg = GetArg(args, i);

				if (CheckSwitch(arg, "?"))
				{
					return false;
				}
				
				if (CheckSwitch(arg, "m"))
				{
					if (!string.IsNullOrEmpty(ModelFileName))
					{
						ErrorMsg = Resources.ModelHasBeenAlreadySpecified;
						return false;
					}
					
					// The value must name an existing file; a missing value or a missing file
					// fails parsing.
					if (i+1 < args.Length)
					{
						i++;
						ModelFileName = GetArg(args, i);

						if (!File.Exists(ModelFileName))
						{
							ErrorMsg = string.Format(CultureInfo.CurrentUICulture, Resources.File0DoesNotExist, GetArg(args, i));
							return false;
						}
					}
					else
					{
						ErrorMsg = Resources.ExpectedModelNameForMArgument;
						return false;
					}
				}
				else if (CheckSwitch(arg, "path"))
				{
					if (i+1 < args.Length) {
						i++;

						// Only existing directories are added; any other path ends parsing with an
						// error.
						if (Directory.Exists(GetArg(args, i)))
						{
							SearchPath.Add(GetArg(args, i));
						}
						else
						{
							ErrorMsg = string.Format(CultureInfo.CurrentUICulture, Resources.Directory0DoesNotExist1, GetArg(args, i), GetArg(args, i));
							return false;
						}
					} else {
						ErrorMsg = Resources.ExpectedPathNameForPArgument;
						return false;
					}
				}
				else if (CheckSwitch(arg, "d"))
				{
					if (!string.IsNullOrEmpty(RootDesignName)) {
						ErrorMsg = Resources.DesignNameHasBeenAlreadySpecified;
						return false;
					}

					if (i+1 < args.Length)
					{
						i++;
						RootDesignName = GetArg(args, i);
					}
					else
					{
						ErrorMsg = Resources.DesignNameWasNotSpecified;
						return false;
					}
				}
				else if (CheckSwitch(arg, "eval"))
				{
					if (!string.IsNullOrEmpty(ExpressionToEvaluate))
					{
						ErrorMsg = Resources.ExpressionHasBeenAlreadySpecified;
						return false;
					}

					if (i+1 < args.Length) {
						i++;
						ExpressionToEvaluate = GetArg(args, i);
					} else {
						ErrorMsg = Resources.ExpectedExpressionForEvalArgument;
						return false;
					}
				}
				else if (CheckSwitch(arg, "ui"))
				{
					UIMode = true;
				}
				else
				{
					ErrorMsg = String.Format(CultureInfo.CurrentUICulture, Resources.WrongArgument0, arg);
					return false;
				}
			}

			if (!String.IsNullOrEmpty(ModelFileName))
			{
				if (!String.IsNullOrEmpty(RootDesignName)) {
					ErrorMsg = Resources.BothModelAndRootDesignWereSpecified;
					return false;
				}
			} else {
				if (String.IsNullOrEmpty(RootDesignName)) {
					ErrorMsg = Resources.ModelNameWasNotSpecified;
					return false;
				}
			}

			if (String.IsNullOrEmpty(ExpressionToEvaluate)) {
				ErrorMsg = Resources.ExpressionNameWasNotSpecified;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Prints ErrorMsg first when it is set, then the usage forms. The two full forms share the
		/// same b to e lines and differ only in their first line.
		/// </summary>
		static void Usage() {

			if (!string.IsNullOrEmpty(ErrorMsg))
			{
				Console.WriteLine(ErrorMsg);
				Console.WriteLine();
			}

			string exeName = ShortExeName;
			Console.WriteLine(Resources.Usage);
			Console.WriteLine(exeName);
			Console.WriteLine("\t" + Resources.Usage_1);
			Console.WriteLine();

			Console.WriteLine(Resources.UsageQ, exeName);
			Console.WriteLine("\t" + Resources.UsageQ_1);
			Console.WriteLine();

			Console.WriteLine(Resources.UsageFull, exeName);
			Console.WriteLine("\t" + Resources.UsageFull_1a);
			Console.WriteLine("\t" + Resources.UsageFull_1b);
			Console.WriteLine("\t" + Resources.UsageFull_1c);
			Console.WriteLine("\t" + Resources.UsageFull_1d);
			Console.WriteLine("\t" + Resources.UsageFull_1e);
			Console.WriteLine();

			Console.WriteLine(Resources.UsageFull1, exeName);
			Console.WriteLine("\t" + Resources.UsageFull_2a);
			Console.WriteLine("\t" + Resources.UsageFull_1b);
			Console.WriteLine("\t" + Resources.UsageFull_1c);
			Console.WriteLine("\t" + Resources.UsageFull_1d);
			Console.WriteLine("\t" + Resources.UsageFull_1e);
			Console.WriteLine();
		}

		/// <summary>
		/// The executing assembly's simple name, used as the product id and in the usage text.
		/// </summary>
		static string ShortExeName
		{
			get
			{
				Assembly asm = Assembly.GetExecutingAssembly();
				return asm.GetName().Name;
			}
		}

	}
}
