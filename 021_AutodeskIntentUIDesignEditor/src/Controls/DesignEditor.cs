/*
 * Two CatFuncBase subclasses that pass their parent category's Id, or 0 when there is no parent,
 * to the base constructor.
 */
namespace Autodesk.Intent.UI.DesignEditor.Controls
{
    public class FunctionCategory : CatFuncBase
    {
        public FunctionCategory(string name, FunctionCategory parentCat)
            : base(name, parentCat != null ? parentCat.Id : 0)
        {
        }
    }

    public class FunctionInfo : CatFuncBase
    {
        public FunctionInfo(string name, FunctionCategory cat)
            : base(name, cat != null ? cat.Id : 0)
        {
        }
    }
}
