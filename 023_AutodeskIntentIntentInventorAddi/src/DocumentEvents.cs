namespace Autodesk.Intent.IntentInventor.Addin
{
	using System;
	using System.Collections.Generic;
	using Inventor;

	/// <summary>
	/// Encapsulates events used to track a document lifetime.
	/// </summary>
	internal class DocumentEvents : InventorEventsBase
	{
		/// <summary>
		/// Conditionally adds a watcher which tracks the doc lifetime. Exceptions indicate if this document has already
		/// been watched. No watcher is added if "doc" is null.
		/// </summary>
		/// <param name="doc">Document to watch. If null, no watcher is added.</param>
		internal static void AddWatcher(Inventor.Document doc)
		{
			if (doc != null)
			{
				var watcher = new DocumentEvents(doc);

				if (!string.IsNullOrEmpty(doc.FullDocumentName))
				{
					// Add throws ArgumentException when the name is already a key, so a second
					// watcher for the same document fails here. Because of the comparer,
					// "C:\A.ipt" and "c:\a.ipt" count as the same key.
					ActiveWatchers.Add(doc.FullDocumentName, watcher);
				}
			}
		}

		/// <summary>
		/// Detaches the watcher which tracks the doc and forgets it, so the document can be watched
		/// again when it opens again. Nothing happens if this document's lifetime is not being tracked.
		/// </summary>
		/// <param name="doc">Document to stop tracking.</param>
		internal static void RemoveWatcher(Inventor.Document doc)
		{
			DocumentEvents watcher;

			// A document with an empty name is never stored, so there is nothing to look up or
			// detach.
			if (!string.IsNullOrEmpty(doc.FullDocumentName) &&
				ActiveWatchers.TryGetValue(doc.FullDocumentName, out watcher))
			{
				watcher.Detach();
				ActiveWatchers.Remove(doc.FullDocumentName);
			}
		}

		private Inventor.Document m_inventorDoc;
		/// <summary>
		/// Keys are full document names compared ordinally without regard to case, one watcher per
		/// name.
		/// </summary>
		private static Dictionary<string, DocumentEvents> ActiveWatchers = new Dictionary<string, DocumentEvents>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Private pattern guards from external instantiation.
		/// </summary>
		/// <param name="doc">Document to watch.</param>
		private DocumentEvents(Inventor.Document doc)
		{
			this.m_inventorDoc = doc;

			Attach();
		}

		/// <summary>
		/// Event handler for document changes (such as, iProperties edit). Marks the event as handled.
		/// </summary>
		private void OnDocumentChange(CommandTypesEnum ReasonsForChange, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
		{
			// Every change is reported as handled and nothing else is done.
			HandlingCode = HandlingCodeEnum.kEventHandled;
		}

		/// <summary>
		/// Event handler for document close. Disposes this watcher before the document closes.
		/// </summary>
		private void OnDocumentClose(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
		{
			// Close is raised both before and after. Only the before pass disposes, so the watcher
			// is released while the document is still open.
			if (BeforeOrAfter == EventTimingEnum.kBefore)
			{
				(this as IDisposable).Dispose();
			}

			HandlingCode = HandlingCodeEnum.kEventHandled;
		}
	}
}
