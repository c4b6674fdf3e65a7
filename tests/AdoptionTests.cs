using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Intent;
using Autodesk.Intent.Common.UI.Dialogs;
using Autodesk.Intent.InventorUtils;
using Intent.Adoption.CustomEditors;
using Intent.Adoption.Internal;
using Intent.Adoption.Schemas.AdoptInstructions;
using Inventor;
using Xunit;
using Assembly = Intent.Adoption.Schemas.AdoptInstructions.Assembly;
using Part = Intent.Adoption.Schemas.AdoptInstructions.Part;

namespace Intent.Tests
{
	/// <summary>
	/// The adoption (018): a stand-in assembly with two parts, a mate and a work plane becomes
	/// designs through Adopter, as its wizard runs it.
	/// </summary>
	[Collection("Engine")]
	public class AdoptionTests : IDisposable
	{
		const string Frame =
			"<Document><Occurrence File='Bolt.ipt' /><Occurrence File='Plate.ipt' />" +
			"<WorkPlane Name='Mid' Origin='0 0 1' XAxis='1 0 0' YAxis='0 1 0' />" +
			"<Constraint Kind='Mate' Name='Mate:1' One='Bolt:1/XY Plane' Two='Plate:1/XZ Plane' Offset='5 mm' />{0}</Document>";

		readonly EngineSession session;
		readonly StandInApplication app = new StandInApplication();
		readonly string models, designs;
		readonly List<AdoptStatusEventArgs> reports = new List<AdoptStatusEventArgs>();

		public AdoptionTests()
		{
			session = new EngineSession("AdoptedComponents.iks", "Design AdoptedComponents : BasePart\r\nEnd Design\r\n");
			models = Path.Combine(session.Folder, "models");
			designs = session.Folder;
			Directory.CreateDirectory(models);
			File.WriteAllText(Path.Combine(models, "Bolt.ipt"), "<Document LengthUnits='mm'><Parameter Name='Length' Expression='25 mm' /></Document>");
			File.WriteAllText(Path.Combine(models, "Plate.ipt"), string.Empty);
			File.WriteAllText(Model("Frame.iam"), string.Format(Frame, string.Empty));
			ThisApplication.Initialize(app);
		}

		public void Dispose()
		{
			app.Quit();
			session.Dispose();
		}

		string Model(string name)
		{
			return Path.Combine(models, name);
		}

		/// <summary>Adopts Frame.iam (with extra content), both parts and its project, into millimetres (with the given adopter, or a new one).</summary>
		Adopter Adopt(string extra = "", EventHandler fileExists = null, bool plate = true, Adopter adopter = null)
		{
			File.WriteAllText(Model("Frame.iam"), string.Format(Frame, extra));
			app.Documents.Open(Model("Frame.iam"), true);
			adopter = adopter ?? new Adopter();
			adopter.StatusUpdate += (s, e) => reports.Add((AdoptStatusEventArgs)e);
			adopter.AdoptFileExists += fileExists;
			adopter.Uom = app.UnitsOfMeasure;
			adopter.Instructions = new AdoptInstructions
			{
				OutputDirectory = designs,
				LengthUnits = LengthUnits.mm,
				Parts = new[] { new Part { FileName = Model("Bolt.ipt"), IntentDesign = "Bolt", ParentDesign = "AdoptedComponents" },
				                new Part { FileName = Model("Plate.ipt"), IntentDesign = "Plate", ParentDesign = "AdoptedComponents" } }.Take(plate ? 2 : 1).ToArray(),
				Assemblies = new[] { new Assembly { FileName = Model("Frame.iam"), IntentDesign = "Frame", ParentDesign = "AdoptedComponents" } },
				Project = new Project { Name = "Frame", RootDesign = "Frame", FileName = Model("Frame.iam") }
			};
			adopter.Adopt();
			return adopter;
		}

		string Design(string name)
		{
			return File.ReadAllText(Path.Combine(designs, name + ".iks"));
		}

