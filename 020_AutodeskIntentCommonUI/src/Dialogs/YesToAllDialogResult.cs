namespace Autodesk.Intent.Common.UI.Dialogs
{
	/// <summary>
	/// The answer of a YesToAllDialog; None when it was closed without one.
	/// </summary>
	public enum YesToAllDialogResult
	{
		None,
		Yes,
		YesToAll,
		No,
		NoToAll
	}
}
