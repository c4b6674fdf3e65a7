namespace Autodesk.Intent.Common.UI
{
	/// <summary>
	/// A control of a DataViewerDialog that shows a rule value.
	/// </summary>
	public interface IValueViewer
	{
		void LoadValue(Value value);
	}
}
