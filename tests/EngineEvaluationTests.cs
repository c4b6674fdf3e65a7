using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Autodesk.Intent;
using Xunit;

namespace Intent.Tests
{
	/// <summary>The engine's second half: parts, rule values through the slots, and model files.</summary>
	[Collection("Engine")]
	public class EngineEvaluationTests
	{
		const string Box =
			"Design Box : BasePart\r\n" +
			"  Parameter Rule width As Number = 2\r\n" +
			"  Parameter Rule count As Integer = 3\r\n" +
			"  Rule area As Number = width * width\r\n" +
			"  Rule label As String = \"box of \" & count\r\n" +
			"  Rule twiceArea As Number = twice(area)\r\n" +
			"  Child lid As :Lid, Quantity = count\r\n" +
			"    size = width * Child.index\r\n" +
			"  End Child\r\n" +
			"  Child top As :Lid\r\n" +
			"    size = area\r\n" +
			"  End Child\r\n" +
			"  Method grow(d As Number, Optional times As Integer = 1) As Number\r\n" +
			"    Dim total As Number = width\r\n" +
			"    For i = 1 To times\r\n" +
			"      total = total + d\r\n" +
			"    Next\r\n" +
			"    Return total\r\n" +
			"  End Method\r\n" +
			"  Rule grown As Number = grow(3, times := 2)\r\n" +
			"  Rule a As Number = b + 1\r\n" +
			"  Rule b As Number = a + 1\r\n" +
			"  Rule bad As Number = label\r\n" +
			"End Design\r\n" +
			"\r\n" +
			"Design Lid : BasePart\r\n" +
			"  Parameter Rule size As Number = 1\r\n" +
			"  Rule up As Number = Parent.width + size\r\n" +
			"  Rule rootLabel As String = Root.label\r\n" +
			"End Design\r\n" +
			"\r\n" +
			"Function twice(x As Number) As Number\r\n" +
			"  Return x * 2\r\n" +
			"End Function\r\n";

		static EngineSession BoxSession()
		{
			return EngineSession.WithBoxModel(Box);
		}

		static Autodesk.Intent.Value Eval(EngineSession session, string expression)
		{
			return session.Api.ActiveRoot.EvaluateExpression(new Source(expression));
		}

		[Fact]
		public void ValuesAreCachedAndDependentsUnbound()
		{
			using (EngineSession session = BoxSession())
			{
				Part root = session.Api.ActiveRoot;
				Assert.Equal("Box", root.Design.Name);
				Assert.Equal(9.0, (double)root["area"]);
				Assert.True(root.IsBound("area"));
				Assert.Equal(9.0, (double)root.GetBoundValue("area"));
				Assert.Contains("%%project.Root.area", root.Dependents("width").Select(r => r.ToString()));

				root.SetRuleValue("width", new Autodesk.Intent.Value(4.0));
				Assert.False(root.IsBound("area"));
				Assert.Equal(16.0, (double)root["area"]);
				Assert.Equal(16.0, (double)Eval(session, "top.size"));
				root.Unbind("area");
				Assert.False(root.IsBound("area"));
			}
		}

		[Fact]
		public void ChildListsMakePartsWithTheirParameters()
		{
			using (EngineSession session = BoxSession())
			{
				Part root = session.Api.ActiveRoot;
				Assert.True(root.MayHaveChildren);
				Assert.Equal(new[] { "%%project.Root.lid_1", "%%project.Root.lid_2", "%%project.Root.lid_3", "%%project.Root.top" },
					root.GetChildren().Select(p => p.ToString()).ToArray());
				Assert.Equal(6.0, (double)Eval(session, "lid_2.size"));
				Assert.Equal(3, ((Autodesk.Intent.Value[])root["lid"]).Length);
				Assert.Equal("Lid", new Part(new RefChain("%%project.Root.lid_3")).Design.Name);

				root.SetRuleValue("count", new Autodesk.Intent.Value(2));
				Assert.Equal(2, ((Autodesk.Intent.Value[])root["lid"]).Length);
				Assert.Equal(3, root.GetChildren().Count());
				Assert.Equal("No such rule.", Assert.Throws<KernelException>(() => new Part(new RefChain("%%project.Root.lid_3")).Design).Message);
			}
		}

		[Fact]
		public void ReferenceChainsFollowParentAndRoot()
		{
			using (EngineSession session = BoxSession())
			{
				Assert.Equal(9.0, (double)Eval(session, "lid_2.up"));
				Assert.Equal("\"box of 3\"", Eval(session, "lid_1.rootLabel").ToFormula());
				Assert.Equal("%%project.Root", Eval(session, "lid_1.Parent").ToString());
				Assert.Equal("%%project.Root", Eval(session, "top.Root").ToString());
				Part lid = (Part)Eval(session, "lid_1");
				Assert.Equal("%%project.Root", lid.Parent.ToString());
				// A chain built on an empty one leaves the next empty chain empty.
				RefChain chain = RefChain.Empty.ButLast;
				chain.Append("Root");
				Assert.Equal(0, RefChain.Empty.Count);
			}
		}

		[Fact]
		public void CircularReferenceIsReported()
		{
			using (EngineSession session = BoxSession())
			{
				CircularReferenceException error = Assert.Throws<CircularReferenceException>(() => Eval(session, "a"));
				Assert.Contains("Circular reference", error.Message);
				Assert.Contains("%%project.Root.a", error.Message);
				Assert.Equal(3.0, (double)Eval(session, "width"));
			}
		}

