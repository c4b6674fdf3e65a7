/*
 * Builds a library data table from the collection by delegating to a fresh
 * ProjectDesignsTableCreator.
 */
namespace Autodesk.Intent.Common.UI.Config
{
	internal static class ProjectDesignsTable
	{
		public static Autodesk.Intent.LibraryDataTable GetDataTable(ProjectDesignsFunctionsCollection pdc)
		{
			ProjectDesignsTableCreator tableCreator = new ProjectDesignsTableCreator(pdc);
			return tableCreator.CreateTable();
		}
	}
}
