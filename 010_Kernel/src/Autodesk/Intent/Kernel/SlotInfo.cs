/*
 * Pairs a part reference chain with a slot name, both fixed at construction and exposed as Ref and
 * Slot.
 */
namespace Autodesk.Intent.Kernel
{
    public class SlotInfo
    {
        private readonly TokenIDList _partRefChain;
        private readonly string _slotName;

        public SlotInfo(TokenIDList partRefChain, string slotName)
        {
            this._partRefChain = partRefChain;
            this._slotName = slotName;
        }

        public TokenIDList Ref
        {
            get
            {
                return this._partRefChain;
            }
        }

        public string Slot
        {
            get
            {
                return this._slotName;
            }
        }
    }
}
