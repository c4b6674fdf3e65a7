// The managed engine behind the kernel library `dfk`: the objects that Module1's dfk_* functions
// and lowapi hand out as native handles. A handle points at a small unmanaged record that holds
// the fields the kernel code reads; Handles maps the record back to its managed object.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

namespace Autodesk.Intent.Kernel
{
    /// <summary>
    /// Unmanaged records and strings handed to the kernel code, and the objects behind the records.
    /// Everything is allocated with AllocHGlobal, so dfk_free releases any of it.
    /// </summary>
    internal static unsafe class Handles
    {
        private static readonly Dictionary<IntPtr, object> s_objects = new Dictionary<IntPtr, object>();

        /// <summary>A zeroed record of the given size that stands for the object.</summary>
        public static IntPtr New(object owner, int size)
        {
            IntPtr record = Alloc(size);
            s_objects[record] = owner;
            return record;
        }

        public static T Get<T>(void* record) where T : class
        {
            object owner;
            return (record != null && s_objects.TryGetValue((IntPtr)record, out owner)) ? owner as T : null;
        }

        public static void Release(IntPtr record)
        {
            if (s_objects.Remove(record))
                Marshal.FreeHGlobal(record);
        }

        public static IntPtr Alloc(int size)
        {
            IntPtr block = Marshal.AllocHGlobal(Math.Max(size, 1));
            byte* p = (byte*)block;
            for (int i = 0; i < size; i++)
                p[i] = 0;
            return block;
        }

        public static char* String(string s)
        {
            return s == null ? null : (char*)Marshal.StringToHGlobalUni(s);
        }

        /// <summary>A null-terminated array of strings, released with Module1.freeStrings.</summary>
        public static char** Strings(IList<string> strings)
        {
            char** array = (char**)Alloc((strings.Count + 1) * sizeof(char*));
            for (int i = 0; i < strings.Count; i++)
                array[i] = String(strings[i]);
            return array;
        }

        /// <summary>A zero-terminated token list, released with dfk_free.</summary>
        public static uint* Tokens(IList<TokenID> tokens)
        {
            uint* list = (uint*)Alloc((tokens.Count + 1) * sizeof(uint));
            for (int i = 0; i < tokens.Count; i++)
                list[i] = (uint)(int)tokens[i];
            return list;
        }

        public static List<string> ToStrings(char** strings)
        {
            List<string> result = new List<string>();
            for (int i = 0; strings != null && strings[i] != null; i++)
                result.Add(new string(strings[i]));
            return result;
        }
    }

    /// <summary>The kinds of rule the language has.</summary>
    internal enum EngineRuleKind { Basic, Child, Method, Group }

    /// <summary>A rule of a design or a dynamic (shadow) rule of a part, compiled from its XML.</summary>
    internal sealed class EngineRule
    {
        public string Name;
        public EngineRuleKind Kind;
        public List<string> Flags = new List<string>();
        public string TypeName;
        /// <summary>The rule's element of IntentParser's tree (BasicRule, Child, Method or Group).</summary>
        public XmlElement Element;
        /// <summary>The rule's source text, as the parser's MainSource gives it.</summary>
        public string Source;
        public EngineDesign Design;
        public Dictionary<string, string> Annotations = new Dictionary<string, string>();
        public IntPtr Handle;
        /// <summary>A dynamic (shadow) rule of a part, and whether it was deleted.</summary>
        public bool Dynamic;
        public bool Deleted;
        /// <summary>A child rule under the name of each parameter it gives, as the parts it makes see it.</summary>
        public Dictionary<uint, EngineRule> Given;

        public bool Has(string flag)
        {
            return Flags.Exists(f => string.Equals(f, flag, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>A design compiled from its source: rules in source order, mixins in order.</summary>
    internal sealed class EngineDesign
    {
        public string Name;
        public List<string> Mixins = new List<string>();
        public List<EngineRule> Rules = new List<EngineRule>();
        public Dictionary<string, string> Annotations = new Dictionary<string, string>();
        public string Source;
        /// <summary>The annotations and the Design line, as the parser's MainSource gives them.</summary>
        public string Header = string.Empty;
        public string Comment = string.Empty;
        public string EndComment = string.Empty;
        public string LoadPath;
        public string Library;
        public bool Locked;
        public int ModificationCount;
        public bool Valid = true;
        public IntPtr Handle;
    }

    /// <summary>A function compiled from its source.</summary>
    internal sealed class EngineFunction
    {
        public string Name;
        public XmlElement Element;
        public string ReturnType;
        public string Source;
        public string LoadPath;
        public string Library;
        public bool Locked;
        public int ModificationCount;
        public bool Valid = true;
        public Dictionary<string, string> Annotations = new Dictionary<string, string>();
        public IntPtr Handle;
    }

    /// <summary>A named library: a folder of source files, in the search path or not.</summary>
    internal sealed class EngineLibrary
    {
        public string Name;
        public string PrettyName;
        public string Type = "TextFile";
        public string Location;
        public bool Locked;
        public bool IsSystem;
        public string Product = string.Empty;
        public string HelpId = string.Empty;
        public string ResourceAssembly = string.Empty;
        public string ResourceCollection = string.Empty;
        public bool AllUsers;
        public LM_table Designs = new LM_table();
        public LM_table Functions = new LM_table();
    }

    /// <summary>The input status of a design for the parameters given: its completion and the parameters not given.</summary>
    internal sealed class EngineInputPack
    {
        public DFKInputStatus.CompletionStatus Status;
        /// <summary>A zero-terminated token list, freed with the pack.</summary>
        public IntPtr Remaining;
    }

    /// <summary>A part of the model: an instance of a design, below its parent.</summary>
    internal sealed class EnginePart
    {
        public string Name;
        public EngineDesign Design;
        public EnginePart Parent;
        public List<EnginePart> Children = new List<EnginePart>();
        /// <summary>The child rule of the parent that made this part, and its index in a quantity.</summary>
        public EngineRule ChildRule;
        public int Index;
        /// <summary>Dynamic rules set on this part, by name, in the order they were added.</summary>
        public List<EngineRule> DynamicRules = new List<EngineRule>();
        /// <summary>The CiPart record: deleted flag at +0, name token at +24, ref chain id at +28.</summary>
        public IntPtr Handle;
    }
}
