extern alias hostlib;
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Intent;
using Autodesk.Intent.Inventor.StarterAddin;
using Inventor;
using Xunit;
using Fim = hostlib::Intent.Inventor.ivhostlib;
using Application = System.Windows.Forms.Application;
using Form = System.Windows.Forms.Form;

namespace Intent.Tests
{
	/// <summary>
	/// The host library (028 with 029): its rule functions, which the engine binds by name, called by
	/// a design's rules in the example host with the add-in active and an assembly open as the
	/// top-level document; and the file instance manager's signature, copy and checks.
	/// </summary>
	[Collection("Engine")]
	public class InventorHostLibraryTests : IDisposable
	{
		readonly string workspace = Path.Combine(Path.GetTempPath(), "HostLibrary" + Guid.NewGuid().ToString("N"));
		StandInApplication app;

		public InventorHostLibraryTests()
		{
			Directory.CreateDirectory(Path.Combine(workspace, "Design Files"));
			File.WriteAllText(Path.Combine(workspace, "Bolt.ipt"), "<Document LengthUnits='mm'><iMate Name='Foot' Kind='Tangent' Entity='XY Plane' InsideTangency='true' Offset='2 mm' /></Document>");
			File.WriteAllText(Path.Combine(workspace, "Plate.ipt"), "<Document LengthUnits='mm'><iMate Name='Seat' Kind='Tangent' Entity='XZ Plane' /></Document>");
			File.WriteAllText(Path.Combine(workspace, "Frame.iam"), "<Document LengthUnits='mm'><Occurrence File='Bolt.ipt' /><Occurrence File='Plate.ipt' />" +
				"<Sketch Name='Holes'><Point Position='1 2' /><Point Position='3 2' /></Sketch></Document>");
			File.WriteAllText(Path.Combine(workspace, "Frame.idw"), "<Document><Sheet Name='Sheet:1' /></Document>");
			IntentSession.DeInitialize();
			IntentAPI.Release();
		}

		public void Dispose()
		{
			if (app != null)
				app.Quit();
			Directory.Delete(workspace, true);
		}

