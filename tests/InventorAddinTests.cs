extern alias hostlib;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Intent;
using Autodesk.Intent.Common.UI;
using Autodesk.Intent.Common.UI.Controls;
using Autodesk.Intent.Common.UI.Dialogs;
using Autodesk.Intent.IntentInventor.Addin;
using Autodesk.Intent.IntentInventor.Addin.UI;
using Autodesk.Intent.IntentInventor.Addin.UndoRedo;
using Autodesk.Intent.Inventor.StarterAddin;
using Autodesk.Intent.InventorUtils;
using Autodesk.Intent.UI.DesignEditor;
using Autodesk.Intent.UI.PartEditor;
using DevExpress.XtraEditors;
using Inventor;
using Xunit;
using DocumentEvents = Autodesk.Intent.IntentInventor.Addin.DocumentEvents;
using Timer = System.Windows.Forms.Timer;
using Application = System.Windows.Forms.Application;

namespace Intent.Tests
{
	/// <summary>
	/// The CAD add-in (023), its starter (006) and the part editor's entity picker (026), run as
	/// examples/InventorHost runs them: the stand-in host loads the starter add-in in a workspace
	/// with an assembly. The session is the engine's, so the tests run in the engine's collection.
	/// </summary>
	[Collection("Engine")]
	public class InventorAddinTests : IDisposable
	{
		readonly string workspace = Path.Combine(Path.GetTempPath(), "InventorAddin" + Guid.NewGuid().ToString("N"));
		StandInApplication app;

		public InventorAddinTests()
		{
			Directory.CreateDirectory(workspace);
			File.WriteAllText(Path.Combine(workspace, "Bracket.ipt"), "<Document LengthUnits='mm'><WorkPlane Name='Mid' Origin='0 0 1' XAxis='1 0 0' YAxis='0 1 0' /></Document>");
			// The component is named as the part that placing the adopted components design makes, which stands for it.
			File.WriteAllText(Path.Combine(workspace, "Frame.iam"), "<Document><Occurrence File='Bracket.ipt' Name='" + Name + "AdoptedComponents1' /></Document>");
			IntentSession.DeInitialize();
			IntentAPI.Release();
		}

		string Name { get { return new DirectoryInfo(workspace).Name; } }

		/// <summary>The example's start: the starter add-in, loaded by the host in the workspace.</summary>
		void Start()
		{
			InventorHost.Program.Install();
			app = new StandInApplication { Workspace = workspace };
			app.LoadAddIn(new StandardAddInServer());
		}

		AssemblyDocument OpenFrame()
		{
			return (AssemblyDocument)app.Documents.Open(Path.Combine(workspace, "Frame.iam"), true);
		}

		public void Dispose()
		{
			if (app != null)
				app.Quit();
			Directory.Delete(workspace, true);
		}

		/// <summary>Runs a step of the example while a timer handles each window that opens.</summary>
		static void Step(StandInApplication host, string step, Func<Form, bool> handle)
		{
			using (Timer timer = new Timer { Interval = 50 })
			{
				timer.Tick += delegate
				{
					Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !f.IsMdiChild);
					if (top != null && !handle(top))
						top.Close();
				};
				timer.Start();
				InventorHost.Program.Run(host, step);
				InventorHost.Program.WaitForWindows();
			}
		}

		/// <summary>Clicks a button of the form once the timer's tick is over, so that a dialog it opens runs the timer too.</summary>
		static void Click(Form form, string text)
		{
			Button button = AllControls(form).OfType<Button>().First(b => b.Text == text);
			button.Enabled = true;
			form.BeginInvoke((MethodInvoker)button.PerformClick);
		}

		static IEnumerable AllControls(Control control)
		{
			foreach (Control child in control.Controls)
			{
				yield return child;
				foreach (object grandChild in AllControls(child))
					yield return grandChild;
			}
		}

