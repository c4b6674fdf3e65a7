namespace Autodesk.Intent.Kernel
{
    /// <summary>
    /// Contains information specific to a specific slot of a design.
    /// </summary>
    public class SlotInfo
    {
        private readonly TokenIDList _partRefChain;
        private readonly string _slotName;

        /// <summary>
        /// Initialize a new instance of the <see cref="SlotInfo"/> class.
        /// </summary>
        /// <param name="partRefChain">The part reference chain for a part.</param>
        /// <param name="slotName">The name of the slot in the part for this information</param>
        public SlotInfo(TokenIDList partRefChain, string slotName)
        {
            // The chain is stored as the reference passed in, so later changes to that list are
            // seen through Ref.
            _partRefChain = partRefChain;
            _slotName = slotName;
        }

        /// <summary>
        /// The part reference chain for a part.
        /// </summary>
        public TokenIDList Ref
        {
            get { return _partRefChain; }
        }

        /// <summary>
        /// The name of the slot that this information if for.
        /// </summary>
        public string Slot
        {
            get { return _slotName; }
        }
    }
}
