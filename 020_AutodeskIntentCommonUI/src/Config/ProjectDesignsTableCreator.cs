namespace Autodesk.Intent.Common.UI.Config
{
	/// <summary>
	/// Builds the design tree table (designs under their parent designs, in User and System
	/// groups) of a collection's designs.
	/// </summary>
	internal class ProjectDesignsTableCreator
	{
		private readonly ProjectDesignsFunctionsCollection _collection;

		public ProjectDesignsTableCreator(ProjectDesignsFunctionsCollection collection)
		{
			_collection = collection;
		}

		public LibraryDataTable CreateTable()
		{
			return new DesignsEnumerator(_collection.Designs).GetDataTable(true);
		}
	}
}
