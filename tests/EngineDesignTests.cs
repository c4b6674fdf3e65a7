using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Intent;
using Autodesk.Intent.Kernel;
using Xunit;

namespace Intent.Tests
{
	/// <summary>The host a test plays.</summary>
	class TestHostInfo : CADHostInfoBase
	{
		public TestHostInfo()
		{
			Name = "IntentTests";
			Version = new Version(1, 0);
			ProjectLibraryName = "ProjectLib";
		}
	}

	/// <summary>An engine session through the public API, with a folder of source files for a library.</summary>
	sealed class EngineSession : IDisposable
	{
		public readonly IntentAPI Api;
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "IntentTests" + Guid.NewGuid().ToString("N"));

		public EngineSession(params string[] namesAndSources)
		{
			// A host starts the API once per process; the tests start it once per test.
			IntentAPI.Release();
			Settings.SetProductId("IntentTests");
			Directory.CreateDirectory(Folder);
			for (int i = 0; i < namesAndSources.Length; i += 2)
				Write(namesAndSources[i], namesAndSources[i + 1]);
			Api = IntentAPI.Create();
			Api.Initialize(new TestHostInfo());
		}

		public string Write(string file, string source)
		{
			string path = Path.Combine(Folder, file);
			File.WriteAllText(path, "'! Intent Language(tm) 3.0\r\n" + source);
			return path;
		}

		public Library AddLibrary()
		{
			return Api.Libraries.AddSearchedTextLibrary("TestLib", "Test library", Folder);
		}

		/// <summary>A model whose Root is a Box with width 3.</summary>
		public const string BoxModel =
			"'! Intent Language(tm) 3.0\r\n" +
			"Node\r\n" +
			"  Child Root As :Box\r\n" +
			"    width = 3\r\n" +
			"  End Child\r\n" +
			"End Node\r\n";

		/// <summary>A session with the Box source as its library and BoxModel loaded.</summary>
		public static EngineSession WithBoxModel(string boxSource)
		{
			EngineSession session = new EngineSession("box.iks", boxSource);
			session.AddLibrary();
			session.Api.ActiveModel.LoadFromString(BoxModel);
			return session;
		}

