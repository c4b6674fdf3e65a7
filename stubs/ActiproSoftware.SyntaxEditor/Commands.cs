// Stand-in for the Actipro SyntaxEditor edit commands and product resources, written from the
// calls in 020 and 021 (not from the maker's code): a command runs on the selection of an
// editor view (EditorView.RaiseEditCommand); the product's find/replace messages.
using System.Collections.Generic;
using System.Globalization;

namespace ActiproSoftware.SyntaxEditor.Commands
{
	public abstract class EditCommand
	{
		public abstract void Execute(EditCommandContext context);
	}

	/// <summary>What a command works on: the selection, and through it the editor and its document.</summary>
	public class EditCommandContext
	{
		public EditCommandContext(Selection selection, bool isFromKeyTyping)
		{
			Selection = selection;
			IsFromKeyTyping = isFromKeyTyping;
		}

		public Selection Selection { get; private set; }
		public bool IsFromKeyTyping { get; private set; }
		public SyntaxEditor SyntaxEditor { get { return Selection.View.SyntaxEditor; } }
		public Document Document { get { return SyntaxEditor.Document; } }
	}
}

namespace ActiproSoftware.Products.SyntaxEditor
{
	/// <summary>The product's strings (the find/replace dialog's messages).</summary>
	public sealed class AssemblyInfo
	{
		public static readonly AssemblyInfo Instance = new AssemblyInfo();
		AssemblyInfo() { Resources = new StringResources(); }
		public StringResources Resources { get; private set; }
	}

	public sealed class StringResources
	{
		static readonly Dictionary<string, string> strings = new Dictionary<string, string> {
			{ "FindReplaceForm_Error_Message", "The search failed." },
			{ "FindReplaceForm_PastSearchStartOffset_Message", "The search came back to where it started." },
			{ "FindReplaceForm_NotFound_Message", "The text was not found." },
		};

		/// <summary>The string for the key (one language only), or null.</summary>
		public string GetString(string name, CultureInfo culture)
		{
			string value;
			return strings.TryGetValue(name, out value) ? value : null;
		}
	}
}
