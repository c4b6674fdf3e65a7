namespace Autodesk.Intent.Common.UI
{
	/// <summary>
	/// What the design editor does with the named rule when it opens a design.
	/// </summary>
	public enum DesignEditorSelectOption
	{
		/// <summary>Just open the design.</summary>
		None,
		/// <summary>Select the rule's text.</summary>
		Select,
		/// <summary>Add the rule to the design when it is not there yet, then select it.</summary>
		Create
	}
}