		[Fact]
		public void EachCommandRunsFromItsButton_ThePlacedPartsComponentIsHighlighted_AndTheHostsUndoUndoesThePlacedPart()
		{
			Start();
			AssemblyDocument frame = OpenFrame();
			Part root = IntentAPI.Instance.ActiveRoot;
			Assert.Equal(Name + "Root", root.Design.Name);
			bool about = false, editor = false, help = false, messages = false;
			string designText = null;

			Step(app, "Intent:About", f => { about |= f is AboutDialog && f.Modal; return false; });
			Step(app, "Intent:ProjectEditor", f => { editor |= f is ProjectEditorDialog; return false; });
			Step(app, "Intent:PlaceFromIntent", f =>
			{
				if (f is AddChildDialog && f.Tag == null)
				{
					f.Tag = f;
					((TreeDesigns)f.Controls.Find("treeDesigns", true)[0]).SelectedDesign = IntentAPI.Instance.Libraries["%%IvProjectRoot"].GetDesign(Name + "AdoptedComponents");
					Click(f, "Insert");
				}
				else if (f is PartEditorDialog)
					Click(f, "OK");
				return true;
			});
			Part placed = IntentModelBrowser.SelectedPart;
			Assert.Equal(Name + "AdoptedComponents", placed.Design.Name);
			Assert.Single(root.GetChildren());
			StandInHighlightSet highlighted = (StandInHighlightSet)((StandInDocument)frame).HighlightSets.Single();
			Assert.Equal(new object[] { frame.ComponentDefinition.Occurrences[1], app.ActiveColorScheme.HighlightColor }, new[] { highlighted.Cast<object>().Single(), highlighted.Color });

			Step(app, "Intent:PromoteToDesign", f =>
			{
				if (f is DesignEditorDialog)
				{
					designText = ((DesignEditorDialog)f).GetEditForms<EditForm>().Single().SyntaxEditorControl.Text;
					return false;
				}
				Click(f, "Yes");
				return true;
			});
			Assert.Contains("Rule " + placed.RefChain.Last + " As Any", designText);
			Assert.Contains("Design " + Name + "Root :", designText);
			Step(app, "Intent:Reference", f => { help = true; return false; });
			bool progress = IntentAPI.Instance.Options.IsRenderProgressEnabled;
			Step(app, "Intent:RenderProgress", f => false);
			Assert.NotEqual(progress, IntentAPI.Instance.Options.IsRenderProgressEnabled);
			Assert.Equal(!progress, app.UserInterfaceManager.ButtonDefinitions["Intent:RenderProgress"].Pressed);
			Step(app, "Intent:SystemMessages", f => { messages |= f is SystemMessagesForm; return false; });
			Step(app, "Intent:GarbageCollect", f => false);
			Assert.True(about && editor && help && messages);

			Step(app, "Undo", f => false);
			Assert.Empty(root.GetChildren());

			app.Quit();
			app = null;
			Assert.False(IntentSession.Established);
		}