		[Fact]
		public void AnAdoptedAssemblyIsALibraryOfDesignsThatTheEngineEvaluates()
		{
			Adopt();
			AssemblyDocument frame = (AssemblyDocument)app.Documents.Open(Model("Frame.iam"), false);
			ComponentOccurrence bolt = frame.ComponentDefinition.Occurrences[1];
			Assert.Equal("Frame", AdoptUtil.GetIntentDesign(frame.ComponentDefinition));
			Assert.Equal("Bolt", AdoptUtil.GetIntentDesign(bolt.Definition));
			Assert.Equal("Bolt_1", AdoptUtil.GetRCFromAttset(bolt));
			Assert.Equal("Intent Adoption", ((StandInTransaction)((StandInTransactionManager)app.TransactionManager).Committed.Single()).DisplayName);

			session.AddLibrary();
			session.Api.ActiveModel.LoadFromFile(new FileInfo(Path.Combine(designs, "Frame.ikp")));
			Autodesk.Intent.Part root = session.Api.ActiveRoot;
			Assert.Equal("Frame", root.Design.Name);
			Assert.Equal(Model("Frame.iam"), (string)root["assemblyPathName"]);
			Assert.Equal(Model("Bolt.ipt"), (string)root.EvaluateExpression(new Source("Bolt_1.memberPathName")));
		}

		[Fact]
		public void EachKindOfObjectIsWrittenFromItsTemplateInTheDesignsUnits()
		{
			Adopt();
			Assert.Equal(
				"'! Intent Language(tm) 3.0\n" +
				"Design Frame : AdoptedComponents\n" +
				"  Rule assemblyPathName As String = \"" + Model("Frame.iam") + "\"\n" +
				"  Child Bolt_1 As :Bolt\n  End Child\n" +
				"  Child Plate_1 As :Plate\n  End Child\n" +
				"  Child Mate_1 As :IvMateConstraint\n" +
				"    part1 = Bolt_1\n    entity1 = \"XY Plane\"\n    part2 = Plate_1\n    entity2 = \"XZ Plane\"\n" +
				"    solution = :mate\n    offset = 5.0\n  End Child\n" +
				"  Child Mid As :IvWorkPlane\n" +
				"    Name = \"Mid\"\n    Grounded? = True\n    Visible? = True\n" +
				"    Origin = Point_(0.0, 0.0, 10.0)\n    xAxis = Vector_(1.0, 0.0, 0.0)\n    yAxis = Vector_(0.0, 1.0, 0.0)\n  End Child\n" +
				"End Design\n", Design("Frame").Replace("\r\n", "\n"));
			Assert.Equal("'! Intent Language(tm) 3.0\nDesign Bolt : AdoptedComponents\n  Rule memberPathName As String = \"" + Model("Bolt.ipt") + "\"\nEnd Design\n", Design("Bolt"));
			string project = File.ReadAllText(Path.Combine(designs, "Frame.ikp"));
			Assert.Contains("length units: mm\nNode\n  Child Root As :Frame\n  End Child\nEnd Node\n", project);
			Assert.True(File.Exists(Model("Adopted.Frame.iam")));
		}

		[Fact]
		public void AFileThatIsThereIsReplacedOnlyWhenTheUserSays()
		{
			Adopt();
			File.WriteAllText(Path.Combine(designs, "Bolt.iks"), "kept");
			File.WriteAllText(Path.Combine(designs, "Frame.iks"), "replaced");
			List<string> asked = new List<string>();
			Adopt(fileExists: (s, e) =>
			{
				AdoptFileExistsEventArgs args = (AdoptFileExistsEventArgs)e;
				asked.Add(Path.GetFileName(args.FileName));
				args.OverwriteMode = asked.Count == 1 ? AdoptOverwriteMode.noOverwrite : AdoptOverwriteMode.overwriteAll;
			});
			Assert.Equal(new[] { "Bolt.iks", "Plate.iks" }, asked);
			Assert.Equal("kept", Design("Bolt"));
			Assert.StartsWith("'! Intent Language(tm) 3.0\nDesign Frame", Design("Frame"));

			// The wizard's question: after No to All it asks no more and keeps every file.
			File.WriteAllText(Path.Combine(designs, "Frame.iks"), "kept too");
			int questions = 0;
			using (Intent.Adoption.AdoptWizard wizard = new Intent.Adoption.AdoptWizard())
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
			{
				timer.Tick += delegate
				{
					YesToAllDialog question = System.Windows.Forms.Application.OpenForms.OfType<YesToAllDialog>().FirstOrDefault(f => f.Tag == null);
					if (question == null)
						return;
					question.Tag = ++questions;
					((System.Windows.Forms.Button)question.Controls.Find("noToAllButton", true)[0]).PerformClick();
				};
				timer.Start();
				Adopt(adopter: wizard.TheAdopter);
			}
			Assert.Equal(1, questions);
			Assert.Equal("kept", Design("Bolt"));
			Assert.Equal("kept too", Design("Frame"));

			// A question that fails stops the adoption, which is then not reported as complete.
			Adopt(fileExists: (s, e) => { throw new IOException("No answer"); });
			Assert.Equal(StatusUpdateType.AdoptionAborted, reports.Last().UpdateType);
		}

