using Inventor;

namespace Autodesk.Intent.IntentInventor.Addin
{
	/// <summary>
	/// Handles the host's application events. Each document that opens gets a watcher of its lifetime
	/// (DocumentEvents), which goes after it closes. The engine holds the Intent model of the active
	/// assembly: when another assembly becomes active, the model's text is kept (ModelCache) and the
	/// assembly's own is loaded, or a new model whose root is the project's root design; it is dropped
	/// when its assembly closes. The assembly of the model is the host library's top-level assembly.
	/// </summary>
	internal class ApplicationEvents : InventorEventsBase
	{
		/// <summary>The assembly whose model the engine holds.</summary>
		private static string s_modelDocument;

		internal ApplicationEvents()
		{
			Attach();
		}

		private void OnOpenDocument(_Document DocumentObject, string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
		{
			HandlingCode = HandlingCodeEnum.kEventNotHandled;
			if (BeforeOrAfter == EventTimingEnum.kAfter)
				DocumentEvents.AddWatcher((Document)DocumentObject);
		}

		private void OnActivateDocument(_Document DocumentObject, string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
		{
			HandlingCode = HandlingCodeEnum.kEventNotHandled;
			if (BeforeOrAfter != EventTimingEnum.kAfter || DocumentObject.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject || FullDocumentName == s_modelDocument)
				return;
			Model model = TheAddin.IntentAPI.ActiveModel;
			if (s_modelDocument != null)
				ModelCache.SaveModelString(s_modelDocument, model.Export());
			if (!model.IsEmpty)
				model.Reset();
			string text = ModelCache.GetModelString(FullDocumentName);
			ivhostlib.LibraryGlobals.SetTopLevelAssemblyDocument((AssemblyDocument)DocumentObject);
			model.LoadFromString(text.Length > 0 ? text : "Node\r\nChild Root As :" + AddinConfiguration.ProjectRootDesignName + "\r\nEnd Child\r\nEnd Node\r\n");
			ivhostlib.LibraryGlobals.AfterModelOpen();
			s_modelDocument = FullDocumentName;
			AddinUI.EnableDisableButtons();
		}

		private void OnCloseDocument(_Document DocumentObject, string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
		{
			HandlingCode = HandlingCodeEnum.kEventNotHandled;
			if (BeforeOrAfter != EventTimingEnum.kAfter)
				return;
			DocumentEvents.RemoveWatcher((Document)DocumentObject);
			ModelCache.Remove(FullDocumentName);
			if (FullDocumentName != s_modelDocument)
				return;
			s_modelDocument = null;
			ivhostlib.LibraryGlobals.SetTopLevelAssemblyDocument(null);
			TheAddin.IntentAPI.ActiveModel.Reset();
			AddinUI.EnableDisableButtons();
		}
	}

	/// <summary>
	/// The add-in's handler set of the host's file access events; it handles none of them.
	/// </summary>
	internal class FileAccessEvents : InventorEventsBase
	{
		internal FileAccessEvents()
		{
			Attach();
		}
	}

	/// <summary>
	/// The add-in's handler set of the host's file dialog events; it handles none of them.
	/// </summary>
	internal class FileUIEvents : InventorEventsBase
	{
		internal FileUIEvents()
		{
			Attach();
		}
	}

	/// <summary>
	/// The add-in's handler set of the host's user input events; it handles none of them.
	/// </summary>
	internal class UserInputEvents : InventorEventsBase
	{
		internal UserInputEvents()
		{
			Attach();
		}
	}

	/// <summary>
	/// Watches how the host resolves the files that documents reference; the add-in keeps one.
	/// </summary>
	internal class FileResolutionWatcher
	{
	}
}
