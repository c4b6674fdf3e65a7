/*
 * Command that forces two full garbage collections, each followed by waiting for pending
 * finalizers.
 */
using System;
using Autodesk.Intent.HostServices.Commands;

namespace Autodesk.Intent.IntentInventor.Addin.Commands
{
    /// <summary>
    /// Runs .NET garbage collection
    /// </summary>
    internal class GarbageCollectCommand : SimpleCommand 
    {
        protected override void OnExecute()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // The second pass frees objects released by the finalizers that just ran.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