		[Fact]
		public void ARulesHostFunctionsGiveTheHostsValuesSetItsPropertyAndMakeItsConstraintsiMateResultFeaturesAndViews_ABadArgumentIsAnEvaluationError()
		{
			string name = new DirectoryInfo(workspace).Name;
			File.WriteAllText(Path.Combine(workspace, "Design Files", name + "Root.iks"),
				"'! Intent Language(tm) 3.0\r\nDesign " + name + "Root : BasePart\r\n" +
				"  Child Bolt_1 As :BasePart\r\n  End Child\r\n  Child Plate_1 As :BasePart\r\n  End Child\r\n" +
				"  Child Sheet_1 As :BasePart\r\n  End Child\r\n  Child Sheet_2 As :BasePart\r\n  End Child\r\n  Child Cuts As :" + name + "Cuts\r\n  End Child\r\n" +
				"  Child Extrusion As :" + name + "Cuts\r\n  End Child\r\n" +
				"  Rule assemblyName As String = iv_TopLevelAssemblyName()\r\n" +
				"  Rule id As String = iv_guid()\r\n" +
				"  Rule major As Integer = iv_InventorMajorVersion()\r\n" +
				"  Rule locale As String = iv_Locale()\r\n" +
				"  Rule titled? As Boolean = iv_setSummaryProperty(Me, \"Title\", assemblyName & \" in \" & locale)\r\n" +
				"  Rule mate As String = iv_ensureMateConstraintExists(Bolt_1, \"XY Plane\", Plate_1, \"XZ Plane\", 5)\r\n" +
				"  Rule badMate As String = iv_ensureMateConstraintExists(Bolt_1, \"XY Plane\", 3, \"XZ Plane\", 5)\r\n" +
				"  Rule angle As String = iv_ensureAngleConstraintExists(Bolt_1, \"YZ Plane\", Plate_1, \"XY Plane\", 30)\r\n" +
				"  Rule badAngle As String = iv_ensureAngleConstraintExists(Bolt_1, \"YZ Plane\", Plate_1, \"XY Plane\", \"right\")\r\n" +
				"  Rule seat As String = iv_ensureiMateConstraintExists(Bolt_1, \"Foot\", Plate_1, \"Seat\")\r\n" +
				"  Rule badSeat As String = iv_ensureiMateConstraintExists(Bolt_1, \"Foot\", Plate_1, \"XZ Plane\")\r\n" +
				"End Design\r\n" +
				"Design " + name + "Cuts : BasePart\r\n" +
				"  Rule hole As String = iv_ensureAssemblyHoleFeatureExists(Root, \"Holes\", 2, 10)\r\n" +
				"  Rule cut As String = iv_ensureAssemblyExtrudeFeatureExists(Root, \"Holes\", 4)\r\n" +
				"  Rule badHole As String = iv_ensureAssemblyHoleFeatureExists(Root, \"Slots\", 2, 10)\r\n" +
				"  Rule view As String = iv_createBaseView(Root.Sheet_1, Root, 150, 100, 0.5)\r\n" +
				"  Rule flatView As String = iv_createFlatPatternView(Root.Sheet_1, Root.Plate_1, 300, 100, 1)\r\n" +
				"  Rule badView As String = iv_createBaseView(Root.Sheet_2, Root, 150, 100, 0.5)\r\n" +
				"End Design\r\n");
			File.WriteAllText(Path.Combine(workspace, Autodesk.Intent.IntentInventor.Addin.IvProjectSettings.ConfigurationFileName),
				"<AutodeskIntent><DesignsPath>Design Files</DesignsPath><Units><LinearUnits>kMillimeterLengthUnits</LinearUnits><AngularUnits>kDegreeAngleUnits</AngularUnits></Units><Dependents /></AutodeskIntent>");
			InventorHost.Program.Install();
			app = new StandInApplication { Workspace = workspace };
			app.LoadAddIn(new StandardAddInServer());
			AssemblyDocument frame = (AssemblyDocument)app.Documents.Open(Path.Combine(workspace, "Frame.iam"), true);
			DrawingDocument drawing = (DrawingDocument)app.Documents.Open(Path.Combine(workspace, "Frame.idw"), false);
			Part root = IntentAPI.Instance.ActiveRoot;

			Assert.Equal("Frame", root.GetRuleValue("assemblyName").ToString());
			Assert.Equal(36 + 2, root.GetRuleValue("id").ToString().Length);
			Assert.Equal(1, root.GetRuleValue("major").ToInteger());
			Assert.Equal("1033", root.GetRuleValue("locale").ToString());
			Assert.False(root.GetRuleValue("titled?").ToBoolean());
			Assert.Equal("Frame in 1033", frame.PropertySets["{F29F85E0-4FF9-1068-AB91-08002B27B3D9}"].Cast<Property>().Single(p => p.Name == "Title").Value);

			string handle = root.GetRuleValue("mate").ToString();
			MateConstraint mate = (MateConstraint)frame.ComponentDefinition.Constraints.Cast<AssemblyConstraint>().Single();
			Assert.Same(mate, hostlib::ivhostlib.LibraryGlobals.GetObjectFromHandler(handle));
			Assert.Equal(new[] { "Bolt:1", "Plate:1" }, new[] { mate.OccurrenceOne.Name, mate.OccurrenceTwo.Name });
			Assert.Equal("XZ Plane", ((WorkPlaneProxy)mate.EntityTwo).Name);
			Assert.Equal(0.5, (double)mate.Offset.Value, 9);

			IntentException error = Assert.ThrowsAny<IntentException>(() => root.GetRuleValue("badMate"));
			Assert.Contains("Managed exception in function 'iv_ensureMateConstraintExists': Entity2: there is no component 3.", error.Message);
			Assert.Single(frame.ComponentDefinition.Constraints.Cast<AssemblyConstraint>());

			// Each constraint that the root makes takes the place of the one it made before.
			handle = root.GetRuleValue("angle").ToString();
			AngleConstraint angle = (AngleConstraint)frame.ComponentDefinition.Constraints.Cast<AssemblyConstraint>().Single();
			Assert.Same(angle, hostlib::ivhostlib.LibraryGlobals.GetObjectFromHandler(handle));
			Assert.Equal(new[] { "YZ Plane", "XY Plane" }, new[] { ((WorkPlaneProxy)angle.EntityOne).Name, ((WorkPlaneProxy)angle.EntityTwo).Name });
			Assert.Equal(Math.PI / 6, (double)angle.Angle.Value, 9);
			error = Assert.ThrowsAny<IntentException>(() => root.GetRuleValue("badAngle"));
			Assert.Contains("'iv_ensureAngleConstraintExists': Argument 5 is \"right\", not a Number.", error.Message);

			handle = root.GetRuleValue("seat").ToString();
			iMateResult seat = frame.ComponentDefinition.iMateResults.Cast<iMateResult>().Single();
			Assert.Same(seat, hostlib::ivhostlib.LibraryGlobals.GetObjectFromHandler(handle));
			TangentConstraint tangent = (TangentConstraint)frame.ComponentDefinition.Constraints.Cast<AssemblyConstraint>().Single();
			Assert.Same(tangent, seat.Constraints[1]);
			Assert.Equal(new[] { "Bolt:1", "Plate:1" }, new[] { tangent.OccurrenceOne.Name, tangent.OccurrenceTwo.Name });
			Assert.True(tangent.InsideTangency);
			Assert.Equal(0.2, (double)tangent.Offset.Value, 9);
			error = Assert.ThrowsAny<IntentException>(() => root.GetRuleValue("badSeat"));
			Assert.Contains("'iv_ensureiMateConstraintExists': An iMate constraint joins two iMates.", error.Message);
			Assert.Single(frame.ComponentDefinition.iMateResults.Cast<iMateResult>());

			// The features and views are made by parts of their own: what a part makes is what it stands for.
			Part cuts = root.GetChildren().Single(c => c.RefChain.Last == "Cuts");
			Part extrusion = root.GetChildren().Single(c => c.RefChain.Last == "Extrusion");
			string[] handles = new[] { cuts.GetRuleValue("hole"), extrusion.GetRuleValue("cut"), cuts.GetRuleValue("view"), cuts.GetRuleValue("flatView") }.Select(v => v.ToString()).ToArray();
			StandInFeature[] features = frame.ComponentDefinition.Features.Cast<StandInFeature>().ToArray();
			StandInDrawingView[] views = drawing.ActiveSheet.DrawingViews.Cast<StandInDrawingView>().ToArray();
			Assert.Equal(features.Concat<object>(views), handles.Select(h => hostlib::ivhostlib.LibraryGlobals.GetObjectFromHandler(h)));
			Assert.Equal(new[] { 1.0, 3.0 }, features[0].HoleCenterPoints.Cast<Point2d>().Select(c => c.X));
			Assert.Equal(new[] { 0.2, 1.0, 0.4 }, new[] { features[0].HoleDiameter, features[0].Distance, features[1].Distance }.Select(d => Math.Round((double)d.Value, 9)));
			Assert.Equal(new object[] { "Holes", PartFeatureOperationEnum.kCutOperation }, new object[] { features[1].Sketch.Name, features[1].Operation });
			Assert.Equal(new object[] { frame, 15.0, 10.0, 0.5, false }, new object[] { views[0].Model, views[0].Center.X, views[0].Center.Y, views[0].Scale, views[0].FlatPattern });
			Assert.Equal(new object[] { "Plate.ipt", 30.0, 1.0, true }, new object[] { ((Document)views[1].Model).DisplayName, views[1].Center.X, views[1].Scale, views[1].FlatPattern });
			Assert.Contains("Managed exception in function 'iv_ensureAssemblyHoleFeatureExists': There is no sketch \"Slots\" in Frame.iam.",
				Assert.ThrowsAny<IntentException>(() => cuts.GetRuleValue("badHole")).Message);
			Assert.Contains("Managed exception in function 'iv_createBaseView': The part %%project.Root.Sheet_2 stands for nothing in the top-level assembly or an open drawing.",
				Assert.ThrowsAny<IntentException>(() => cuts.GetRuleValue("badView")).Message);
			// Seven Undos take back the transactions that made the three constraints, the two features and the two views.
			for (int i = 0; i < 7; i++)
				InventorHost.Program.Run(app, "Undo");
			Assert.Empty(frame.ComponentDefinition.Features);
			Assert.Empty(drawing.ActiveSheet.DrawingViews);
			Assert.Empty(frame.ComponentDefinition.Constraints);
			Assert.Empty(frame.ComponentDefinition.iMateResults);

			bool wizard = false;
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
			{
				timer.Tick += delegate
				{
					foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
					{
						wizard |= form is global::Intent.Adoption.AdoptWizard;
						form.Close();
					}
				};
				timer.Start();
				InventorHost.Program.Run(app, "Intent:Adopt");
			}
			Assert.True(wizard);
		}

