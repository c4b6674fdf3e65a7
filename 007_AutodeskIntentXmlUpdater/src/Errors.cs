namespace Autodesk.Intent.XmlUpdater
{
	/// <summary>The exit codes of the program.</summary>
	internal enum Errors
	{
		Success = 0,
		INVALID_ARGS,
		FILE_NOT_FOUND,
		ELEMENT_NOT_FOUND
	}
}
