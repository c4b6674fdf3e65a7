using System.IO;
using System.Linq;
using Autodesk.Intent;
using Autodesk.Intent.Kernel;
using Xunit;

namespace Intent.Tests
{
	/// <summary>Editing a model through the API: dynamic rules, export and reload, undo and redo.</summary>
	[Collection("Engine")]
	public class EngineEditTests
	{
		const string Box =
			"Design Box : BasePart\r\n" +
			"  Parameter Rule width As Number = 2\r\n" +
			"  Rule area As Number = width * width\r\n" +
			"End Design\r\n" +
			"\r\n" +
			"Design Lid : BasePart\r\n" +
			"  Parameter Rule size As Number = 1\r\n" +
			"  Rule up As Number = Parent.area + size\r\n" +
			"End Design\r\n";

		static EngineSession BoxSession()
		{
			return EngineSession.WithBoxModel(Box);
		}

		static double Number(Part part, string rule)
		{
			return (double)part[rule];
		}

		static string[] Children(Part part)
		{
			return part.GetChildren().Select(p => p.ToString()).ToArray();
		}

		[Fact]
		public void EditedModelIsExportedAndLoadsAgain()
		{
			string file = Path.Combine(Path.GetTempPath(), "IntentEdit" + System.Guid.NewGuid().ToString("N") + ".ikm");
			using (EngineSession session = BoxSession())
			{
				Model model = session.Api.ActiveModel;
				Part root = session.Api.ActiveRoot;
				Assert.False(model.IsModified);
				Assert.Equal(9.0, Number(root, "area"));

				root.SetRuleValue("width", new Autodesk.Intent.Value(4.0));
				Assert.True(model.IsModified);
				Assert.Equal(16.0, Number(root, "area"));

				root.GetDynamicRules().AddChild("cover", session.Api.GetDesign("Lid"));
				Parameters given = new Parameters();
				given.Add("Design", new Source(":Lid"));
				given.Add("size", new Source("5"));
				root.GetDynamicRules().AddChild("spare", given);
				root.GetDynamicRules().AddChild(null, given);
				root.GetDynamicRules().AddChild(null, given);
				Assert.Equal(new[] { "%%project.Root.cover", "%%project.Root.spare", "%%project.Root.DynamicChild1", "%%project.Root.DynamicChild2" }, Children(root));
				Assert.Equal(21.0, Number(new Part(new RefChain("%%project.Root.spare")), "up"));

				root.GetRule("spare").Delete();
				Assert.Equal(new[] { "%%project.Root.cover", "%%project.Root.DynamicChild1", "%%project.Root.DynamicChild2" }, Children(root));
				new Part(new RefChain("%%project.Root.cover")).SetRuleFormula("size", new Source("Parent.width + 1"), false);
				Assert.Equal(21.0, Number(new Part(new RefChain("%%project.Root.cover")), "up"));

				string text = model.Export();
				Assert.StartsWith("'! Intent Language(tm) 3.0\r\n", text);
				Assert.Contains("Node Root\r\n", text);
				Assert.Contains("Rule width As Number = 4", text);
				Assert.Contains("Node Root.cover\r\n", text);
				Assert.DoesNotContain("spare", text);
				root.Export(file);
				Assert.Contains("Node cover\r\n", File.ReadAllText(file));
				File.WriteAllText(file, text);
				Assert.True(model.IsModified);
				model.IsModified = false;
				Assert.False(model.IsModified);
			}
			using (EngineSession session = new EngineSession("box.iks", Box))
			{
				session.AddLibrary();
				session.Api.ActiveModel.LoadFromFile(new FileInfo(file));
				Part root = session.Api.ActiveRoot;
				Assert.Equal(16.0, Number(root, "area"));
				Assert.Equal(new[] { "%%project.Root.cover", "%%project.Root.DynamicChild1", "%%project.Root.DynamicChild2" }, Children(root));
				Assert.Equal(21.0, Number(new Part(new RefChain("%%project.Root.cover")), "up"));
			}
			File.Delete(file);
		}

		[Fact]
		public void ModelRendersAfterTheRootDesignChanges()
		{
			using (EngineSession session = BoxSession())
			{
				session.Api.ActiveModel.ProjectPart.GetDynamicRules().AddChild("Root", session.Api.GetDesign("Lid"));
				session.Api.ActiveModel.Render();
				Assert.Equal("Lid", session.Api.ActiveRoot.Design.Name);
			}
		}