		[Fact]
		public void TheSignatureTextHasEveryInput_AndItsOptionBitsBlankTheVersionFileUnitsAndDate()
		{
			using (new EngineSession())
			{
			Func<object, string> xml = options => Fim.PartSignatureHash.GetXml(7, 0.1, "Bolt.ipt", new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc), "Steel",
				new Fim.PartParametersCollection(new object[] { new object[] { "Length", 2.5 } }),
				new Fim.FeatureSuppressionStatesDictionary(new object[] { new object[] { "Fillet", true } }),
				new Fim.SkeletonPartInputsDictionary(new object[0]),
				new Fim.CachedCustomPropertiesCollection(new object[] { new object[] { "Part Number", "B-1" } }, Fim.CachedCustomPropertiesCollection.PartNumberInclusion.Include),
				Autodesk.Intent.Value.ValueFromObject(new object[0]), Autodesk.Intent.Value.ValueFromObject(new object[0]), Autodesk.Intent.Value.ValueFromObject(options));
			Assert.Equal("<Part i=\"7\" o=\"Bolt.ipt\" u=\"0.1\" dt=\"2020-01-02T03:04:05Z\" m=\"Steel\"><Parameters><Param n=\"Length\">2.5</Param></Parameters>" +
				"<Features><Feat n=\"Fillet\">true</Feat></Features><Skeletons /><Properties><Prop n=\"Part Number\">B-1</Prop></Properties>" +
				"<FeatureInputs><FeatInput>{}</FeatInput></FeatureInputs><SheetMetalInputs><SheetMetalInput>{}</SheetMetalInput></SheetMetalInputs></Part>", xml(null));
			Assert.StartsWith("<Part i=\"7\" o=\"ignored\" u=\"0.1\" dt=\"ignored\" m=\"Steel\">", xml(10));
			Assert.StartsWith("<Part i=\"ignored\" o=\"Bolt.ipt\" u=\"ignored\" dt=", xml(5));
			}
		}

