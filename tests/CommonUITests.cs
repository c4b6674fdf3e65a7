using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Autodesk.Intent;
using Autodesk.Intent.Common.UI;
using Autodesk.Intent.Common.UI.Config;
using Autodesk.Intent.Common.UI.Controls;
using Autodesk.Intent.Common.UI.Dialogs;
using Autodesk.Intent.Common.UI.SyntaxEditor;
using Autodesk.Intent.Common.UI.SyntaxEditor.Forms;
using Xunit;
using Options = ActiproSoftware.SyntaxEditor.FindReplaceOptions;
using OptionsControl = Autodesk.Intent.Common.UI.SyntaxEditor.Controls.FindReplaceOptions;

namespace Intent.Tests
{
	/// <summary>
	/// Rules of the common UI (020) that need no model: design name checks, the source analyzer,
	/// the find dialog's options, the error dialog's buttons and the auto-height text box.
	/// </summary>
	public class CommonUITests
	{
		static readonly DesignsEnumerator NoDesigns = new DesignsEnumerator(new Design[0]);

		const string Source =
			"' A box\r\n" +
			"Design Box : BasicPart\r\n" +
			"  Parameter Rule Length As Number = 10\r\n" +
			"  Rule Area As Number\r\n" +
			"    Area = Length * Length\r\n" +
			"  End Rule\r\n" +
			"  Child Lid As :Plate\r\n" +
			"    Width = Length\r\n" +
			"    Height = 2\r\n" +
			"  End Child\r\n" +
			"End Design\r\n";

		static SyntaxEditorControl Editor()
		{
			return new SyntaxEditorControl { Text = Source };
		}

		static IToken TokenAt(SyntaxEditorControl editor, string text)
		{
			TokenCollection tokens = editor.Editor.Document.Tokens;
			return tokens[tokens.IndexOf(Source.IndexOf(text))];
		}

		[Fact]
		public void NewDesignName_ValidUnusedName_IsAccepted()
		{
			Assert.Equal("", APIUtil.ValidateNewDesignName("Box", NoDesigns, null));
			Assert.Equal("", APIUtil.ValidateNewDesignName("Box", NoDesigns, "Plate"));
		}

		[Fact]
		public void NewDesignName_Empty_IsRefused()
		{
			Assert.Equal("Enter a name for the design.", APIUtil.ValidateNewDesignName("  ", NoDesigns, null));
		}

		[Fact]
		public void NewDesignName_Invalid_IsRefusedNamingIt()
		{
			Assert.Contains("Box Lid", APIUtil.ValidateNewDesignName("Box Lid", NoDesigns, null));
		}

		[Fact]
		public void NewDesignName_SameAsSystemDesign_IsRefused()
		{
			Assert.NotEqual("", APIUtil.ValidateNewDesignName("plate", NoDesigns, "Plate"));
		}

		[Fact]
		public void TextAnalyzer_FindsDesignHeaderAndEnd()
		{
			SyntaxEditorControl editor = Editor();
			TextRange design, endDesign;
			Assert.True(editor.TextAnalyzer.FindDesign(out design, out endDesign));
			Assert.Equal("Design Box :", Source.Substring(design.StartOffset, design.EndOffset - design.StartOffset));
			Assert.Equal(Source.IndexOf("End Design"), endDesign.StartOffset);
			TextRange function, endFunction;
			Assert.False(editor.TextAnalyzer.FindFunction(out function, out endFunction));
		}

		[Fact]
		public void TextAnalyzer_FindsRulesAndChildrenByName()
		{
			SyntaxEditorControl editor = Editor();
			Assert.Equal(Source.IndexOf("Rule Area"), editor.TextAnalyzer.FindRuleToken("area").StartOffset);
			Assert.Null(editor.TextAnalyzer.FindRuleToken("Volume"));
			IToken child = editor.TextAnalyzer.FindChildToken("Lid");
			Assert.Equal(Source.IndexOf("Child Lid"), child.StartOffset);
			Assert.Equal(new[] { "Width", "Height" }, editor.TextAnalyzer.GetSpecifiedChildRuleParameterNames(child).ToArray());
		}

		[Fact]
		public void TextAnalyzer_ReadsChildRuleDesign()
		{
			SyntaxEditorControl editor = Editor();
			string design, childRule;
			Assert.True(editor.TextAnalyzer.IsChildRuleIdentifier(TokenAt(editor, "Plate"), out design, out childRule));
			Assert.Equal("Plate", design);
			Assert.Equal("Lid", childRule);
			Assert.False(editor.TextAnalyzer.IsChildRuleIdentifier(TokenAt(editor, "BasicPart"), out design, out childRule));
		}