		[Fact]
		public void EachConstraintKindIsWrittenWithItsValues_AKindThatIsNotSupportedIsReportedAndLeftOut()
		{
			Adopt("<Constraint Kind='Symmetry' Name='Symmetry:1' One='Bolt:1/YZ Plane' Two='Mid' />" +
				"<Constraint Kind='Angle' Name='Angle:1' One='Bolt:1/YZ Plane' Two='Mid' Angle='45 deg' />" +
				"<Constraint Kind='Flush' Name='Flush:1' One='Bolt:1/XZ Plane' Two='Plate:1/XZ Plane' Offset='1 mm' />" +
				"<Constraint Kind='Insert' Name='Insert:1' One='Bolt:1/XY Plane' Two='Plate:1/XY Plane' AxesOpposed='true' Distance='2 mm' />" +
				"<Constraint Kind='Tangent' Name='Tangent:1' One='Plate:1/YZ Plane' Two='Mid' InsideTangency='true' Offset='4 mm' />" +
				"<WorkPlane Name='Aside' Grounded='false' Visible='false' />");
			Assert.Contains(reports, r => r.UpdateType == StatusUpdateType.StepDetail
				&& r.Description == "Constraint Symmetry:1 (kAssemblyConstraintObject) cannot be adopted and is left out.");
			Assert.DoesNotContain(reports, r => r.UpdateType == StatusUpdateType.StepException);
			Assert.DoesNotContain("Symmetry", Design("Frame"));
			Assert.Contains("Child Mate_1 As :IvMateConstraint", Design("Frame"));
			string frame = Design("Frame").Replace("\r\n", "\n");
			Assert.Contains("  Child Angle_1 As :IvAngleConstraint\n    part1 = Bolt_1\n    entity1 = \"YZ Plane\"\n    part2 = Me\n    entity2 = \"Mid\"\n    angle = 45.0\n", frame);
			Assert.Contains("  Child Flush_1 As :IvMateConstraint\n    part1 = Bolt_1\n    entity1 = \"XZ Plane\"\n    part2 = Plate_1\n    entity2 = \"XZ Plane\"\n    solution = :flush\n    offset = 1.0\n", frame);
			Assert.Contains("  Child Insert_1 As :IvInsertConstraint\n    part1 = Bolt_1\n    entity1 = \"XY Plane\"\n    part2 = Plate_1\n    entity2 = \"XY Plane\"\n    distance = 2.0\n    axesOpposed? = True\n", frame);
			Assert.Contains("    entity2 = \"Mid\"\n    offset = 4.0\n    insideTangency? = True\n", frame);
			Assert.Contains("    Grounded? = False\n    Visible? = False\n", frame);
		}

		[Fact]
		public void AComponentThatIsNotAdoptedIsLeftOutWithItsConstraints()
		{
			Adopt(plate: false);
			Assert.DoesNotContain("Plate", Design("Frame"));
			Assert.Contains("Child Bolt_1 As :Bolt", Design("Frame"));
			Assert.Contains(reports, r => r.Description == "Constraint Mate:1 (IvMateConstraint) is left out: a component that it joins is not adopted.");
		}

		[Fact]
		public void AnAdoptionWithNoFolderStopsWithItsError()
		{
			Adopter adopter = new Adopter();
			adopter.Uom = app.UnitsOfMeasure;
			adopter.Instructions = new AdoptInstructions { OutputDirectory = string.Empty, Parts = new Part[0], Assemblies = new Assembly[0] };
			AdoptException error = Assert.Throws<AdoptException>(() => adopter.Adopt());
			Assert.Equal(AdoptError.NoOutputDirectory, error.ErrorCode);
			Assert.Equal("There is no folder to write the designs to.", error.Message);
		}

		[Fact]
		public void ADesignNameEditAcceptsOnlyDesignNames()
		{
			DesignNameEdit edit = new DesignNameEdit();
			edit.EditValue = "Bolt_2";
			Assert.True(edit.HaveValidValue);
			Assert.Equal(string.Empty, edit.ErrorText);
			edit.EditValue = "Bolt 2";
			Assert.False(edit.HaveValidValue);
			Assert.Equal("A design name has no spaces.", edit.ErrorText);
			edit.EditValue = "2Bolt";
			Assert.False(edit.HaveValidValue);
			Assert.Equal("A design name has letters, digits and underscores only.", edit.ErrorText);
			edit.EditValue = string.Empty;
			Assert.Equal("A design name is needed.", edit.ErrorText);
		}
	}
}
