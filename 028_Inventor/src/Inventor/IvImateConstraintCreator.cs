/*
 * Constraint creator that joins two iMate definitions; it reads no extra arguments and builds its
 * result from the two proxies through iMateResults.
 */
using Autodesk.Intent;
using Inventor;
namespace Inventor
{
    class IvImateConstraintCreator : IvConstraintCreator
    {
        public unsafe IvImateConstraintCreator(void* p, ArgList* args, global::Value* rv, void* reserved) : base(p, args, rv, reserved)
        {
        }

        #region overridden virtual functions
        protected override void ProcessTypeSpecificArgs()
        {
        }

        protected override void CreateImateResult_Imate1_Imate2()
        {
            // Both proxies are cast to iMateDefinition, so each must hold one.
            iMateResult = iMateResults.AddByTwoiMates((iMateDefinition)oProxy1, (iMateDefinition)oProxy2);
        }

        #endregion //overridden virtual functions
    }
}
