using System.Xml;
using Autodesk.Intent;
using Autodesk.Intent.Language;
using Xunit;

namespace Intent.Tests
{
	/// <summary>033's IntentParser through the GoldParser stand-in and the Intent3.cgt grammar.</summary>
	public class ParserTests
	{
		const string Source =
			"' boxes\r\n" +
			"<%%DisplayName(\"Box\")> _\r\n" +
			"Design Box : Base Other\r\n" +
			"  ' width of the box\r\n" +
			"  Parameter Rule width As Number = 2.5\r\n" +
			"  Rule color As Name = :Red\r\n" +
			"  Child lid As :Lid, Quantity = 2\r\n" +
			"    size = width * 2\r\n" +
			"  End Child\r\n" +
			"  Method grow(d As Number) As Number\r\n" +
			"    Return width + d\r\n" +
			"  End Method\r\n" +
			"  Group sizes(w, h)\r\n" +
			"    w = 1\r\n" +
			"  End Group\r\n" +
			"End Design\r\n" +
			"\r\n" +
			"Function twice(x As Number) As Number\r\n" +
			"  Return x * 2\r\n" +
			"End Function\r\n";

		static XmlElement Parse(string source)
		{
			IntentParser parser = new IntentParser();
			Assert.True(parser.parseString(source));
			return parser.xmlDoc().DocumentElement;
		}

		#region parse

		[Fact]
		public void ParsesDesignAndFunction()
		{
			XmlElement root = Parse(Source);
			Assert.Equal("Declarations", root.Name);
			XmlElement design = (XmlElement)root.SelectSingleNode("Design[@name='Box']");
			Assert.Equal(2, design.SelectNodes("ID_List[@type='mixins']/ID").Count);
			Assert.NotNull(design.SelectSingleNode("Annotation/Assignment[@name='%%DisplayName']"));
			XmlNode rules = design.SelectSingleNode("Rules");
			Assert.Equal(new[] { "BasicRule", "BasicRule", "Child", "Method", "Group" }, new[] { rules.ChildNodes[0].Name, rules.ChildNodes[1].Name, rules.ChildNodes[2].Name, rules.ChildNodes[3].Name, rules.ChildNodes[4].Name });
			Assert.NotNull(rules.SelectSingleNode("BasicRule[@name='width']/Flags/ID[@name='Parameter']"));
			Assert.Contains("' width of the box", rules.SelectSingleNode("BasicRule[@name='width']/SourceBlock/InitialComment").InnerText);
			Assert.Equal("Red", ((XmlElement)rules.SelectSingleNode("BasicRule[@name='color']//LiteralExpr[@type='Name']")).GetAttribute("value"));
			Assert.NotNull(rules.SelectSingleNode("Child[@name='lid']/Quantity"));
			Assert.NotNull(rules.SelectSingleNode("Child[@name='lid']/ParamList/Assignment[@name='size']/BinaryExpr"));
			Assert.NotNull(rules.SelectSingleNode("Method[@name='grow']/FormalArgs/FormalArg[@name='d']"));
			Assert.NotNull(root.SelectSingleNode("Function[@name='twice']/Body/ExitCont[@type='Return']"));
		}

		[Fact]
		public void ParsesNodeModel()
		{
			XmlElement root = Parse("'! Intent Language(tm) 3.0\r\nNode\r\nRule x As Number = 1\r\nEnd Node\r\n");
			Assert.NotNull(root.SelectSingleNode("Node/Rules/BasicRule[@name='x']/Body/Assignment"));
		}

		#endregion

		#region name checks

		[Theory]
		[InlineData("Width", true, IntentSourceUtil.NameValidationResult.Status.Valid)]
		[InlineData("Rule", false, IntentSourceUtil.NameValidationResult.Status.Keyword)]
		[InlineData("1abc", false, IntentSourceUtil.NameValidationResult.Status.InvalidCharacters)]
		[InlineData("a b", false, IntentSourceUtil.NameValidationResult.Status.EmbeddedSpaces)]
		public void ChecksNames(string name, bool valid, IntentSourceUtil.NameValidationResult.Status status)
		{
			IntentSourceUtil.NameValidationResult result = new IntentSourceUtil.NameValidationResult();
			Assert.Equal(valid, IntentSourceUtil.IsValidName(name, result));
			Assert.Equal(status, result.ValidationStatus);
			Assert.Equal(valid, new Utilities().IsValidIdentifier(name));
		}

		[Fact]
		public void ChecksNameLiterals()
		{
			Assert.True(IntentSourceUtil.IsValidNameLiteral("Steel"));
			Assert.True(IntentSourceUtil.IsValidNameLiteral("Rule"));
			Assert.False(IntentSourceUtil.IsValidNameLiteral("1x"));
		}

		#endregion

		#region errors and rule names

		[Fact]
		public void SyntaxErrorGivesItsLine()
		{
			ParserException e = Assert.Throws<ParserException>(() => new IntentParser().parseString("Design A\r\n  Rule x = = 1\r\nEnd Design\r\n"));
			Assert.Equal(ParserStatus.TokenError, e.ParserStatus);
			Assert.Equal(2, e.LineNumber);
		}

		[Fact]
		public void GetsRuleName()
		{
			Assert.Equal("width", IntentSourceUtil.getRuleName("Parameter Rule width As Number = 10"));
			Assert.Equal("lid", IntentSourceUtil.getRuleName("Child lid As :Lid\r\nEnd Child"));
		}

		#endregion
	}
}
