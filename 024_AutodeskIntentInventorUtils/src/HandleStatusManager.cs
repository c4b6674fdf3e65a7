/*
 * Keeps a process-wide record of which handles are marked deleted, where being in the set means
 * being deleted. A null handle always reads as not deleted, and setting a status on it does
 * nothing.
 */
using System.Collections.Generic;

namespace Autodesk.Intent.InventorUtils
{
    internal class HandleStatusManager
    {
        /// <summary>
        /// Membership uses each object's own equality. Marking a handle deleted twice still stores
        /// one entry.
        /// </summary>
        static HashSet<object> g_pDeletionStatusMap = new HashSet<object>();
        
        public static bool GetHandleDeletionStatus(object handle)
        {
            if (handle == null)
            {
                return false;
            }
            return g_pDeletionStatusMap.Contains(handle);
        }
    
        public static void SetHandleDeletionStatus(object handle, bool status)
        {
            if (handle == null)
            {
                return;
            }
            if (status)
            {
                g_pDeletionStatusMap.Add(handle);
            }
            else
            {
                g_pDeletionStatusMap.Remove(handle);
            }
        }

        /// <summary>
        /// Has the same effect as setting the status to false.
        /// </summary>
        public static void Remove(object handle)
        {
            SetHandleDeletionStatus(handle, false);
        }
    }
}
