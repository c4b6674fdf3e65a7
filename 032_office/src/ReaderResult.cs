/// <summary>
/// Abstract base for part results, each written out through GetIntentValue's unmanaged pointer
/// arguments.
/// </summary>
internal abstract class ReaderResult
{
    public ReaderResult()
    {
    }

    public abstract unsafe void GetIntentValue(void* p, ArgList* args, Value* rv, void* reserved);
}
