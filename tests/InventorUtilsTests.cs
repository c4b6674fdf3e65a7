using System;
using System.IO;
using System.Linq;
using Autodesk.Intent.InventorUtils;
using Autodesk.Intent.Kernel;
using Inventor;
using Parameter = Inventor.Parameter;
using Xunit;

namespace Intent.Tests
{
	/// <summary>
	/// The shared layer of the CAD add-ins (024), through its own calls on a stand-in host with a
	/// part and an assembly that holds it.
	/// </summary>
	public class InventorUtilsTests
	{
		readonly StandInApplication app = new StandInApplication();
		readonly AssemblyDocument frame;
		readonly ComponentOccurrence bracket;

		public InventorUtilsTests()
		{
			string folder = Path.Combine(Path.GetTempPath(), "InventorUtilsTests");
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "Bracket.ipt"), "<Document LengthUnits='mm'><Parameter Name='Length' Expression='25 mm' /><Parameter Name='Note' Expression='3' /></Document>");
			File.WriteAllText(Path.Combine(folder, "Frame.iam"), "<Document><Occurrence File='Bracket.ipt' /></Document>");
			ThisApplication.Initialize(app);
			frame = (AssemblyDocument)ThisApplication.Documents.Open(Path.Combine(folder, "Frame.iam"), true);
			bracket = frame.ComponentDefinition.Occurrences[1];
		}

		static Parameter Length(ComponentOccurrence occurrence)
		{
			return ((PartComponentDefinition)occurrence.Definition).Parameters[1];
		}

		[Fact]
		public void AttributesAndDesignPropertiesAreWrittenAndReadBack()
		{
			string name;
			Iv.setIntentName(bracket, "Bracket_1");
			Iv.setIntentAttribute(bracket, "IntentName", "Bracket_2");
			Assert.True(Iv.getIntentName(bracket, out name));
			Assert.Equal("Bracket_2", name);
			Assert.Equal("Bracket_2", InventorGlobals.GetRefChain(bracket));

			Assert.False(Iv.isIntentComponent(bracket));
			Iv.setIsIntentComponent(bracket);
			Assert.True(Iv.isIntentComponent(bracket));
			Assert.False(Iv.getIntentAttribute(bracket, "IntentCreated", out name));
			InventorObjectUtil.AddTransientAttribute(bracket, "Face", "Top");
			Assert.Equal("Top", InventorObjectUtil.GetTransientAttribute(bracket, "Face"));

			InventorGlobals.InitializeInterestInfo("{7B2D71D4-8F71-4600-8EFC-B5A2F785B926}", 2, "1.0");
			Iv.setIntentDesign((Document)frame, "Frame");
			Iv.setIntentDesign((Document)frame, "FrameDesign");
			PropertySet intent = frame.PropertySets[Iv.STR_INTENT_PROPERTYSET_INTERNALNAME];
			Assert.Equal("FrameDesign", intent.Cast<Property>().Single(p => p.PropId == Iv.INTENT_PROPERTYID_RUNTIME_DESIGN).Value);
			Assert.Equal("1.0", frame.DocumentInterests.Cast<DocumentInterest>().Single().ClientData);
		}

		[Fact]
		public void MissingAttributeSetsReadAsAbsent()
		{
			string name;
			WorkPlane plane = frame.ComponentDefinition.WorkPlanes[1];
			Assert.False(Iv.getIntentName(plane, out name));
			Assert.Equal(string.Empty, name);
			Assert.False(Iv.getIntentName("not a host object", out name));
			Assert.Null(InventorObjectUtil.GetTransientAttribute(plane, "Face"));
			Assert.False(InventorObjectUtil.IsIntentComponent(plane));
			Assert.Equal(string.Empty, InventorGlobals.GetRefChain(plane));
		}

		[Fact]
		public void HandlesResolveToTheirObjectsAndTagThem()
		{
			var chain = new TokenIDList { new TokenID("Frame"), new TokenID("Bracket_1") };
			var handle = new IvxComponentOccurrenceHandle(bracket, chain);
			Assert.StartsWith("Iv:", handle.Handle);
			Assert.Same(bracket, IvHandle<ComponentOccurrence>.Get(handle.Handle));
			Assert.Same(bracket, InventorGlobals.GetObjectFromHandler(handle.Handle));
			Assert.Same(handle, IvHandleBase.GetHandle(bracket));
			Assert.Equal("Frame.Bracket_1", InventorGlobals.GetRefChain(bracket));
			Assert.True(handle.IsIntent);
			Assert.True(handle.MarkForDelete());
			Assert.True(handle.IsMarkedForDelete());
			Assert.True(handle.UnMarkForDelete());
			Assert.False(IvxComponentHandle<ComponentOccurrence>.IsMarkedForDelete(bracket));
			Assert.False(new IvxPatternOccurrenceHandle(bracket, null).MarkForDelete());

			var docHandle = new IvxAssemblyDocumentHandle(frame, new TokenID("Frame"));
			Assert.Same(frame, IvxDocumentHandle.GetGenericDocument(docHandle.Handle));
			Assert.Null(IvHandle<ComponentOccurrence>.Get(docHandle.Handle));
			Assert.Equal("Frame", frame.PropertySets[Iv.STR_INTENT_PROPERTYSET_NAME].Cast<Property>().Single().Value);
			Assert.NotEqual(handle.Handle, docHandle.Handle);
		}

		[Fact]
		public void UnknownAndReleasedHandlesResolveToNothing()
		{
			var handle = new IvxWorkPlaneHandle(frame.ComponentDefinition.WorkPlanes[1], null);
			string text = handle.Handle;
			Assert.Null(InventorGlobals.GetObjectFromHandler("Iv:0"));
			handle.Release();
			handle.Release();
			Assert.Null(handle.Handle);
			Assert.Null(InventorGlobals.GetObjectFromHandler(text));
		}

		[Fact]
		public void LocalTransactionsCommitAndAbort()
		{
			var manager = (StandInTransactionManager)app.TransactionManager;
			Parameter length = Length(bracket);
			var commit = new LocalTransaction(frame, "Rename");
			Iv.setIntentName(bracket, "Bracket_1");
			commit.EOT();
			Assert.Equal("Rename", manager.Committed.Cast<StandInTransaction>().Single().DisplayName);

			using (new LocalTransaction(frame, "Resize"))
			{
				ParameterMigration.SetValue(length, 4.0);
				Iv.setIntentName(bracket, "Bracket_9");
			}
			string name;
			Iv.getIntentName(bracket, out name);
			Assert.Equal("Bracket_1", name);
			Assert.Equal(2.5, ParameterMigration.GetValue(length));
			Assert.Single(manager.Committed);
		}

		[Fact]
		public void AGlobalTransactionTakesInTheLocalOnesAndPauses()
		{
			var manager = (StandInTransactionManager)app.TransactionManager;
			var render = new GlobalTransaction(frame);
			var local = new LocalTransaction(frame, "Inside");
			Iv.setIntentName(bracket, "Bracket_3");
			local.EOT();
			local.ABORT();
			Assert.Empty(manager.Committed);
			Assert.True(GlobalTransaction.Pause());
			Assert.StartsWith("Render at ", manager.Committed.Cast<StandInTransaction>().Single().DisplayName);
			Assert.False(GlobalTransaction.Pause());
			GlobalTransaction.Continue();
			var after = new LocalTransaction(frame, "After");
			Iv.setIntentName(bracket, "Bracket_4");
			after.EOT();
			render.ABORT();
			Assert.Single(manager.Committed);
			Assert.True(Iv.getIntentName(bracket, out string name));
			Assert.Equal("Bracket_3", name);
		}
	}
}
