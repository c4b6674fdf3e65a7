using System;
using System.Reflection;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
    /// <summary>
    /// Invokes the delegate in some context such as an undo group
    /// </summary>
    internal static class WrapIn
    {
        /// <summary>
        /// Delegates are run through reflection so both the void and the value-returning forms
        /// share one path.
        /// </summary>
        public delegate void CallHandler();

        /// <summary>
        /// The reflection wrapper exception is replaced by its inner exception, so callers see the
        /// exception the delegate threw; the original stack trace is lost.
        /// </summary>
        static Object Invoke(Delegate toCall)
        {
            try
            {
                // Note: unwrapping the exception and throwing the inner exception because it's more helpful that way
                return toCall.Method.Invoke(toCall.Target, new object[]{} );
            }
            catch(TargetInvocationException wrapper)
            {
                throw wrapper.InnerException;
            }
        }

        /// <summary>
        /// Inside a user-opened undo group the call joins that group; otherwise it gets its own
        /// group, which is ended only if the delegate returns without throwing.
        /// </summary>
        static Object _Call(string groupName, Delegate toCall)
        {
            if (DFKWrapper.UndoGroupUserIsOpen)
            {
                return Invoke(toCall);
            }
            using (UndoGroup ug = new UndoGroup(groupName))
            {
                Object ret = Invoke(toCall);
                ug.End();
                return ret;
            }
        }

        /// <summary>
        /// Will perform an action an execute a delegate in the context of an Undo Group.
        /// </summary>
        /// <param name="groupName">the name of the undo group</param>
        /// <param name="toCall">the delegate to call</param>
        public static void UndoGroup(string groupName, CallHandler toCall)
        {
            _Call(groupName, toCall);
        }

        /// <summary>
        /// Will perform an action an execute a delegate in the context of an Undo Group.
        /// <seealso cref="UndoGroup(string, CallHandler)"/>
        /// </summary>
        /// <param name="groupName">the name of the undo group</param>
        /// <param name="toCall">the delegate to call</param>
        public static RETTYPE UndoGroup<RETTYPE>(string groupName, CallHandler<RETTYPE> toCall)
        {
            // The cast back from object is safe because the delegate returns RETTYPE.
            return (RETTYPE)_Call(groupName, toCall);
        }

        public delegate RETTYPE CallHandler<RETTYPE>();
    }
}
