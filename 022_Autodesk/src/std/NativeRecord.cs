namespace std
{
    internal struct NativeRecord
    {
        /// <summary>
        /// Assignment is delegated to native code, which owns the buffer contents behind both
        /// pointers.
        /// </summary>
        public static unsafe void Assign(NativeRecord* d, NativeRecord* e)
        {
            Module1.AssignBufferDescriptor(d, e);
        }
    }
}
