namespace Autodesk.Intent.UI.PartEditor.InventorControls
{
	/// <summary>
	/// The half of the entity selection that hooks its pick handlers to the select events of the
	/// host's interaction, which the running command started, and unhooks them again.
	/// </summary>
	public sealed partial class InventorEntitySelection
	{
		private void SetupSelectEvents()
		{
			_selectEvents = _interactionEvents.SelectEvents;
			_selectEvents.OnPreSelect += _selectEvents_OnPreSelect;
			_selectEvents.OnSelect += _selectEvents_OnSelect;
		}

		/// <summary>
		/// Stops taking picks; selection is set up again by the next SetupSelectionEvents.
		/// </summary>
		private void CleanupSelectionEvents()
		{
			if (_selectEvents == null)
				return;
			_selectEvents.OnPreSelect -= _selectEvents_OnPreSelect;
			_selectEvents.OnSelect -= _selectEvents_OnSelect;
			_selectEvents.Enabled = false;
			_selectEvents = null;
		}
	}
}
