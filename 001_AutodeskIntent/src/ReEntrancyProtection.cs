using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Intent
{
    /// <summary>
    /// A reentrancy exception is used to specify errors where a method is about to be called twice.
    /// Each such call should have a different ProtectionArea identifier to tell the exceptions apart.
    /// </summary>
    public class ReentrancyException : IntentException
    {
        /// <summary>
        /// Internal because throwing these exceptions is only meant to happen within the SDK
        /// </summary>
        /// <param name="protectionArea"></param>
        internal ReentrancyException(ProtectionArea protectionArea)
            : base(Intent.ExceptionCategory.Miscellaneous, GetErrorString(protectionArea))
        {
        }

        /// <summary>
        /// The protection area is converted to a string using .ToString()
        /// </summary>
        /// <param name="protectionArea">The protection area that would be breached</param>
        /// <returns>The description of this particular exception</returns>
        private static string GetErrorString(ProtectionArea protectionArea)
        {
            // The message names the area through the enum's ToString, so renaming an enum member
            // changes the message.
            return String.Format(
                Properties.Resources.AttemptToMakeReEntrantCallTo0,
                protectionArea.ToString());
        }
    }

    /// <summary>
    /// ReEntrancyProtection is used in order to protect areas from being called when it's not
    /// expected.
    /// </summary>
    static class ReEntrancyProtection
    {
        /// <summary>
        /// Flags indicating the protection area state for each Protection area.
        /// </summary>
        private static Dictionary<ProtectionArea, bool> _ProtectionDictionary;

        /// <summary>
        /// Initializes the dictionary with false flags.
        /// </summary>
        static ReEntrancyProtection()
        {
            // Every area starts unblocked; because all enum values are added, the indexer in _Call
            // never misses a key.
            _ProtectionDictionary = new Dictionary<ProtectionArea, bool>();

            ProtectionArea[] values = (ProtectionArea[])Enum.GetValues(typeof(ProtectionArea));

            foreach (ProtectionArea value in values)
            {
                _ProtectionDictionary.Add(value, false);
            }
        }

        /// <summary>
        /// Called with the protection area, and a delegate pointing to a method.  If the area is well
        /// blocked, performs the call and returns the return value.
        /// </summary>
        /// <param name="protectionArea">Protection area of the method being called.</param>
        /// <param name="toCall">A delegate that calls the method itself.</param>
        /// <returns>The method's return type, or default(RETTYPE) if the return type is void.</returns>
        private static object _Call(ProtectionArea protectionArea, Delegate toCall)
        {
            // If something in this case has entered, throw a protection exception
            if (_ProtectionDictionary[protectionArea])
            {
                // A second entry into a blocked area throws before anything runs, and the flag
                // stays set for the outer call.
                throw new ReentrancyException(protectionArea);
            }

            // Disallow this protection area until we're done
            _ProtectionDictionary[protectionArea] = true;

            // The flags are static and not locked, so this guard only works for calls on one
            // thread.
            try
            {
                // Call the requested method
                return toCall.Method.Invoke(toCall.Target, new object[0]);
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                // Discard the TIE, put the actual exception on.
                throw ex.InnerException;
            }
            finally
            {
                // Regardless of what happens, we want to allow this method again once we're done
                _ProtectionDictionary[protectionArea] = false;
            }
        }

        /// <summary>
        /// A delegate matching any parameterless method
        /// </summary>
        public delegate RETTYPE CallHandler<RETTYPE>();

        /// <summary>
        /// Call this function in order to comply with the ReEntrancyProtection policy.
        /// </summary>
        /// <typeparam name="RETTYPE">The return type of the method being called</typeparam>
        /// <param name="protectionArea">The protection area of the method being called</param>
        /// <param name="toCall">The function call itself.</param>
        /// <returns>The method's return value.</returns>
        public static RETTYPE Check<RETTYPE>(ProtectionArea protectionArea, CallHandler<RETTYPE> toCall)
        {
            // For value types the cast requires the delegate to return that exact boxed type.
            return (RETTYPE)_Call(protectionArea, toCall);
        }
    }
}