		[Fact]
		public void ValueChangeIsUndoneAndRedone()
		{
			using (EngineSession session = BoxSession())
			{
				Part root = session.Api.ActiveRoot;
				Assert.Equal(9.0, Number(root, "area"));
				root.SetRuleValue("width", new Autodesk.Intent.Value(4.0));
				Assert.Equal(16.0, Number(root, "area"));
				Assert.Equal(new[] { "SetRuleValue" }, session.Api.UndoManager.UndoGroupNames());

				DFKWrapper.Undo(1);
				Assert.Equal(9.0, Number(root, "area"));
				Assert.DoesNotContain("width", root.ExportDynamicRules().ToString());
				Assert.Empty(session.Api.UndoManager.UndoGroupNames());
				Assert.Equal(new[] { "SetRuleValue" }, session.Api.UndoManager.RedoGroupNames());

				DFKWrapper.Redo(1);
				Assert.Equal(16.0, Number(root, "area"));
				Assert.Empty(session.Api.UndoManager.RedoGroupNames());
				DFKWrapper.Undo(1);
				root.SetRuleValue("width", new Autodesk.Intent.Value(5.0));
				Assert.Empty(session.Api.UndoManager.RedoGroupNames());
			}
		}

		[Fact]
		public void FormulaChangeIsUndoneAndRedone()
		{
			using (EngineSession session = BoxSession())
			{
				Part root = session.Api.ActiveRoot;
				root.SetRuleFormula("area", new Source("width * 10"), false);
				Assert.Equal(30.0, Number(root, "area"));
				root.SetRuleFormula("area", new Source("width + 10"), false);
				Assert.Equal(13.0, Number(root, "area"));

				DFKWrapper.Undo(1);
				Assert.Equal(30.0, Number(root, "area"));
				DFKWrapper.Undo(1);
				Assert.Equal(9.0, Number(root, "area"));
				DFKWrapper.Redo(2);
				Assert.Equal(13.0, Number(root, "area"));
			}
		}

		/// <summary>The Parameters dialog's formula: the one the parent's child rule gives, or the part's dynamic rule.</summary>
		[Fact]
		public void RuleFormulaIsTheOneInForce()
		{
			using (EngineSession session = BoxSession())
			{
				Part root = session.Api.ActiveRoot;
				Assert.Equal("3", root.GetRuleFormula("width"));
				Assert.True(root.GetRule("width").RuleFlags.IsParameter);
				root.SetRuleFormula("width", new Source("4 + 1"), false);
				Assert.Equal("4 + 1", root.GetRuleFormula("width"));
				Assert.Equal(5.0, Number(root, "width"));
			}
		}

		[Fact]
		public void AddedChildIsUndoneAndRedone()
		{
			using (EngineSession session = BoxSession())
			{
				Part root = session.Api.ActiveRoot;
				Assert.Empty(Children(root));
				root.GetDynamicRules().AddChild("cover", session.Api.GetDesign("Lid"));
				Assert.Equal(new[] { "%%project.Root.cover" }, Children(root));
				Assert.Equal(10.0, Number(new Part(new RefChain("%%project.Root.cover")), "up"));

				DFKWrapper.Undo(1);
				Assert.Empty(Children(root));
				DFKWrapper.Redo(1);
				Assert.Equal(new[] { "%%project.Root.cover" }, Children(root));
				Assert.Equal(10.0, Number(new Part(new RefChain("%%project.Root.cover")), "up"));
			}
		}

		[Fact]
		public void DesignRuleChangeIsUndone()
		{
			using (EngineSession session = BoxSession())
			{
				Part root = session.Api.ActiveRoot;
				Assert.Equal(9.0, Number(root, "area"));
				WrapIn.UndoGroup("Compile", () => DFKWrapper.CompileRule("Box", "area", "Rule area As Number = width * 2"));
				Assert.Equal(6.0, Number(root, "area"));
				DFKWrapper.Undo(1);
				Assert.Equal(9.0, Number(root, "area"));
				DFKWrapper.Redo(1);
				Assert.Equal(6.0, Number(root, "area"));
				// A redo group that fails, here on a rule that is gone, reports its error.
				CUndoGroup failing = new CUndoGroup("Compile", 0);
				CRuleOp op = new CRuleOp();
				op.deleteRule(Utils.GetToken("Box"), Utils.GetToken("gone"));
				failing.addItem(op);
				CUndoStack.g_redoStack.push(failing);
				Assert.Throws<KernelException>(() => DFKWrapper.Redo(1));
			}
		}

