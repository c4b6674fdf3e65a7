using System;
using System.Diagnostics;
using System.IO;
using Autodesk.Intent;
using Xunit;

namespace Intent.Tests
{
	/// <summary>MakeIKB (012) run as a process, and the binary library it writes loaded by the engine.</summary>
	[Collection("Engine")]
	public class MakeIkbTests
	{
		/// <summary>A library folder of two designs and a function.</summary>
		static string Library()
		{
			string folder = Path.Combine(Path.GetTempPath(), "MakeIkbTests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "box.iks"), "'! Intent Language(tm) 3.0\r\n" +
				"Design Box : BasePart\r\n" +
				"  Parameter Rule width As Number = 2\r\n" +
				"  Rule area As Number = width * width\r\n" +
				"  Rule doubled As Number = twice(area)\r\n" +
				"  Child lid As :Lid\r\n" +
				"    size = area\r\n" +
				"  End Child\r\n" +
				"End Design\r\n");
			File.WriteAllText(Path.Combine(folder, "lid.iks"), "'! Intent Language(tm) 3.0\r\n" +
				"Design Lid : BasePart\r\n" +
				"  Parameter Rule size As Number = 1\r\n" +
				"  Rule up As Number = Parent.width + size\r\n" +
				"End Design\r\n");
			File.WriteAllText(Path.Combine(folder, "twice.iks"), "'! Intent Language(tm) 3.0\r\n" +
				"Function twice(x As Number, Optional times As Integer = 2) As Number\r\n" +
				"  Return x * times\r\n" +
				"End Function\r\n");
			return folder;
		}

		static string MakeIkb(params string[] args)
		{
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MakeIKB.exe");
			var info = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + string.Join("\" \"", args) + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
			using (var p = Process.Start(info))
			{
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output;
			}
		}

		[Fact]
		public void WritesABinaryLibraryThatTheEngineLoadsWithOrWithoutSource()
		{
			string library = Library();
			foreach (string source in new[] { "none", "all" })
				using (EngineSession session = new EngineSession())
				{
					string ikb = Path.Combine(session.Folder, "shapes.ikb");
					string output = MakeIkb(ikb, "/l", library, "/source", source);
					Assert.Contains("Loading Designs ...\n\tLid\n\tBox\nLoading Functions ...\n\ttwice", output.Replace("\r\n", "\n"));
					Assert.EndsWith("...done", output.TrimEnd());

					// The .ikb alone in a library folder serves its designs and functions.
					session.AddLibrary();
					session.Api.ActiveModel.LoadFromString(EngineSession.BoxModel);
					Part root = session.Api.ActiveRoot;
					Assert.Equal(18.0, (double)root["doubled"]);
					Assert.Equal(15.0, (double)root.EvaluateExpression(new Source("lid.up + twice(1, times := 3)")));
					Design box = session.Api.GetDesign("Box");
					Assert.True(box.IsBinary);
					Assert.True(session.Api.GetFunction("twice").IsBinary);
					Assert.Equal(ikb, box.LoadPath);

					// Only with source does the design carry its rules' text.
					Assert.Equal(source == "all", box.Source.ToString().Contains("Rule area As Number = width * width"));
				}
			Directory.Delete(library, true);
		}

		[Fact]
		public void ReportsArgumentErrors()
		{
			string library = Library();
			string output = Path.Combine(library, "out");
			var cases = new[]
			{
				Tuple.Create(new[] { output + ".txt" }, "Invalid extension for an IKB file"),
				Tuple.Create(new[] { library }, "A directory is an invalid target for an IKB file"),
				Tuple.Create(new[] { Path.Combine(library, "box.iks", "out.ikb") }, "** Invalid argument(s) provided: "),
				Tuple.Create(new[] { output, "/l", library, "/bogus" }, "** Invalid argument(s) provided: /bogus"),
				Tuple.Create(new[] { output, "/l" }, "** Invalid argument(s) provided: "),
				Tuple.Create(new[] { output, "/host", "Mars" }, "Host should be Inventor, AutoCAD, or None"),
				Tuple.Create(new[] { output, "/l", output + "_none" }, "The directory or library " + output + "_none does not exist"),
			};
			foreach (var c in cases)
			{
				string printed = MakeIkb(c.Item1);
				Assert.Contains(c.Item2, printed);
				Assert.Contains("Usage: MakeIKB <outpath> [/options]", printed);
				Assert.EndsWith("Exiting ...", printed.TrimEnd());
			}
			Assert.False(File.Exists(output + ".ikb"));
			Directory.Delete(library, true);
		}
	}
}