		[Fact]
		public void TextAnalyzer_TellsLeftHandSidesAndAnnotationTargets()
		{
			SyntaxEditorControl editor = Editor();
			Assert.True(editor.TextAnalyzer.IsLhsIdentifier(TokenAt(editor, "Area =")));
			Assert.False(editor.TextAnalyzer.IsLhsIdentifier(TokenAt(editor, "Length * Length")));
			Assert.Equal(AnnotationPosition.Design, editor.TextAnalyzer.GetNextAnnotationPosition(TokenAt(editor, "' A box")));
			Assert.Equal(AnnotationPosition.Rule, editor.TextAnalyzer.GetNextAnnotationPosition(TokenAt(editor, "Rule Area")));
		}

		[Fact]
		public void TextAnalyzer_FindString_HonoursCase()
		{
			SyntaxEditorControl editor = Editor();
			Assert.Equal(Source.IndexOf("End Rule"), editor.TextAnalyzer.FindString("END RULE", false).StartOffset);
			Assert.True(editor.TextAnalyzer.FindString("END RULE", true) == new TextRange());
		}

		[Fact]
		public void EditorError_MarksTheTokenTextOnItsLine_OrTheWholeLine()
		{
			SyntaxEditorControl editor = Editor();
			editor.SetError(new SyntaxErrorSpanIndicator(), 4, "length", "Length is not defined", false);
			editor.SetError(new CompilerErrorSpanIndicator(), 5, "Volume", "No such rule", false);
			SpanIndicatorLayer errors = editor.Editor.Document.SpanIndicatorLayers["Errors"];
			int line4 = Source.IndexOf("    Area = Length");
			Assert.Equal(new TextRange(line4 + 11, line4 + 17), errors[0].TextRange);
			int line5 = Source.IndexOf("  End Rule");
			Assert.Equal(new TextRange(line5, line5 + "  End Rule".Length), errors[1].TextRange);
			editor.ClearError();
			Assert.Equal(0, errors.Count);
		}

		[Fact]
		public void FindOptionsControl_RoundTripsOptions()
		{
			Options source = new Options { MatchCase = true, MatchWholeWord = true, SearchUp = true, SearchHiddenText = false, SearchType = FindReplaceSearchType.Wildcard };
			Options copy = new Options();
			OptionsControl control = new OptionsControl();
			control.UpdateUIFromFindReplaceOptions(source);
			control.UpdateFindReplaceOptionsFromUI(copy);
			Assert.True(copy.MatchCase && copy.MatchWholeWord && copy.SearchUp && !copy.SearchHiddenText);
			Assert.Equal(FindReplaceSearchType.Wildcard, copy.SearchType);

			control.UpdateUIFromFindReplaceOptions(new Options());
			control.UpdateFindReplaceOptionsFromUI(copy);
			Assert.False(copy.MatchCase || copy.MatchWholeWord || copy.SearchUp);
			Assert.Equal(FindReplaceSearchType.Normal, copy.SearchType);
		}

		class TestFindForm : FindForm
		{
			public TestFindForm(Options options) : base(null, options) { }
			public void Find() { OnFindButtonClick(); }
		}

		[Fact]
		public void FindDialog_KeepsOptionsThroughItsControls()
		{
			Options options = new Options { FindText = "Rule", MatchCase = true, SearchType = FindReplaceSearchType.RegularExpression };
			using (TestFindForm form = new TestFindForm(options))
			{
				form.Options = options;
				options.FindText = "changed";
				options.MatchCase = false;
				options.SearchType = FindReplaceSearchType.Normal;
				form.Find();
			}
			Assert.Equal("Rule", options.FindText);
			Assert.True(options.MatchCase);
			Assert.Equal(FindReplaceSearchType.RegularExpression, options.SearchType);
		}

		[Fact]
		public void ErrorDialog_OffersCloseAndTheAskedButtons()
		{
			IntentApplicationException error = new IntentApplicationException("Error", "Rule Length has no value");
			using (IntentErrorDialog dialog = new IntentErrorDialog(error, IntentErrorDialog.ButtonOptions.Ignore | IntentErrorDialog.ButtonOptions.Debug))
			{
				string[] buttons = dialog.Controls.Find("buttonPanel", false)[0].Controls.Cast<Control>().Select(c => c.Text).OrderBy(t => t).ToArray();
				Assert.Equal(new[] { "Close", "Debug", "Ignore" }, buttons);
				Assert.Equal(IntentErrorDialog.ButtonOptions.Close, dialog.ErrorDialogResult);
			}
		}

		[Fact]
		public void AutoHeightTextBox_GrowsWithItsLines()
		{
			using (AutoHeightTextBox box = new AutoHeightTextBox())
			{
				box.Text = "one\r\ntwo\r\nthree";
				int fontHeight = box.Font.Height;
				Assert.Equal(3 * fontHeight + fontHeight / 2 + 1, box.Height);
				box.Font = new System.Drawing.Font(box.Font.FontFamily, box.Font.Size * 2);
				fontHeight = box.Font.Height;
				Assert.Equal(3 * fontHeight + fontHeight / 2 + 1, box.Height);
			}
		}
	}
}