		[Fact]
		public void DynamicRulesAreSetAsOneStep()
		{
			using (EngineSession session = BoxSession())
			{
				Part root = session.Api.ActiveRoot;
				root.ImportDynamicRules(new Source("Rule width As Number = 5\r\nRule area As Number = width + 1"));
				Assert.Equal(6.0, Number(root, "area"));
				Assert.Contains("Rule area As Number = width + 1", root.ExportDynamicRules().ToString());
				Assert.Equal("Box", root.GetRule("area").Design.Name);
				DFKWrapper.Undo(1);
				Assert.Equal(9.0, Number(root, "area"));
				Assert.Equal(string.Empty, root.ExportDynamicRules().ToString());
			}
		}

		[Fact]
		public void CapacityKeepsTheLatestGroups()
		{
			using (EngineSession session = BoxSession())
			{
				Part root = session.Api.ActiveRoot;
				session.Api.UndoManager.Capacity = 2;
				for (int width = 4; width <= 6; width++)
					root.SetRuleValue("width", new Autodesk.Intent.Value((double)width));
				Assert.Equal(2, session.Api.UndoManager.UndoGroupNames().Length);
				DFKWrapper.Undo(3);
				Assert.Equal(16.0, Number(root, "area"));
				Assert.Equal(2, session.Api.UndoManager.RedoGroupNames().Length);
			}
		}

		[Fact]
		public void AbortedGroupTakesItsChangesBack()
		{
			using (EngineSession session = BoxSession())
			{
				Part root = session.Api.ActiveRoot;
				using (UndoGroup group = new UndoGroup("Try"))
				{
					root.SetRuleValue("width", new Autodesk.Intent.Value(4.0));
					root.GetDynamicRules().AddChild("cover", session.Api.GetDesign("Lid"));
					Assert.Equal(16.0, Number(root, "area"));
					Assert.Equal(2, DFKWrapper.UndoGroupOpCount);
				}
				Assert.Equal(9.0, Number(root, "area"));
				Assert.Empty(Children(root));
				Assert.Empty(session.Api.UndoManager.UndoGroupNames());
				Assert.Empty(session.Api.UndoManager.RedoGroupNames());
			}
		}

		[Fact]
		public void NestedGroupsAreUndoneAsOne()
		{
			using (EngineSession session = BoxSession())
			{
				Part root = session.Api.ActiveRoot;
				UndoGroup outer = new UndoGroup("Outer");
				root.SetRuleValue("width", new Autodesk.Intent.Value(4.0));
				UndoGroup inner = new UndoGroup("Inner");
				Assert.Equal(1, DFKWrapper.UndoGroupLevel);
				Assert.Equal(inner.TransactionId, DFKWrapper.TransactionID);
				root.GetDynamicRules().AddChild("cover", session.Api.GetDesign("Lid"));
				Assert.Equal(inner.TransactionId, inner.End());
				Assert.Equal(0, DFKWrapper.UndoGroupLevel);
				UndoGroup aborted = new UndoGroup("Aborted");
				root.SetRuleFormula("area", new Source("1"), false);
				aborted.Dispose();
				Assert.Equal(16.0, Number(root, "area"));
				Assert.Equal(2, DFKWrapper.UndoGroupOpCount);
				int id = outer.TransactionId;
				Assert.Equal(new[] { id }, session.Api.UndoManager.UndoGroupIDs());
				outer.End();
				Assert.Equal(1000, CUndoStack.g_undoStack.topGroup().addItem(new CRuleOp()));
				new UndoGroup("Empty").End();
				Assert.Equal(new[] { "Outer" }, session.Api.UndoManager.UndoGroupNames());
				Assert.Equal(new[] { -id }, session.Api.UndoManager.UndoGroupIDs());

				DFKWrapper.Undo(1);
				Assert.Equal(9.0, Number(root, "area"));
				Assert.Empty(Children(root));
				DFKWrapper.Redo(1);
				Assert.Equal(16.0, Number(root, "area"));
				Assert.Equal(new[] { "%%project.Root.cover" }, Children(root));
			}
		}
	}
}