		public void Dispose()
		{
			Api.Dispose();
			Directory.Delete(Folder, true);
		}
	}

	/// <summary>
	/// The engine is one per process, and the parser and settings under it are not thread-safe:
	/// the engine's tests run in one collection, apart from the others.
	/// </summary>
	[CollectionDefinition("Engine", DisableParallelization = true)]
	public class EngineCollection
	{
	}

	/// <summary>The engine's first half: host start, libraries, designs and functions.</summary>
	[Collection("Engine")]
	public class EngineDesignTests
	{
		const string Shapes =
			"<%%Category(\"Shapes\")> _\r\n" +
			"Design Shape : BasePart\r\n" +
			"  Parameter Rule width As Number = 2.5 ' wide\r\n" +
			"  Rule color As Name = :Red\r\n" +
			"End Design\r\n" +
			"\r\n" +
			"Design Box : Shape Lidded\r\n" +
			"  <%%Hidden(\"True\")> _\r\n" +
			"  Rule color As Name = :Blue\r\n" +
			"  Uncached Rule area As Number\r\n" +
			"    area = width * width\r\n" +
			"  End Rule\r\n" +
			"  Child lid As :Lidded, Quantity = 2\r\n" +
			"    lidHeight = width * 2\r\n" +
			"  End Child\r\n" +
			"  Method grow(d As Number) As Number\r\n" +
			"    Return width + d\r\n" +
			"  End Method\r\n" +
			"End Design\r\n";

		const string Lidded =
			"Design Lidded\r\n" +
			"  Rule color As Name = :Green\r\n" +
			"  Rule lidHeight As Number = 1\r\n" +
			"End Design\r\n" +
			"\r\n" +
			"Function twice(x As Number, Optional y As Integer = 3) As Number\r\n" +
			"  Return x * y\r\n" +
			"End Function\r\n";

		static string Formula(Design design, string rule)
		{
			return ((BasicRule)design.GetRule(rule)).Formula.ToString();
		}

		[Fact]
		public void HostLooksUpCompilesSavesAndDeletesDesigns()
		{
			using (EngineSession session = new EngineSession("shapes.iks", Shapes, "lidded.iks", Lidded))
			{
				IntentAPI api = session.Api;
				Library library = session.AddLibrary();
				Assert.Equal(new[] { "Shape", "Box", "Lidded" }, library.GetDesigns().Select(d => d.Name).ToArray(), StringComparer.OrdinalIgnoreCase);

				Design box = api.GetDesign("Box");
				Assert.True(box.IsValid);
				Assert.Equal(Path.Combine(session.Folder, "shapes.iks"), box.LoadPath);
				Assert.Equal("TestLib", box.Library.Name);
				Rule[] rules = box.GetAllRules().ToArray();
				Assert.Equal(new[] { "color", "area", "lid", "grow", "width" }, rules.Take(5).Select(r => r.Name).ToArray(), StringComparer.OrdinalIgnoreCase);
				Assert.Equal("Lidded", rules.Single(r => r.Name == "lidHeight").Design.Name);
				Assert.Equal("BasePart", rules.Single(r => r.Name == "Children").Design.Name);
				Assert.Equal(new[] { "BasicRule", "BasicRule", "ChildRule", "MethodRule", "BasicRule" }, rules.Take(5).Select(r => r.GetType().Name).ToArray());
				Assert.Equal(":Blue", Formula(box, "color"));
				Assert.True(box.GetRule("color").IsHidden);
				Assert.Equal("area = width * width", Formula(box, "area"));
				Assert.Equal("2.5", Formula(box, "width"));
				Assert.Equal(Autodesk.Intent.DataType.Number, ((BasicRule)box.GetRule("width")).ReturnType);
				Assert.True(box.GetRule("width").RuleFlags.IsParameter);
				Assert.False(box.GetRule("area").RuleFlags.IsCached);
				Assert.True(box.GetRule("lid").RuleFlags.IsChildList);
				Assert.Equal("width * 2", ((ChildRule)box.GetRule("lid")).Parameters["lidHeight"].Formula.ToString());
				Assert.Equal("Shape", box.GetRule("width").Design.Name);

				api.Compiler.Compile("Design Fresh : Box\r\n  Rule width As Number = 7\r\nEnd Design\r\n");
				Design fresh = api.GetDesign("Fresh");
				Assert.True(fresh.IsModified);
				Assert.Equal("7", Formula(fresh, "width"));
				fresh.Save();
				string file = Path.Combine(session.Folder, "Fresh.iks");
				Assert.Equal("'! Intent Language(tm) 3.0\r\nDesign Fresh : Box\r\n  Rule width As Number = 7\r\nEnd Design\r\n", File.ReadAllText(file));
				Assert.False(fresh.IsModified);
				Assert.Contains("Fresh", library.GetDesigns().Select(d => d.Name));

				fresh.Delete(true);
				Assert.False(File.Exists(file));
				Assert.Null(api.GetDesign("Fresh"));
			}
		}

		[Fact]
		public void HostStartMakesSystemDesignsAndSessionsStartAgain()
		{
			List<string> standard = null;
			EventHandler<Autodesk.Intent.Kernel.StandardLibrariesEventArgs> handler = (sender, e) => standard = e.Libraries;
			DFKWrapper.Host.StandardLibraries += handler;
			using (EngineSession session = new EngineSession())
			{
				DFKWrapper.Host.StandardLibraries -= handler;
				Assert.NotNull(standard);
				Assert.Contains("BasePart", DFKWrapper.AllDesigns);
				Assert.Contains("%%Project", DFKWrapper.AllDesigns);
				Assert.True(DFKWrapper.DesignIsLocked("BasePart"));
				Assert.Same(Engine.World, Engine.Project.Parent);
				Assert.Equal("%%project.Root", lowapi.ListFromTokens(Marshal.ReadInt32(Engine.Root.Handle, 28)).AsString);
				Assert.True(DFKWrapper.DesignIsKindOf("%%Project", new TokenID("BasePart")));
				Assert.Equal("No such design.", Utils.Error_String(2));
				session.AddLibrary();
			}
			using (EngineSession session = new EngineSession())
				Assert.Equal(new[] { "%%System", "UserLib" }, DFKWrapper.AllLibraries);
		}

		/// <summary>As MinHost's IntentConnect sets it: the model library, then a library for each folder, the standard ones last.</summary>
		[Fact]
		public void SearchPathUpdatesKeepTheStandardLibrariesLast()
		{
			using (EngineSession session = new EngineSession())
			{
				SearchPath path = session.Api.SearchPath;
				Func<string, Library> add = name => path.AddSearchedTextLibrary(name, name, session.Folder);
				Assert.False(path.Update(path.ModelLibrary, new[] { add("MhLibrary_0") }));
				add("ProjectLib");
				Assert.True(path.Update(path.ModelLibrary, new[] { add("MhLibrary_1") }));
				Assert.Equal(new[] { "ProjectLib", "MhLibrary_1", "UserLib" }, DFKWrapper.GetLibrarySearchPath());
				Assert.False(path.Update(path.ModelLibrary, new[] { add("MhLibrary_1"), add("MhLibrary_2") }));
				Assert.Equal(new[] { "ProjectLib", "MhLibrary_1", "MhLibrary_2", "UserLib" }, DFKWrapper.GetLibrarySearchPath());
				// Without a model library given, the current one stays; a shorter list drops the libraries left out.
				Assert.True(path.Update(null, new[] { add("MhLibrary_1") }));
				Assert.Equal(new[] { "ProjectLib", "MhLibrary_1", "UserLib" }, DFKWrapper.GetLibrarySearchPath());
			}
		}

		[Fact]
		public void ConfigurationReportNamesLibrariesAndSearchPath()
		{
			using (EngineSession session = new EngineSession())
			{
				session.AddLibrary();
				string report = session.Api.Utilities.ConfigurationReport;
				Assert.Contains("TestLib (Test library): " + session.Folder + Environment.NewLine, report);
				Assert.EndsWith("Search path:" + Environment.NewLine + "  TestLib" + Environment.NewLine + "  UserLib" + Environment.NewLine, report);
			}
		}

		[Fact]
		public void LibrariesAreNamedAndSearchedInOrder()
		{
			using (EngineSession session = new EngineSession("a.iks", "Design Thing\r\n  Rule from As String = \"a\"\r\nEnd Design\r\n"))
			{
				string other = Path.Combine(session.Folder, "other");
				Directory.CreateDirectory(other);
				File.WriteAllText(Path.Combine(other, "b.iks"), "'! Intent Language(tm) 3.0\r\nDesign Thing\r\n  Rule from As String = \"b\"\r\nEnd Design\r\n");
				session.AddLibrary();
				DFKWrapper.CreateTextLibrary("Other", "Other one", other, true, false, "", "");
				Assert.Equal(new[] { "%%System", "UserLib", "TestLib", "Other" }, DFKWrapper.AllLibraries.ToArray(), StringComparer.OrdinalIgnoreCase);
				Assert.Equal(new[] { "TestLib", "UserLib" }, DFKWrapper.GetLibrarySearchPath());
				Assert.True(DFKWrapper.LibraryIsLocked("Other"));
				Assert.Equal("Other one", DFKWrapper.LibraryPrettyName("Other"));
				Assert.Equal(other, DFKWrapper.LibraryLocation("Other"));
				Assert.False(DFKWrapper.LibraryIsInSearchPath("Other"));

				DFKWrapper.SetLibrarySearchPath(new[] { "Other", "TestLib" });
				Assert.Equal("Other", DFKWrapper.LibraryOfDesign("Thing"));
				Assert.Equal("\"b\"", Formula(session.Api.GetDesign("Thing"), "from"));
				Assert.True(DFKWrapper.DesignIsLocked("Thing"));

				// A host that defines its searched libraries again (MinHost's options) gets the new definition.
				DFKWrapper.CreateTextLibrary("Other", "Other again", session.Folder, false, false, "", "");
				Assert.Equal(session.Folder, DFKWrapper.LibraryLocation("Other"));
				Assert.False(DFKWrapper.LibraryIsLocked("Other"));
				Assert.Equal(4, DFKWrapper.AllLibraries.Count);

				DFKWrapper.DeleteLibrary("Other");
				Assert.Equal(new[] { "%%System", "UserLib", "TestLib" }, DFKWrapper.AllLibraries.ToArray(), StringComparer.OrdinalIgnoreCase);
				Assert.Throws<KernelException>(() => DFKWrapper.AddLibrarySearchPath("Other"));
			}
		}

		[Fact]
		public void DesignTreeListsLibraryAndSystemDesigns()
		{
			using (EngineSession session = new EngineSession("shapes.iks", Shapes, "lidded.iks", Lidded))
			{
				session.AddLibrary();
				Assert.Empty(DFKWrapper.ActiveDesignNames("TestLib"));
				// What the add child and root design dialogs list: library designs not loaded yet, and the system designs.
				var designs = Autodesk.Intent.Common.UI.Config.ProjectDesignsFunctionsCollection.Collect(true, null, null, null).Designs;
				var rows = new DesignsEnumerator(designs).GetDataTable(true).Rows.Cast<System.Data.DataRow>();
				Assert.Equal(new[] { "Shape", "Box", "BasePart" }, rows.Select(r => r["Design"] as Design).Where(d => d != null).Select(d => d.Name).ToArray());
				Design basePart = session.Api.GetDesign("BasePart");
				Assert.Equal("%%System", basePart.Library.Name);
				Assert.True(basePart.IsSystem && basePart.IsLocked && basePart.IsRootDesign);
				Assert.False(session.Api.GetDesign("Box").IsSystem);
				Assert.Equal(new[] { "BasePart", "%%Project" }, DFKWrapper.AllDesignNames("%%System"));
				session.Api.Libraries.RescanAll();
			}
		}

		[Fact]
		public void MixinsInheritRulesAndTheEarlierOverrides()
		{
			using (EngineSession session = new EngineSession("shapes.iks", Shapes, "lidded.iks", Lidded))
			{
				session.AddLibrary();
				Assert.Equal(new[] { "Shape", "Lidded" }, DFKWrapper.GetDesignMixins("Box").ToArray(), StringComparer.OrdinalIgnoreCase);
				Assert.True(DFKWrapper.DesignIsKindOf("Box", new TokenID("BasePart")));
				Assert.False(DFKWrapper.DesignIsKindOf("Lidded", new TokenID("Shape")));
				Design box = session.Api.GetDesign("Box");
				Assert.True(box.IsKindOf("Lidded"));
				// The design's own rule beats its mixins', and Shape (first) beats Lidded.
				Assert.Equal("Box", box.GetRule("color").Design.Name);
				DFKWrapper.DeleteDesignRule("Box", "color");
				Assert.Equal(":Red", Formula(box, "color"));
				Assert.Equal("Lidded", box.GetRule("lidHeight").Design.Name);
				Assert.Equal(new[] { "area", "lid", "grow" }, box.GetLocalRules().Select(r => r.Name).ToArray(), StringComparer.OrdinalIgnoreCase);
			}
		}

		[Fact]
		public void DesignThatFailsToCompileReportsErrorAndLine()
		{
			using (EngineSession session = new EngineSession("bad.iks", "Design Bad\r\n  Rule a As Number = 1\r\n\r\n  Rule b As Number = = 2\r\nEnd Design\r\n"))
			{
				ParserException error = Assert.Throws<ParserException>(() =>
					session.Api.Compiler.Compile("Design Worse\r\n  Rule a As Number = 1\r\n  Rule b As = 2\r\nEnd Design\r\n"));
				Assert.Equal(3, error.LineNumber);

				session.AddLibrary();
				Design bad = session.Api.GetDesign("Bad");
				Assert.False(bad.IsValid);
				Assert.True(bad.IsKnownInvalid);
				error = Assert.Throws<ParserException>(() => bad.GetAllRules());
				Assert.Equal(5, error.LineNumber);
				Assert.Contains("Rule b As Number = = 2", bad.Source.Text);

				// Its text is the whole file, so the design editor's save repairs the file.
				bad.Save(new Source(bad.Source.Text.Replace("= = 2", "= 2")));
				Assert.True(session.Api.GetDesign("Bad").IsValid);
				Assert.DoesNotContain("= = 2", File.ReadAllText(Path.Combine(session.Folder, "bad.iks")));
			}
		}

		[Fact]
		public void RescannedLibraryFindsChangedFiles()
		{
			using (EngineSession session = new EngineSession("one.iks", "Design One\r\nEnd Design\r\n"))
			{
				Library library = session.AddLibrary();
				Assert.Null(session.Api.GetDesign("Two"));
				string path = session.Write("one.iks", "<%%Icon(\"two.ico\")> _\r\nDesign Two : One\r\nEnd Design\r\n");
				Assert.Null(session.Api.GetDesign("Two"));
				library.Rescan();
				Assert.Null(session.Api.GetDesign("One"));
				Assert.Equal("two.ico", DFKWrapper.GetAnnotations("Two")["%%Icon"]);
				Assert.Equal(new[] { "One" }, DFKWrapper.GetDesignMixins("Two").ToArray(), StringComparer.OrdinalIgnoreCase);
				Assert.Equal(path, session.Api.GetDesign("Two").LoadPath);
			}
		}

		[Fact]
		public void LockedOrMissingDesignIsRefused()
		{
			using (EngineSession session = new EngineSession("shapes.iks", Shapes, "lidded.iks", Lidded))
			{
				DFKWrapper.CreateTextLibrary("Locked", "Locked", session.Folder, true, false, "", "");
				DFKWrapper.AddLibrarySearchPath("Locked");
				Design box = session.Api.GetDesign("Box");
				Assert.True(box.IsLocked);
				Assert.Throws<KernelException>(() => DFKWrapper.DeleteDesign("Box"));
				Assert.Throws<KernelException>(() => DFKWrapper.SaveDesign("Box", false));
				Assert.Throws<KernelException>(() => DFKWrapper.CompileRule("Box", "x", "Rule x As Number = 1"));
				Assert.Throws<KernelException>(() => DFKWrapper.DeleteDesign("Missing"));
				Assert.Throws<KernelException>(() => DFKWrapper.GetAllDesignRules("Missing"));
				Assert.False(DFKWrapper.HasDesign("Missing"));
			}
		}

		[Fact]
		public void DesignsAreRevertedReloadedRenamedAndSavedAs()
		{
			using (EngineSession session = new EngineSession("shapes.iks", Shapes, "lidded.iks", Lidded))
			{
				session.AddLibrary();
				DfUpdate changes = DFKWrapper.RevertDesignFromString("\r\nDesign Box : Shape\r\n  <%%Hidden(\"True\")> _\r\n  Rule color As Name = :Blue\r\n  Rule extra As Integer = 3\r\nEnd Design\r\n", "Box");
				Assert.Equal(DfUpdate.RuleAdd | DfUpdate.RuleDelete | DfUpdate.MixinDelete, changes);
				Assert.Equal(DfUpdate.DesignRename, DFKWrapper.RevertDesignFromString("Design Other\r\nEnd Design\r\n", "Box"));
				DFKWrapper.CompileRule("Box", "added", "Rule added As String = \"hi\"");
				Assert.Equal(new[] { "color", "extra", "added" }, DFKWrapper.GetAllDesignRules("Box").Take(3).Select(t => t.AsString).ToArray(), StringComparer.OrdinalIgnoreCase);
				Assert.Contains("Rule added As String = \"hi\"", DFKWrapper.GetDesignSource("Box"));

				DFKWrapper.ReloadDesign("Box");
				Assert.Equal("area", DFKWrapper.GetAllDesignRules("Box")[1].AsString);
				Assert.Equal(Shapes.Substring(Shapes.IndexOf("\r\nDesign Box")), DFKWrapper.SourceFromStorage("Box"));

				DFKWrapper.SaveDesignAs("Box", "Crate");
				Assert.Equal(Path.Combine(session.Folder, "Crate.iks"), DFKWrapper.LoadPathOfDesign("Crate"));
				DFKWrapper.RenameDesign("Crate", "Chest");
				Assert.True(DFKWrapper.HasDesign("Chest"));
				DFKWrapper.ForceSaveDesign("Chest", "Design Chest\r\n  Rule a As Number = = 1\r\nEnd Design\r\n");
				Assert.False(DFKWrapper.DesignIsValid("Chest"));
				Assert.Contains("= = 1", File.ReadAllText(Path.Combine(session.Folder, "Chest.iks")));
			}
		}

		[Fact]
		public void FunctionsCompileWithArgumentsAndReturnType()
		{
			using (EngineSession session = new EngineSession("lidded.iks", Lidded))
			{
				session.AddLibrary();
				Function twice = session.Api.GetFunction("twice");
				Assert.True(twice.IsValid);
				Assert.Equal(Autodesk.Intent.DataType.Number, twice.ReturnType);
				Argument[] args = twice.Arguments.ToArray();
				Assert.Equal(new[] { "x", "y" }, args.Select(a => a.Name).ToArray(), StringComparer.OrdinalIgnoreCase);
				Assert.True(args[1].IsOptional);
				Assert.Equal("3", args[1].DefaultFormula.ToString());
				Assert.Equal(Path.Combine(session.Folder, "lidded.iks"), DFKWrapper.LoadPathOfFunction("twice"));

				DFKWrapper.RevertFunctionFromString("twice", "Function twice(x As Number) As Integer\r\n  Return 2\r\nEnd Function\r\n");
				Assert.Equal(Autodesk.Intent.DataType.Integer, twice.ReturnType);
				Assert.True(twice.IsModified);
				DFKWrapper.SaveFunction("twice");
				Assert.Contains("Design Lidded", File.ReadAllText(twice.LoadPath.ToString()));
				Assert.Contains("As Integer", DFKWrapper.FunctionSourceFromStorage("twice"));
				DFKWrapper.DeleteFunction("twice", "TestLib", true);
				Assert.Null(session.Api.GetFunction("twice"));
			}
		}

		/// <summary>A Box whose rules have categories, and parameters with and without a formula.</summary>
		const string Boxes =
			"Design Panel : BasePart\r\n" +
			"  <%%Category(\"Size\")> _\r\n" +
			"  Parameter Rule width As Number = NoValue\r\n" +
			"  <%%Category(\"Look\")> _\r\n" +
			"  Parameter Rule color As Name = :Red\r\n" +
			"  <%%Category(\"Size\")> _\r\n" +
			"  Rule area As Number = width * width\r\n" +
			"End Design\r\n" +
			"\r\n" +
			"<%%Icon(\"box.ico\")> _\r\n" +
			"Design Box : Panel\r\n" +
			"  <%%Category(\"Lid\")> _\r\n" +
			"  Parameter Rule lidHeight As Number = 1\r\n" +
			"End Design\r\n";

		[Fact]
		public void CategoryOrderListsTheRulesCategoriesOwnFirst()
		{
			using (EngineSession session = EngineSession.WithBoxModel(Boxes))
				Assert.Equal(new[] { "Lid", "Size", "Look" }, session.Api.GetDesign("Box").CategoryOrder);
		}

		[Fact]
		public void ParameterStatusSaysHowFarTheGivenNamesGo()
		{
			using (EngineSession session = EngineSession.WithBoxModel(Boxes))
			{
				Design box = session.Api.GetDesign("Box");
				ParameterStatus none = box.GetParameterStatus(new string[0]);
				Assert.Equal(CompletionStatus.Incomplete, none.CompletionStatus);
				Assert.Equal(new[] { "lidHeight", "width", "color" }, none.RemainingParameters.ToArray(), StringComparer.OrdinalIgnoreCase);
				ParameterStatus width = box.GetParameterStatus(new[] { "width" });
				Assert.Equal(CompletionStatus.Sufficient, width.CompletionStatus);
				Assert.Equal(new[] { "lidHeight", "color" }, width.RemainingParameters.ToArray(), StringComparer.OrdinalIgnoreCase);
				Assert.Equal(CompletionStatus.Complete, box.GetParameterStatus(new List<string> { "width", "color", "lidHeight" }).CompletionStatus);
				Assert.Equal(CompletionStatus.Overspecified, box.GetParameterStatus(new[] { "width", "area" }).CompletionStatus);
			}
		}

		[Fact]
		public void SourceHeaderIsTheFirstLineOfSavedFiles()
		{
			using (EngineSession session = EngineSession.WithBoxModel(Boxes))
			{
				Design box = session.Api.GetDesign("Box");
				Assert.True(box.IsValid);
				box.Save();
				string saved = File.ReadAllText(Path.Combine(session.Folder, "box.iks"));
				Assert.Equal("'! Intent Language(tm) 3.0\r\n", Source.HeaderLine);
				Assert.StartsWith(Source.HeaderLine, saved);
				Assert.Equal("'! Intent Language(tm) 3.0", Source.Header);
			}
		}

		[Fact]
		public void DesignAnnotationsAddedAndDeletedAreSavedAndLoadAgain()
		{
			using (EngineSession session = EngineSession.WithBoxModel(Boxes))
			{
				Design box = session.Api.GetDesign("Box");
				box.Annotations.Add("Note", "say \"hi\"");
				box.Annotations.Add("%%Icon", "crate.ico");
				Assert.True(box.IsModified);
				Assert.Equal(new[] { "%%Icon(\"crate.ico\")", "Note(\"say \"hi\"\")" }, box.Annotations.Select(a => a.ToString()).ToArray());
				box.Annotations["%%Icon"].Delete();
				box.Save();
				Assert.Contains("<Note(\"say \"\"hi\"\"\")> _\r\nDesign Box : Panel\r\n", File.ReadAllText(Path.Combine(session.Folder, "box.iks")));

				box.Reload();
				Assert.Equal(new[] { "Note(\"say \"hi\"\")" }, box.Annotations.Select(a => a.ToString()).ToArray());
				Assert.Throws<KernelException>(() => session.Api.GetDesign("BasePart").Annotations.Add("Note", "x"));
			}
		}

		[Fact]
		public void MixinsSetThroughTheApiRecompileTheDesignAndAreSaved()
		{
			using (EngineSession session = new EngineSession(
				"parts.iks", "Design Box : BasePart\r\n  Rule area As Number = 6\r\nEnd Design\r\n\r\nDesign Lid : BasePart\r\n  Rule thickness As Number = 2\r\nEnd Design\r\n",
				"Crate.iks", "<%%Icon(\"crate.ico\")> _\r\nDesign Crate : Box ' a crate\r\n  Rule depth As Number = 1\r\nEnd Design\r\n"))
			{
				session.AddLibrary();
				session.Api.ActiveModel.LoadFromString(EngineSession.BoxModel.Replace(":Box", ":Crate"));
				Part root = session.Api.ActiveRoot;
				Assert.Equal(6.0, (double)root.EvaluateExpression(new Source("area")));

				Design crate = session.Api.GetDesign("Crate");
				Designs mixins = crate.Mixins;
				mixins.RemoveAt(0);
				mixins.Insert(0, session.Api.GetDesign("Lid"));
				crate.Mixins = mixins;
				Assert.True(crate.IsKindOf("Lid"));
				Assert.False(crate.IsKindOf("Box"));
				Assert.True(crate.IsModified);
				Assert.Equal(2.0, (double)root.EvaluateExpression(new Source("thickness")));
				Assert.ThrowsAny<IntentException>(() => root.EvaluateExpression(new Source("area")));

				crate.Save();
				string file = Path.Combine(session.Folder, "Crate.iks");
				Assert.Equal("'! Intent Language(tm) 3.0\r\n<%%Icon(\"crate.ico\")> _\r\nDesign Crate : Lid ' a crate\r\n  Rule depth As Number = 1\r\nEnd Design\r\n", File.ReadAllText(file));
				crate.Reload();
				Assert.Equal(new[] { "Lid" }, DFKWrapper.GetDesignMixins("Crate").ToArray(), StringComparer.OrdinalIgnoreCase);
				Assert.Equal("crate.ico", crate.Annotations["%%Icon"].Content);
			}
		}

		[Fact]
		public void MixinsRemovedOrInsertedByIndexAreStillFoundByName()
		{
			using (EngineSession session = new EngineSession("parts.iks", "Design Box : BasePart\r\nEnd Design\r\n\r\nDesign Lid : BasePart\r\nEnd Design\r\n\r\nDesign Crate : Box Lid\r\nEnd Design\r\n"))
			{
				session.AddLibrary();
				Designs mixins = session.Api.GetDesign("Crate").Mixins;
				mixins.RemoveAt(0);
				Assert.Equal(session.Api.GetDesign("Lid"), mixins["Lid"]);
				mixins.Insert(0, session.Api.GetDesign("Box"));
				Assert.Equal(session.Api.GetDesign("Lid"), mixins["Lid"]);
				Assert.Equal(session.Api.GetDesign("Box"), mixins["Box"]);
			}
		}

		[Fact]
		public void SaveIntoAFileThatNoLongerParsesIsRefusedAndLeavesIt()
		{
			const string Good = "Design Good\r\n  Rule a As Number = 1\r\nEnd Design\r\n", Also = "Design Also\r\n  Rule c As Number = 3\r\nEnd Design\r\n";
			using (EngineSession session = new EngineSession("good.iks", Good + Also))
			{
				session.AddLibrary();
				Design good = session.Api.GetDesign("Good");
				good.CompileRule(new Source("Rule a As Number = 2"));
				string file = Path.Combine(session.Folder, "good.iks");
				// Good's own text, edited by hand, is no longer the one it was compiled from.
				string text = File.ReadAllText(session.Write("good.iks", Good.Replace("= 1", "= = 1") + Also));
				KernelException error = Assert.Throws<KernelException>(() => good.Save());
				Assert.Contains("(line 3)", error.Message);
				Assert.Equal(text, File.ReadAllText(file));

				// A typo is stored as written; its fix replaces it and keeps Also.
				session.Write("good.iks", Good + Also);
				good.Save(new Source("Design Good : BasePart\r\n  Rule a As Number = = 7\r\nEnd Design\r\n"));
				Assert.False(session.Api.GetDesign("Good").IsValid);
				good.Save(new Source("Design Good : BasePart\r\n  Rule a As Number = 8\r\nEnd Design\r\n"));
				Assert.Equal("'! Intent Language(tm) 3.0\r\nDesign Good : BasePart\r\n  Rule a As Number = 8\r\nEnd Design\r\n" + Also, File.ReadAllText(file));
				Assert.True(session.Api.GetDesign("Also").IsValid);

				// Deleting Good from a file that another design's typo breaks leaves that design's text.
				File.AppendAllText(file, "Design Other\r\n  Rule b As Number = = 3\r\nEnd Design\r\n");
				session.Api.GetDesign("Good").Delete(true);
				Assert.Equal("'! Intent Language(tm) 3.0\r\n" + Also + "Design Other\r\n  Rule b As Number = = 3\r\nEnd Design\r\n", File.ReadAllText(file));
			}
		}

		[Fact]
		public void DesignAddedToALibraryTakesRulesAndMakesChildren()
		{
			using (EngineSession session = EngineSession.WithBoxModel(Boxes))
			{
				Library library = session.Api.Libraries["TestLib"];
				Design crate = library.GetDesigns().Add("Crate", new[] { "Panel" });
				Assert.Equal("TestLib", crate.Library.Name);
				Assert.True(crate.IsModified);
				Assert.True(crate.IsKindOf("Panel"));
				crate.CompileRule(new Source("Rule volume As Number = area * 2"));
				crate.Save();
				Assert.Contains("Design Crate : Panel", File.ReadAllText(Path.Combine(session.Folder, "Crate.iks")));

				Parameters given = new Parameters();
				given.Add("Design", new Source(":Crate"));
				given.Add("width", new Source("2"));
				session.Api.ActiveRoot.GetDynamicRules().AddChild("spare", given);
				Assert.Equal(8.0, (double)session.Api.ActiveRoot.EvaluateExpression(new Source("spare.volume")));
				Assert.Throws<KernelException>(() => library.GetDesigns().Add("Box", new string[0]));
			}
		}
	}
}
