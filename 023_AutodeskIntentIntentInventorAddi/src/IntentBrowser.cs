namespace Autodesk.Intent.IntentInventor.Addin
{
	/// <summary>
	/// The part of the model that the user works on, as the Intent browser selects it; the host
	/// highlights its objects.
	/// </summary>
	internal static class IntentModelBrowser
	{
		internal static Part SelectedPart { get; private set; }

		internal static void SetSelectedPart(Part part)
		{
			SelectedPart = part;
			UI.ModelCrossHighlighter.DoCrossHighlight(part, false);
		}
	}

	/// <summary>
	/// Whether the Intent browser shows now (Active), and whether the user keeps it shown when an
	/// Intent environment is entered again (ShowIntentBrowser).
	/// </summary>
	internal static class IntentBrowserTrack
	{
		internal static bool ShowIntentBrowser { get; set; } = true;

		internal static bool Active { get; set; }

		/// <summary>
		/// Keeps whether the browser shows now as the user's choice.
		/// </summary>
		internal static void ReadState()
		{
			ShowIntentBrowser = Active;
		}
	}
}
