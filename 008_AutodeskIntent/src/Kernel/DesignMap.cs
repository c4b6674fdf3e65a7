/*
 * Keeps a single process-wide map from TokenID to native pointers. The map is created on first
 * read with an initial capacity of 1024, and every later read returns the same instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace Autodesk.Intent.Kernel
{
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords")]
    public static class DesignMap
    {
        /// <summary>
        /// Stays null until Instance is first read.
        /// </summary>
        static Dictionary<TokenID, IntPtr> _MAP;

        public static Dictionary<TokenID, IntPtr> Instance
        {
            get
            {
                if (_MAP == null)
                {
                    _MAP = new Dictionary<TokenID, IntPtr>(1024);
                }

            return _MAP;
            }
        }
    }
}
