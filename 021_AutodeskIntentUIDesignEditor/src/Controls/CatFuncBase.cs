namespace Autodesk.Intent.UI.DesignEditor.Controls
{
    /// <summary>
    /// A row of the function browser (a category or a function): each gets its own id, and names
    /// the id of the category it belongs to (0 at the top).
    /// </summary>
    public abstract class CatFuncBase
    {
        private static int lastId;

        protected CatFuncBase(string name, int parentId)
        {
            Name = name;
            ParentId = parentId;
            Id = ++lastId;
        }

        public string Name { get; private set; }

        public int ParentId { get; private set; }

        public int Id { get; private set; }
    }
}
