/*
 * A slot whose unbinding is reported to managed code. Before the base unbind, it captures the
 * slot's reference chain and its value converted to a managed object. Once the base unbind
 * returns, it adds an UnboundSlot record to UnboundSlotCollection.
 */
using System;
using System.Runtime.InteropServices;


namespace Autodesk.Intent.Kernel
{
    class CSlotExternal : CSlot
    {
        public unsafe CSlotExternal(uint name, CiPart* owner)
            : base(name, owner)
        {

        }

        #region Public Member Functions
        public override unsafe int unbind([MarshalAs(UnmanagedType.U1)] bool unbindDependents)
        {
            TokenIDList chain = null;
            Autodesk.Intent.UnboundSlot unBoundSlot = null;
            chain = lowapi.ListFromTokens(*(int*)((IntPtr)m_owner + 28));
            TokenID ruleTokenID = new TokenID((int)Name);
            chain = chain + ruleTokenID;
            object valueInfo = null;
            // The value is converted before base.unbind, because deleteValue clears m_value. If
            // the base call throws, no record is added.
            valueInfo = Conversion.FromIntentValue(m_value);
            unBoundSlot = new Autodesk.Intent.UnboundSlot(chain, valueInfo);
            int returnVal = base.unbind(unbindDependents);

            Autodesk.Intent.UnboundSlotCollection.Instance.Add(unBoundSlot); 
            return returnVal;
        }
        #endregion
        // following methods override the base class CSlot
        #region Public Member Functions

        public override unsafe int deleteValue()
        {
            if (m_bound)
            {
                m_bound = false;
                m_value = null;
            }
            return 0; // successful
        }

        #endregion       
    }

}