		[Fact]
		public void OpeningAndClosingADocumentReachesItsWatcher()
		{
			Start();
			IDictionary watchers = (IDictionary)typeof(DocumentEvents).GetField("ActiveWatchers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			AssemblyDocument frame = OpenFrame();
			Assert.True(watchers.Contains(frame.FullDocumentName));
			Assert.True(watchers.Contains(Path.Combine(workspace, "Bracket.ipt")));
			frame.Close(true);
			Assert.False(watchers.Contains(frame.FullDocumentName));
			Assert.True(IntentAPI.Instance.ActiveModel.IsEmpty);
			OpenFrame();
			Assert.False(IntentAPI.Instance.ActiveModel.IsEmpty);
		}

		[Fact]
		public void WorkspaceSetUp_CreatesTheRootLibraryAndDesignsInANewDesignsFolder()
		{
			Start();
			string designs = Path.Combine(workspace, "Design Files");
			Assert.True(File.Exists(Path.Combine(designs, Name + "Root.iks")));
			Assert.True(File.Exists(Path.Combine(designs, Name + "AdoptedComponents.iks")));
			Library rootLibrary = IntentAPI.Instance.Libraries["%%IvProjectRoot"];
			Assert.Equal(designs, rootLibrary.Location.TrimEnd(Path.DirectorySeparatorChar));
			Assert.Equal("%%IvProjectRoot", IntentAPI.Instance.SearchPath.LibNames()[0]);
			Assert.True(rootLibrary.GetDesign(Name + "AdoptedComponents").IsKindOf(Name + "Root"));
		}

		[Fact]
		public void WorkspaceSetUp_KeepsTheDesignsOfAnExistingDesignsFolder()
		{
			string designs = Path.Combine(workspace, "Designs");
			Directory.CreateDirectory(designs);
			File.WriteAllText(Path.Combine(designs, Name + "Root.iks"), "'! Intent Language(tm) 3.0\r\nDesign " + Name + "Root : BasePart\r\n  Rule size As Number = 7\r\nEnd Design\r\n");
			File.WriteAllText(Path.Combine(workspace, IvProjectSettings.ConfigurationFileName),
				"<AutodeskIntent><DesignsPath>Designs</DesignsPath><Units><LinearUnits>kInchLengthUnits</LinearUnits><AngularUnits>kRadianAngleUnits</AngularUnits></Units><Dependents /></AutodeskIntent>");
			Start();
			Assert.Contains("size As Number = 7", File.ReadAllText(Path.Combine(designs, Name + "Root.iks")));
			Assert.True(File.Exists(Path.Combine(designs, Name + "AdoptedComponents.iks")));
			Assert.False(Directory.Exists(Path.Combine(workspace, "Design Files")));
			Assert.Equal(UnitsTypeEnum.kInchLengthUnits, hostlib::ProjectSettings.GetLinearUnits());
			Assert.Equal(workspace, hostlib::ProjectSettings.GetProjectPath());
			OpenFrame();
			Assert.Equal(7.0, IntentAPI.Instance.ActiveRoot.GetRuleValue("size").ToNumber());
		}

		/// <summary>A change of the engine in an undo group: a child of the root.</summary>
		static int AddChild(string name, bool keep)
		{
			using (UndoGroup group = new UndoGroup(name))
			{
				IntentAPI.Instance.ActiveRoot.GetDynamicRules().AddChild(name, IntentAPI.Instance.GetDesign("BasePart"));
				return keep ? group.End() : group.Abort();
			}
		}

		[Fact]
		public void HostTransactionsFollowTheEnginesUndoGroups()
		{
			Start();
			OpenFrame();
			StandInTransactionManager host = (StandInTransactionManager)app.TransactionManager;
			Part root = IntentAPI.Instance.ActiveRoot;

			AddChild("Kept", true);
			Transaction kept = host.Committed.Last();
			Assert.Equal("Kept", ((StandInTransaction)kept).DisplayName);

			int committed = host.Committed.Count;
			AddChild("Dropped", false);
			using (new UndoGroup("Nothing"))
			{
			}
			Assert.Equal(committed, host.Committed.Count);
			Assert.Equal(new[] { "Kept" }, root.GetChildren().Select(p => p.RefChain.Last));

			host.UndoTransaction();
			Assert.Empty(root.GetChildren());
			UndoRedoCoordinator.OnInventorRedo(kept, EventTimingEnum.kAfter);
			Assert.Single(root.GetChildren());
			UndoRedoCoordinator.OnInventorDeleteTxn(kept, EventTimingEnum.kAfter);
			UndoRedoCoordinator.OnInventorUndo(kept, EventTimingEnum.kAfter);
			Assert.Single(root.GetChildren());
		}

		[Fact]
		public void AHostTransactionHoldsTheGroupsCommittedWithinIt()
		{
			Start();
			Document frame = OpenFrame();
			StandInTransactionManager host = (StandInTransactionManager)app.TransactionManager;
			Transaction outer = host.StartTransaction(frame, "Outer");
			AddChild("First", true);
			AddChild("Second", true);
			outer.End();
			Assert.Same(outer, host.Committed.Last());
			host.UndoTransaction();
			Assert.Empty(IntentAPI.Instance.ActiveRoot.GetChildren());
		}

		[Fact]
		public void TheStarterWithoutADescriptionFileTellsSoAndForwardsNothing()
		{
			InventorMan.ProductEdition = "NoSuchEdition" + Guid.NewGuid().ToString("N");
			InventorMan.Reset();
			string told = null;
			using (Timer timer = new Timer { Interval = 50 })
			{
				timer.Tick += delegate
				{
					Form box = Application.OpenForms.Cast<Form>().LastOrDefault();
					if (box == null)
						return;
					told = box.Text;
					box.Close();
				};
				timer.Start();
				Assert.Null(InventorMan.Invoke("Deactivate"));
			}
			Assert.Equal("ETO 2012", told);
		}

		[Fact]
		public void TheEntityPickerWritesAPickedNameIntoTheCellAndRefusesTheEnginesWorkFeatures()
		{
			Start();
			OpenFrame();
			Design holder = IntentAPI.Instance.Libraries["%%IvProjectRoot"].GetDesigns().Add("Holder", new[] { "BasePart" });
			holder.Compile(new Source("Design Holder : BasePart\r\n  <%%EditorType(\"InventorEntity\")> _\r\n  Parameter Rule face As String = \"none\"\r\nEnd Design\r\n"));
			Part root = IntentAPI.Instance.ActiveRoot;
			root.GetDynamicRules().AddChild("Holder_1", holder);
			InteractionEvents interaction = app.CommandManager.CreateInteractionEvents();
			interaction.Start();
			ComponentDefinition bracket = (ComponentDefinition)((AssemblyDocument)app.ActiveDocument).ComponentDefinition.Occurrences[1].Definition;
			WorkPlane mid = ((PartComponentDefinition)bracket).WorkPlanes.Cast<WorkPlane>().Single(p => p.Name == "Mid");
			WorkPlane intentMade = ((AssemblyDocument)app.ActiveDocument).ComponentDefinition.WorkPlanes[1];
			InventorObjectUtil.MarkAsIntentComponent(intentMade);

			string refused = null;
			using (PartEditorDialog dialog = new PartEditorDialog(root["Holder_1"].ToPart()))
			{
				dialog.PartEditorControl.InventorInteractionEventsObject = interaction;
				dialog.Show();
				DataGridView grid = AllControls(dialog).OfType<DataGridView>().Single();
				grid.CurrentCell = grid.Rows[0].Cells[1];
				grid.BeginEdit(true);
				ButtonEdit picker = AllControls(grid).OfType<ButtonEdit>().Single();
				Assert.Equal("\"none\"", picker.Text);
				typeof(ButtonEdit).GetMethod("OnClickButton", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(picker, new object[] { picker.Properties.Buttons[0] });
				using (Timer timer = new Timer { Interval = 50 })
				{
					timer.Tick += delegate
					{
						Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != dialog);
						if (box == null)
							return;
						refused = box.Text;
						box.Close();
					};
					timer.Start();
					app.Pick(intentMade);
				}
				Assert.Equal("\"none\"", grid.Rows[0].Cells[1].Value);
				app.Pick(mid);
				Assert.Equal("\"Mid\"", grid.Rows[0].Cells[1].Value);
				app.Pick(((AssemblyDocument)app.ActiveDocument).ComponentDefinition.WorkPlanes[2]);
				Assert.Equal("\"Mid\"", grid.Rows[0].Cells[1].Value);
				grid.Focus();
				picker.Text = "0.5";
				Assert.Equal("\"Mid\"", grid.Rows[0].Cells[1].Value);
			}
			Assert.Equal("Inventor Part Editor", refused);
			interaction.Stop();
		}
	}
}
