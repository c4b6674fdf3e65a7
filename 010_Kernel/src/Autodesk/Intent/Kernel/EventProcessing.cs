/*
 * Temporarily switches Module1's global event part and event flag. The constructor saves the
 * current values and installs the new ones, and Dispose restores the saved values. Nested scopes
 * must be disposed in reverse order of creation, since each one restores what it saw when it was
 * built.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Intent.Kernel
{
    public class EventProcessing : IDisposable
    {
        private bool m_flag;
        private bool m_previousFlag;
        private unsafe void* m_part;
        private unsafe void* m_previousPart;

        public unsafe EventProcessing(void* p, [MarshalAs(UnmanagedType.U1)] bool flag)
        {
            m_flag = flag;
            m_previousPart = Module1.g_eventPart;
            m_part = p;
            Module1.g_eventPart = p;
            m_previousFlag = Module1.g_doEvents;
            Module1.g_doEvents = flag;
        }

        private unsafe void RestorePreviousState()
        {
            Module1.g_doEvents = m_previousFlag;
            Module1.g_eventPart = m_previousPart;
        }

        #region Dispose

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The class declares no finalizer, so the globals are restored only through an
            // explicit Dispose.
            if (disposing == true)
            {
                RestorePreviousState();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
