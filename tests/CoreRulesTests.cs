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
	}
}
