using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Intent.InventorUtils
{
    /// <summary>
    /// The table of all handles in the process, by handle string. Each new handle registers itself
    /// here, and Release takes it out again.
    /// </summary>
    internal class AllIvHandles
    {
        public static readonly AllIvHandles Instance = new AllIvHandles();

        private readonly Dictionary<string, IvHandleBase> _Handles = new Dictionary<string, IvHandleBase>();

        public void Add(string handle, IvHandleBase ivHandle)
        {
            _Handles.Add(handle, ivHandle);
        }

        public void Remove(string handle)
        {
            _Handles.Remove(handle);
        }

        /// <summary>
        /// Null when no handle is registered under the string.
        /// </summary>
        public IvHandleBase this[string handle]
        {
            get
            {
                IvHandleBase ivHandle;
                _Handles.TryGetValue(handle, out ivHandle);
                return ivHandle;
            }
        }

        /// <summary>
        /// The first registered handle of the object, or null when it has none.
        /// </summary>
        public IvHandleBase this[object inventorObject]
        {
            get { return _Handles.Values.FirstOrDefault(h => h.IvObject == inventorObject); }
        }
    }
}
