namespace std
{
    /// <summary>
    /// The native side treats this as an opaque 40-byte block, so the layout size must not change;
    /// the single field only gives the struct a body.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
    internal struct NativeBlock
    {
        private long _data;

        public static unsafe void CopyFrom(NativeBlock* d, NativeBlock* e)
        {
            Module1.CopyAssign(d, e);
        }

        public static unsafe void Destroy(NativeBlock* d)
        {
            Module1.TidyEH(d);
        }
    }
}