		[Fact]
		public void ACopyMakesItsFileUnderALockFile_AndACopyThatFindsALockFileSaysWhoHoldsIt()
		{
			string from = Path.Combine(workspace, "Bolt.ipt"), to = Path.Combine(workspace, "Bolt_2.ipt");
			Assert.Equal(to, Fim.FileInstanceManager.CopyComponent(from, to));
			Assert.Equal(File.ReadAllText(from), File.ReadAllText(to));
			Assert.False(File.Exists(Fim.FileInstanceManager.LockFileName(to)));

			using (FileStream stream = File.Create(Fim.FileInstanceManager.LockFileName(to)))
				new XmlSerializer(typeof(Fim.LockFileContents)).Serialize(stream, new Fim.LockFileContents { MachineName = "Other", UserName = "someone" });
			File.Delete(to);
			Fim.FileInstanceManagerException error = Assert.Throws<Fim.FileInstanceManagerException>(() => Fim.FileInstanceManager.CopyComponent(from, to));
			Assert.Contains(to + " is locked:", error.Message);
			Assert.Contains("Machine name: Other", error.Message);
			Assert.Contains("User name: someone", error.Message);
			Assert.False(File.Exists(to));
		}

		[Fact]
		public void ParameterValuesAreEqualWithinTheTolerance_AfterTheirUnitsConversion()
		{
			Assert.True(new Fim.ParameterValue(1.0) == new Fim.ParameterValue(1.00005));
			Assert.False(new Fim.ParameterValue(1.0) == new Fim.ParameterValue(1.0002));
			Assert.True(new Fim.ParameterValue("Steel") == new Fim.ParameterValue("STEEL"));
			Assert.False(new Fim.ParameterValue("1") == new Fim.ParameterValue(1.0));

			Fim.FileInstanceManager.SetUnitsConversionFactor(0.1);
			Fim.ParameterValue converted = new Fim.ParameterValue(99.0);
			converted.SetConvertedValue(2.5, Fim.ParameterValue.UnitsType.Length);
			Assert.True(converted == new Fim.ParameterValue(25.0));
			converted.SetConvertedValue(Math.PI, Fim.ParameterValue.UnitsType.Angle);
			Assert.True(new Fim.ParameterValue(180.0) == converted);
		}
	}
}
