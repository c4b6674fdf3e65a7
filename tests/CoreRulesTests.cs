using System.IO;
using Autodesk.Intent;
using Autodesk.Intent.Kernel;
using Xunit;

namespace Intent.Tests
{
	/// <summary>Rules of the core assembly that hold without the engine.</summary>
	public class CoreRulesTests
	{
		[Fact]
		public void TokensIgnoreCaseAndRejectBadStrings()
		{
			TokenManager tokens = TokenManager.Instance;
			int width = tokens.GetToken("CoreRulesWidth");
			Assert.Equal(width, tokens.GetToken("coreruleswidth"));
			Assert.Equal("CoreRulesWidth", tokens.GetString(width));
			Assert.Equal(-1, tokens.GetToken(new string('x', TokenManager.MaxToken)));
			Assert.Equal("<NoSuchToken>", tokens.GetString(-5));
			Assert.Equal("CoreRulesWidth", new TokenID("CORERULESWIDTH").AsString);
		}

		[Fact]
		public void FoldersFollowTheInstallFolder()
		{
			Settings.SetProductId("IntentTests");
			string root = Settings.GetFolderPath(FolderType.Root);
			Assert.Equal(Path.GetDirectoryName(Path.GetDirectoryName(typeof(Settings).Assembly.Location)), root.TrimEnd(Path.DirectorySeparatorChar));
			Assert.Equal(Path.Combine(root, "Library"), Settings.GetFolderPath(FolderType.Library));
			Assert.Equal(Path.Combine(root, "Library", "SystemIcons"), Settings.GetFolderPath(FolderType.Icons));
			Assert.True(Directory.Exists(Settings.GetFolderPath(FolderType.AppTemp)));
		}

		[Fact]
		public void UndoStackIsARingThatDropsItsOldestGroup()
		{
			CUndoStack stack = new CUndoStack(2);
			CUndoGroup a = new CUndoGroup("a", 0), b = new CUndoGroup("b", 0), c = new CUndoGroup("c", 0);
			stack.push(a);
			stack.push(b);
			stack.push(c);
			Assert.Same(c, stack.pop());
			Assert.Same(b, stack.pop());
			Assert.Null(stack.pop());
		}

		[Fact]
		public void NestedGroupsJoinTheirParentAndClosedGroupsTakeNoOps()
		{
			Module1.g_undoSupportsNesting = true;
			UndoActions.undoInit();
			int outerId, innerId;
			unsafe
			{
				UndoActions.undoBeginGroup(1, "outer", true, &outerId);
				UndoActions.undoBeginGroup(1, "inner", true, &innerId);
			}
			Assert.Equal(1, UndoActions.undoGroupLevel());
			CUndoStack.g_undoStack.topGroup().addItem(new CRuleOp());
			Assert.Equal(0, UndoActions.undoEndGroup(true));

			CUndoGroup outer = CUndoStack.g_undoStack.topGroup();
			Assert.Equal("outer", outer.GroupName);
			Assert.Equal(outerId, UndoActions.undoTransactionID());
			Assert.Equal(1, UndoActions.undoGroupOpCount());
			Assert.Equal(0, UndoActions.undoEndGroup(true));
			Assert.Equal(1000, outer.addItem(new CRuleOp()));
			Assert.Equal(1000, UndoActions.undoEndGroup(true));

			unsafe { UndoActions.undoBeginGroup(1, "empty", true, null); }
			UndoActions.undoEndGroup(true);
			Assert.Same(outer, CUndoStack.g_undoStack.topGroup());
		}
	}
}
