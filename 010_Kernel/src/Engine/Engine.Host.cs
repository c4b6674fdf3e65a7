// The host library of the session and the calls of its rule functions. A standard library that no
// library definition names is a host library: hostlib, or the library that the host puts in its
// place (CADHost.StandardLibraries). It is the assembly of that name beside the kernel, and its
// Module1 holds the entry points (void* part, ArgList* args, Value* rv, void* reserved) that the
// native kernel found through the library's exports. A rule's call of a function that no library
// defines goes to the entry point of that name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent.Kernel
{
    internal static unsafe partial class Engine
    {
        /// <summary>The kernel's host library, which a CAD host replaces with its own.</summary>
        public const string HostLibraryName = "hostlib";

        internal delegate void HostEntryPoint(void* p, ArgList* args, global::Value* rv, void* reserved);

        private static readonly List<Type> s_hostModules = new List<Type>();
        private static readonly Dictionary<string, HostEntryPoint> s_hostEntryPoints = new Dictionary<string, HostEntryPoint>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Loads the host library of the name, when its assembly is beside the kernel.</summary>
        internal static void LoadHostLibrary(string name)
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(Engine).Assembly.Location), name + ".dll");
            Type module = File.Exists(file) ? Assembly.LoadFrom(file).GetType("Module1") : null;
            if (module != null)
                s_hostModules.Add(module);
        }

        private static void ForgetHostLibraries()
        {
            s_hostModules.Clear();
            s_hostEntryPoints.Clear();
        }

        /// <summary>The entry point of the name in the host libraries, or null.</summary>
        internal static HostEntryPoint HostFunction(string name)
        {
            HostEntryPoint entry;
            if (s_hostEntryPoints.TryGetValue(name, out entry))
                return entry;
            Type[] signature = { typeof(void*), typeof(ArgList*), typeof(global::Value*), typeof(void*) };
            foreach (Type module in s_hostModules)
            {
                MethodInfo method = module.GetMethod(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase,
                                                     null, signature, null);
                if (method != null)
                {
                    entry = (HostEntryPoint)Delegate.CreateDelegate(typeof(HostEntryPoint), method);
                    break;
                }
            }
            s_hostEntryPoints[name] = entry;
            return entry;
        }

        /// <summary>
        /// Calls a host entry point with the calling part, the arguments in an ArgList record (the
        /// count, then the Value of each argument at 8 + 16 (i - 1)) and a Value for the result. An
        /// error that the entry point raises is an evaluation error.
        /// </summary>
        internal static object CallHost(HostEntryPoint entry, EnginePart self, List<KeyValuePair<string, object>> args)
        {
            IntPtr list = Handles.New(args, 8 + 16 * args.Count);
            *(uint*)list = (uint)args.Count;
            for (int i = 0; i < args.Count; i++)
                *(IntPtr*)((byte*)list + 8 + 16 * i) = Handles.New(new ValueBox(args[i].Value), 16);
            IntPtr rv = Handles.Alloc(16);
            try
            {
                entry(self != null ? (void*)self.Handle : null, (ArgList*)list, (global::Value*)rv, null);
                return ValueOf((global::Value*)rv);
            }
            catch (Exception e) when (!(e is EvaluationError))
            {
                throw new EvaluationError(e.Message);
            }
            finally
            {
                for (int i = 0; i < args.Count; i++)
                    Handles.Release(*(IntPtr*)((byte*)list + 8 + 16 * i));
                Handles.Release(*(IntPtr*)rv);
                Handles.Release(list);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(rv);
            }
        }

        /// <summary>A managed value in a Value record, as the kernel's values hold it.</summary>
        internal static void SetValue(global::Value* value, object managed)
        {
            object[] array = managed as object[];
            *(IntPtr*)value = Handles.New(new ValueBox(array != null ? new List<object>(array) : managed), 16);
        }
    }
}

/// <summary>The argument natives of the kernel library `dfk`.</summary>
internal static unsafe partial class Module1
{
    /// <summary>The Value of a call's argument: of the name when one is given, else at the one-based index; null when there is none.</summary>
    public static Value* dfk_getArg(void* voidbci, uint name, int index, void* p, ArgList* args)
    {
        List<KeyValuePair<string, object>> list = Handles.Get<List<KeyValuePair<string, object>>>(args);
        if (name != 0 && list != null)
            index = list.FindIndex(a => a.Key != null && Engine.Token(a.Key) == name) + 1;
        return args != null && index >= 1 && index <= (int)args->count ? (Value*)((byte*)args + 8 + 16 * (index - 1)) : null;
    }

    /// <summary>The managed engine has no geometric modeler of its own: the host draws the model, so there is nothing to turn off.</summary>
    public static int dfk_disableModeler()
    {
        return 0;
    }
}
