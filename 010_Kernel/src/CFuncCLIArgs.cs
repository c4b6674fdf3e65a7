/// <summary>
/// Holds four raw pointers (two untyped, an argument list and a result slot), which the constructor
/// stores exactly as given.
/// </summary>
public class CFuncCLIArgs
{
    public unsafe void* Pointer;

    public unsafe ArgList* args;

    public unsafe Value* retval;

    public unsafe void* bci;

    public unsafe CFuncCLIArgs(void* _p, ArgList* _args, Value* _retval, void* _bci)
    {
        this.Pointer = _p;
        this.args = _args;
        this.retval = _retval;
        this.bci = _bci;
    }
}
