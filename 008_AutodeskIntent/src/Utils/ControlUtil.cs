/*
 * Runs a delegate on the thread that owns the Windows Forms control it is bound to. It goes
 * through Control.Invoke only when that control reports InvokeRequired. Delegates bound to
 * anything else, and static ones, run directly on the calling thread. Overloads cover an untyped
 * delegate with an argument array, a parameterless MethodInvoker and a one-argument generic
 * Action.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows.Forms;

namespace Autodesk.Intent.Utils
{
    /// <summary>Utility methods to invoke delegates on the thread that owns their
    /// target Windows Forms control.</summary>
    public static class ControlUtil
    {
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Windows.Forms.Control.Invoke(System.Delegate,System.Object[])", Justification = "This method pattern is the framework's recommended way to invoke without knowing at run-time whether invocation is required.")]
        public static object InvokeIfNecessary(Delegate handler, params object[] args)
        {
            if (handler == null)
                throw new ArgumentNullException("handler");

            // Only instance delegates whose target is a Control can be marshalled; a static method
            // has a null Target, so it gives null here.
            Control control = handler.Target as Control;

            if (control == null || !control.InvokeRequired)
            {
                try
                {
                    return handler.DynamicInvoke(args);
                }
                catch (TargetInvocationException ex)
                {
                    // Rethrows the handler's own exception, so callers see its type rather than
                    // the reflection wrapper.
                    throw ex.InnerException;
                }
            }
            else
                return control.Invoke(handler, args);
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Windows.Forms.Control.Invoke(System.Delegate,System.Object[])", Justification = "This method pattern is the framework's recommended way to invoke without knowing at run-time whether invocation is required.")]
        public static void InvokeIfNecessary(MethodInvoker handler)
        {
            if (handler == null)
                throw new ArgumentNullException("handler");

            Control control = handler.Target as Control;

            if (control == null || !control.InvokeRequired)
                handler.Invoke();
            else
                control.Invoke(handler);
        }

        public static void InvokeIfNecessary<T>(Action<T> handler, T arg)
        {
            Control control = handler.Target as Control;

            if (control == null || !control.InvokeRequired)
            {
                handler(arg);
            }
            else
            {
                // The argument is placed in an array because Control.Invoke takes its arguments as
                // object[]; the call blocks until the owning thread has run the handler.
                control.Invoke(handler, new object[] { arg });
            }
        }
    }
}
