using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using Autodesk.Intent;
using Xunit;

namespace Intent.Tests
{
	/// <summary>MinHost's (031) argument rules, through its own Program.CheckArgs.</summary>
	public class MinHostTests
	{
		static readonly Assembly MinHost = Assembly.Load("MinHost");
		static readonly Type Program = MinHost.GetType("Autodesk.Intent.MinHost.Program", true);
		static readonly Type Resources = MinHost.GetType("Autodesk.Intent.MinHost.Properties.Resources", true);
		const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		static object Get(string name)
		{
			return Program.GetProperty(name, Static).GetValue(null, null);
		}

		static string Text(string name, params object[] args)
		{
			string text = (string)Resources.GetProperty(name, Static).GetValue(null, null);
			return args.Length == 0 ? text : string.Format(CultureInfo.CurrentUICulture, text, args);
		}

		/// <summary>Runs CheckArgs on a fresh state (the switches are kept in static properties).</summary>
		static bool Check(params string[] args)
		{
			if (Settings.ProductId == null)
				Settings.SetProductId("MinHost");
			foreach (string name in new[] { "UIMode", "ModelFileName", "ErrorMsg", "ExpressionToEvaluate", "RootDesignName" })
			{
				PropertyInfo property = Program.GetProperty(name, Static);
				property.SetValue(null, property.PropertyType == typeof(bool) ? (object)false : null, null);
			}
			Program.GetField("_searchPath", Static).SetValue(null, null);
			return (bool)Program.GetMethod("CheckArgs", Static).Invoke(null, new object[] { args });
		}

		static string NewModelFile()
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "'! Intent Language(tm) 3.0\r\nNode\r\nEnd Node\r\n");
			return file;
		}

		[Fact]
		public void NoArgumentsOpensTheWindow()
		{
			Assert.True(Check());
			Assert.True((bool)Get("UIMode"));
		}

		[Fact]
		public void HelpShowsUsageWithoutError()
		{
			Assert.False(Check("-?"));
			Assert.Null(Get("ErrorMsg"));
		}

		[Fact]
		public void ReportsEachError()
		{
			string model = NewModelFile();
			string missing = model + ".none";
			string dir = Path.GetTempPath();
			var cases = new[]
			{
				Tuple.Create(new[] { "-m" }, Text("ExpectedModelNameForMArgument")),
				Tuple.Create(new[] { "-m", missing }, Text("File0DoesNotExist", missing)),
				Tuple.Create(new[] { "-m", model, "-m", model }, Text("ModelHasBeenAlreadySpecified")),
				Tuple.Create(new[] { "-path" }, Text("ExpectedPathNameForPArgument")),
				Tuple.Create(new[] { "-path", missing }, Text("Directory0DoesNotExist1", missing, missing)),
				Tuple.Create(new[] { "-d" }, Text("DesignNameWasNotSpecified")),
				Tuple.Create(new[] { "-d", "A", "-d", "B" }, Text("DesignNameHasBeenAlreadySpecified")),
				Tuple.Create(new[] { "-eval" }, Text("ExpectedExpressionForEvalArgument")),
				Tuple.Create(new[] { "-eval", "1", "-eval", "2" }, Text("ExpressionHasBeenAlreadySpecified")),
				Tuple.Create(new[] { "-model", model }, Text("WrongArgument0", "-model")),
				Tuple.Create(new[] { "-m", model, "-d", "A", "-eval", "1" }, Text("BothModelAndRootDesignWereSpecified")),
				Tuple.Create(new[] { "-eval", "1", "-path", dir }, Text("ModelNameWasNotSpecified")),
				Tuple.Create(new[] { "-d", "A", "-ui" }, Text("ExpressionNameWasNotSpecified")),
			};
			foreach (var c in cases)
			{
				Assert.False(Check(c.Item1), string.Join(" ", c.Item1));
				Assert.Equal(c.Item2, Get("ErrorMsg"));
			}
		}

		[Fact]
		public void AcceptsAValidSet()
		{
			string model = NewModelFile();
			Assert.True(Check("-m", model, "-eval", "Root.x"));
			Assert.Equal(model, Get("ModelFileName"));
			Assert.Equal("Root.x", Get("ExpressionToEvaluate"));
			Assert.False((bool)Get("UIMode"));

			// '/', the en dash and any case name a switch; quotes are rewritten.
			Assert.True(Check("/D", "Box", "–EVAL", "'a'", "-path", Path.GetTempPath(), "-ui"));
			Assert.Equal("Box", Get("RootDesignName"));
			Assert.Equal("\"a\"", Get("ExpressionToEvaluate"));
			Assert.True((bool)Get("UIMode"));
		}

		[Fact]
		public void ProgramPrintsTheErrorThenTheUsage()
		{
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MinHost.exe");
			Func<string, string> run = args =>
			{
				var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = true };
				using (var p = Process.Start(info))
				{
					string output = p.StandardOutput.ReadToEnd();
					p.WaitForExit();
					return output;
				}
			};
			// A wrong argument prints its error, then the usage.
			string output = run("-bad").Replace("\r\n", "\n").Replace(Environment.NewLine, "\n");
			Assert.StartsWith(Text("WrongArgument0", "-bad") + "\n\n" + Text("Usage"), output);
		}
	}
}