		[Fact]
		public void TypeErrorIsReportedWithRuleAndPart()
		{
			using (EngineSession session = BoxSession())
			{
				EvaluatorException error = Assert.Throws<EvaluatorException>(() => Eval(session, "bad"));
				Assert.Contains("Rule \"bad\" of %%project.Root", error.Message);
				Assert.Contains("Type mismatch", error.Message);
				Assert.Contains("Type mismatch", Assert.Throws<EvaluatorException>(() => Eval(session, "width + \"x\"")).Message);
			}
		}

		[Fact]
		public void FunctionsAndMethodsTakeArguments()
		{
			using (EngineSession session = BoxSession())
			{
				Assert.Equal(18.0, (double)Eval(session, "twiceArea"));
				Assert.Equal(9.0, (double)Eval(session, "grown"));
				Assert.Equal(4.0, (double)Eval(session, "grow(1)"));
				Assert.Equal(10.0, (double)Eval(session, "twice(x := 5)"));
				Assert.Equal("{1, :a, \"s\", True, NoValue}", "{" + string.Join(", ", ((Autodesk.Intent.Value[])Eval(session, "{1, :a, \"s\", True, NoValue}")).Select(v => v.ToFormula())) + "}");
				Assert.Equal(2, (int)Eval(session, "(If width > 2 Then 2 Else 1)"));
				Assert.Equal(31, (int)Eval(session, "&H1F"));
			}
		}

		[Fact]
		public void LoopExpressionsGatherAndReturn()
		{
			using (EngineSession session = BoxSession())
			{
				Assert.Equal(new[] { 1, 4, 9 }, ((Autodesk.Intent.Value[])Eval(session, "%%loop { %%for i %%from 1 %%to count %%collect i * i }")).Select(v => (int)v));
				Assert.Equal(10, (int)Eval(session, "%%loop { %%for i %%from 1 %%sum i %%into s %%if s > 6 %%return s }"));
				Assert.Equal(14.0, (double)Eval(session, "%%loop { %%for x %%in {1, 2} %%sum x * width %%into s %%return %%is s + 5 }"));
			}
		}

		[Fact]
		public void ModelFileSetsRulesOfNamedParts()
		{
			using (EngineSession session = new EngineSession("box.iks", Box))
			{
				session.AddLibrary();
				Model model = session.Api.ActiveModel;
				model.LoadFromString(EngineSession.BoxModel + "Node Root\r\n  Rule count As Integer = 1\r\nEnd Node\r\nNode Root.lid_1\r\n  Rule size As Number = 10\r\nEnd Node\r\n");
				Assert.Single((Autodesk.Intent.Value[])session.Api.ActiveRoot["lid"]);
				Assert.Equal(13.0, (double)Eval(session, "lid_1.up"));
				Assert.Contains("Rule count As Integer = 1", session.Api.ActiveRoot.ExportDynamicRules().ToString());

				model.Reset();
				Assert.True(model.IsEmpty);
				model.LoadFromString(EngineSession.BoxModel);
				Assert.Equal(3, ((Autodesk.Intent.Value[])session.Api.ActiveRoot["lid"]).Length);
			}
		}

		/// <summary>Runs MinHost's console form in a folder with the library (lib) and a model file (model.ikm of the given width).</summary>
		static string MinHost(string folder, double width, string args)
		{
			Directory.CreateDirectory(Path.Combine(folder, "lib"));
			Directory.CreateDirectory(Path.Combine(folder, "model"));
			File.WriteAllText(Path.Combine(folder, "lib", "box.iks"), "'! Intent Language(tm) 3.0\r\n" + Box);
			File.WriteAllText(Path.Combine(folder, "model", "model.ikm"), EngineSession.BoxModel.Replace("width = 3", "width = " + width));
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MinHost.exe");
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args.Replace("$", folder)) { UseShellExecute = false, RedirectStandardOutput = true };
			using (Process process = Process.Start(info))
			{
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output.Trim();
			}
		}

		[Fact]
		public void MinHostPrintsAValueOfAModelFile()
		{
			string folder = Path.Combine(Path.GetTempPath(), "IntentMinHost" + Guid.NewGuid().ToString("N"));
			try
			{
				const string args = "-m \"$/model/model.ikm\" -path \"$/lib\" -eval ";
				Assert.Equal("25.0", MinHost(folder, 5, args + "area"));
				Assert.Equal("15.0", MinHost(folder, 5, args + "lid_2.up"));
				Assert.Equal("\"box of 3!\"", MinHost(folder, 5, args + "\"label & '!'\""));
				Assert.Contains("Type mismatch", MinHost(folder, 5, args + "bad"));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void MinHostPrintsAValueOfADesign()
		{
			string folder = Path.Combine(Path.GetTempPath(), "IntentMinHost" + Guid.NewGuid().ToString("N"));
			try
			{
				Assert.Equal("8.0", MinHost(folder, 5, "-d Box -path \"$/lib\" -eval twiceArea"));
				Assert.Equal("6.0", MinHost(folder, 5, "-d Box -path \"$/lib\" -eval lid_2.up"));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
