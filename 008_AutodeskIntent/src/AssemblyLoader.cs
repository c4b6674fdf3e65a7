/*
 * Resolves type names and member names against the assemblies loaded in the current AppDomain,
 * giving a chosen host assembly the first look. SetupHostAssembly picks that assembly. GetType
 * then tries Type.GetType, the KnownNetTypes table, each loaded assembly's exported types, and
 * finally every DLL in the TempSearchPaths folders, recording both hits and final misses in
 * KnownNetTypes. FindName reflects over a type and bundles its matching constructors, nested type,
 * methods, property and field into a FunctionInfo; for COM objects it can fall back to
 * GetTypeFromDomain, which finds an interface the object answers to through QueryInterface.
 * FindExportedTypeName maps dotted names to public static members and keeps each answer, misses
 * included, in _fiCache.
 */
namespace Autodesk.Intent
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Reflection;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices.ComTypes;
    using System.Reflection.Emit;
    using Autodesk.IntentBase.Properties;

    public static class AssemblyLoader
    {
        /// <summary>
        /// Null until SetupHostAssembly finds a match; each lookup below that uses it checks for
        /// null first.
        /// </summary>
        private static Assembly _HostAssembly;
        public static Assembly HostAssembly
        {
            get
            {
                return _HostAssembly;
            }
        }

        public static void SetupHostAssembly(string assemblyName, int majorVersion)
        {
            _HostAssembly = null;
            var applicationDomain = AppDomain.CurrentDomain;
            var assemblies = applicationDomain.GetAssemblies();
            foreach (var assembly in assemblies)
            {
                if (string.Equals(assembly.GetName().Name, assemblyName, StringComparison.OrdinalIgnoreCase)
                    && assembly.GetName().Version.Major == majorVersion)
                {
                    _HostAssembly = assembly;
                    break;
                }
            }
        }

        /// <summary>
        /// Lets a nested type match the dotted spelling of its name. Reflection gives FullName
        /// "Ns.Outer+Inner", so the exact test in MatchingType fails for "Ns.Outer.Inner"; here
        /// DeclaringType.FullName ("Ns.Outer") plus "." plus Name ("Inner") rebuilds that dotted
        /// form.
        /// </summary>
        private static bool IsNestedType(Type type, string name, StringComparison stringComparison)
        {
            // Top-level types never have this bit set, so past this test DeclaringType is
            // non-null.
            if((type.Attributes & TypeAttributes.NestedPublic) != TypeAttributes.NestedPublic)
            {
                return false;
            }
            var declaringType = type.DeclaringType;
            // A cheap prefix test rules out most names before the dotted name is built.
            if(!name.StartsWith(declaringType.FullName, stringComparison))
            {
                return false;
            }
            var nestedTypeName = declaringType.FullName + "." + type.Name;
            return name.Equals(nestedTypeName, stringComparison);
        }

        private static bool MatchingType(Type type, string name, bool ignoreCase)
        {
            // The same comparison is used for the FullName test and the nested-type test.
            var stringComparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            if (name.Equals(type.FullName, stringComparison))
            {
                return true;
            }
            return IsNestedType(type, name, stringComparison);
        }

        /// <summary>
        /// Searches only public exported types. SingleOrDefault gives null for no match and throws
        /// InvalidOperationException when several match, which can happen with ignoreCase when two
        /// names differ only in case; that exception is not one of the two caught here.
        /// </summary>
        private static Type GetType(Assembly assembly, string name, bool throwOnError, bool ignoreCase)
        {
            Type type;
            try
            {
                var exportedTypes = assembly.GetExportedTypes();
                var matches =
                    from t in exportedTypes
                    where MatchingType(t, name, ignoreCase)
                    select t;
                type = matches.SingleOrDefault();

                // The outcome, null included, is recorded in KnownNetTypes under the requested
                // name.
                KnownNetTypes.Instance.Add(name, type);
            }
            catch (FileNotFoundException)
            {
                // Load failures from this assembly are rethrown only when throwOnError is set;
                // otherwise the assembly simply yields no type.
                if (throwOnError) throw;
                type = null;
            }
            catch (TypeLoadException)
            {
                if (throwOnError) throw;
                type = null;
            }

            // With throwOnError set, a plain miss is also an error, reported with the requested
            // name.
            if (type == null)
            {
                if (throwOnError)
                {
                    throw new TypeLoadException(name);
                }
            }
            return type;
        }

        /// <summary>
        /// Order: KnownNetTypes, then HostAssembly, then every loaded assembly. Dynamic assemblies
        /// (AssemblyBuilder) are skipped because GetExportedTypes is not supported on them.
        /// </summary>
        private static Type GetTypeFromLoadedAssemblies(string typeName, bool throwOnError, bool ignoreCase)
        {
            Type netType;
            if (KnownNetTypes.Instance.TryGetValue(typeName, out netType))
            {
                return netType;
            }

            if (HostAssembly != null)
            {
                netType = GetType(HostAssembly, typeName, throwOnError, ignoreCase);
                if (netType != null)
                {
                    return netType;
                }
            }

            var applicationDomain = AppDomain.CurrentDomain;
            var assemblies = applicationDomain.GetAssemblies();
            var validTypes =
                from assembly in assemblies
                where !(assembly is AssemblyBuilder)
                let type = GetType(assembly, typeName, throwOnError, ignoreCase)
                where type != null
                select type;
            // The query is lazy, so SingleOrDefault runs GetType on every remaining assembly and
            // throws InvalidOperationException if more than one exports a match; the host assembly
            // is searched again as part of this list.
            return validTypes.SingleOrDefault();
        }

        // throws
        public static Type GetType(string typeName, bool throwOnError, bool ignoreCase)
        {
            // Type.GetType handles assembly-qualified names and types in this assembly and
            // mscorlib. Every step before the last passes throwOnError as false, so only the final
            // miss decides whether to throw.
            Type type = Type.GetType(typeName, false, ignoreCase);
            if (type != null)
            {
                return type;
            }
            // A name that failed before is stored with null, so this returns null at once, without
            // searching or throwing even when throwOnError is set.
            if (KnownNetTypes.Instance.TryGetValue(typeName, out type))
            {
                return type;
            }
            type = GetTypeFromLoadedAssemblies(typeName, false, ignoreCase);
            if (type != null)
            {
                KnownNetTypes.Instance.Add(typeName, type);
                return type;
            }
            // Each *.dll in each temporary search folder is loaded with Assembly.LoadFrom, so a
            // search that misses still leaves those assemblies loaded in the AppDomain; files that
            // are not .NET assemblies raise BadImageFormatException and are skipped.
            foreach (string searchPath in RuleStorageManager.Instance.TempSearchPaths)
            {
                string[] dlls = Directory.GetFiles(searchPath, "*.dll");
                foreach (string dll in dlls)
                {
                    Assembly assembly = null;
                    try
                    {
                        assembly = Assembly.LoadFrom(dll);
                    }
                    catch (System.BadImageFormatException)
                    {
                        continue;
                    }
                    // Assembly.GetType expects reflection's "+" form for nested types, not the
                    // dotted form that MatchingType accepts.
                    type = assembly.GetType(typeName, false, ignoreCase);
                    if (type != null)
                    {
                        KnownNetTypes.Instance.Add(typeName, type);
                        return type;
                    }
                }
            }
            if (throwOnError)
            {
                throw new TypeLoadException(typeName);
            }
            // The miss is recorded so the next call stops at the KnownNetTypes check above.
            KnownNetTypes.Instance.Add(typeName, null);
            return null;
        }

        /// <summary>
        /// Gathers every member that answers to name into one FunctionInfo. ".ctor" gives all
        /// public constructors, or null if there are none; a nested type of that name wins over
        /// members; otherwise methods, property and field are combined, and a COM lookup through
        /// the type library happens only when all three are missing.
        /// </summary>
        public static FunctionInfo FindName(object userObject,
            Type type, string name, BindingFlags bindingAttr)
        {
            if (name == ".ctor")
            {
                var constructors = type.GetConstructors();
                if (constructors.Length != 0)
                {
                    return new FunctionInfo(constructors);
                }
                return null;
            }
            // IgnoreCase is added to the caller's flags, so "Length" and "length" find the same
            // members.
            bindingAttr |= BindingFlags.IgnoreCase;
            Type nestedType = type.GetNestedType(name, bindingAttr);
            if (nestedType != null)
            {
                return new FunctionInfo(nestedType);
            }
            ICollection<MethodInfo> methodList = new List<MethodInfo>();
            MethodInfo[] methods = type.GetMethods(bindingAttr);
            foreach (MethodInfo method in methods)
            {
                // Every overload whose name matches, ignoring case, is kept, so the FunctionInfo
                // carries the whole overload set.
                if (method.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    methodList.Add(method);
                }
            }
                
            #region property
            PropertyInfo property = null;
            try
            {
                property = type.GetProperty(name, bindingAttr);
            }
            catch (AmbiguousMatchException)
            {
                // After an ambiguous match, the property is looked up declared-only, walking up
                // base types until one declares it; of several that one type declares (overloaded
                // indexers), the first is taken.
                bindingAttr &= ~BindingFlags.FlattenHierarchy;    // in .NET 3.5, there's a weird ambiguous match exception because it searches the base types too
                bindingAttr |= BindingFlags.DeclaredOnly;
                property = type.GetProperties(bindingAttr).FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
                var parentType = type;
                while (property == null && parentType.BaseType != null)
                {
                    // The walk ends when some base declares the property or no base type remains.
                    parentType = parentType.BaseType;
                    property = parentType.GetProperties(bindingAttr).FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
                }
            }
            #endregion

            #region field
            FieldInfo field = type.GetField(name, bindingAttr);
            #endregion

            // Try COM type lookup
            if(methodList.Count == 0 && property == null && field == null)
            {
                // Needs both a live COM object and a COM type. The recursive FindName call in
                // GetTypeFromAssembly passes null here, so that call cannot start another COM
                // lookup.
                if(userObject != null)
                {
                    if(Marshal.IsComObject(userObject) && type.IsCOMObject)
                    {
                        return GetTypeFromDomain(userObject, name, bindingAttr);
                    }
                }
                return null;
            }

            return new FunctionInfo(methodList, property, field);
        }

        /// <summary>
        /// Finds the exported interface whose simple name equals the object's type-library name and
        /// checks through QueryInterface that the object implements its IID before reflecting over
        /// it. Returns null for a null assembly, an unnamed object, no match, a non-interface
        /// match, an empty GUID or a failed query.
        /// </summary>
        private static FunctionInfo GetTypeFromAssembly(Assembly assembly, object userObject, string name, BindingFlags bindingAttr)
        {
            if (assembly == null) return null;

            var typeName = GetTypeNameOfObject(userObject);
            if (!string.IsNullOrEmpty(typeName))
            {
                Type interfaceType = null;
                // The first case-insensitive match on the simple Name wins, so same-named types in
                // different namespaces resolve to whichever GetExportedTypes lists first.
                foreach (var type in assembly.GetExportedTypes())
                {
                    if (string.Equals(type.Name, typeName, StringComparison.OrdinalIgnoreCase))
                    {
                        interfaceType = type;
                        break;
                    }
                }
                if (interfaceType == null)
                    return null;

                if (!interfaceType.IsInterface)
                    return null;

                Guid iid = interfaceType.GUID;
                if (iid == System.Guid.Empty)
                    return null;

                IntPtr outPtr = IntPtr.Zero;
                // Both COM references taken here are released: outPtr right after the success
                // test, and unknown in finally on every path out of the try.
                IntPtr unknown = Marshal.GetIUnknownForObjectInContext(userObject);
                Marshal.QueryInterface(unknown, ref iid, out outPtr);
                try
                {
                    if(outPtr != IntPtr.Zero)
                    {
                        Marshal.Release(outPtr);
                        // userObject is null here, so only the interface's own members are
                        // searched.
                        return FindName(null, interfaceType, name, bindingAttr);
                    }
                }
                finally
                {
                   Marshal.Release(unknown);
                }
            }
            return null;
        }

        public static FunctionInfo GetTypeFromDomain(object userValue, string name, 
            BindingFlags bindingAttribute)
        {
            // The host is tried first and is tried again in the loop below; the first non-null
            // result wins.
            var functionInfo = GetTypeFromAssembly(HostAssembly, userValue, name, bindingAttribute);
            if (functionInfo != null) return functionInfo;

            AppDomain applicationDomain = AppDomain.CurrentDomain;
            var domainAssemblies = applicationDomain.GetAssemblies();
            foreach (var assembly in domainAssemblies)
            {
                var info = GetTypeFromAssembly(assembly, userValue, name, bindingAttribute);
                if (info != null) return info;
            }
            return null;
        }

        /// <summary>
        /// Convert the result of GetTypeInfo() from IDispatch
        ///  to the CoClass type 
        /// </summary>
        /// <param name="userObject"></param>
        /// <returns></returns>
        public static string GetTypeNameOfObject(object userObject)
        {
            // Works only for objects that implement IAlaDispatch; anything else, null included,
            // gives null. It asks for type info 0 with locale 0, gets its containing type library,
            // and returns the documentation name that library holds for the type's index.
            if (userObject == null) return null;

            string typeName;
            var tags = userObject as IAlaDispatch;
            if(tags != null)
            {
                var pptinfo = IntPtr.Zero;
                try
                {
                    tags.GetTypeInfo(0, 0, out pptinfo);
                    var typeInfo = Marshal.GetObjectForIUnknown(pptinfo) as ITypeInfo2;
                    ITypeLib typeLib;
                    int index;
                    typeInfo.GetContainingTypeLib(out typeLib, out index);
                    string docString;
                    int helpContext;
                    string helpFile;
                    typeLib.GetDocumentation(index, out typeName, out docString, out helpContext, out helpFile);
                }
                finally
                { 
                    // The type-info pointer from GetTypeInfo is released even if a later COM call
                    // throws.
                    if (pptinfo != IntPtr.Zero)
                        Marshal.Release(pptinfo);
                }
            }
            else
                return null;
            return typeName;
        }

        public static FunctionInfo IsExportedName(Assembly assembly, string name)
        {
            // Only types whose FullName is a prefix of name are tried. For "Ns.MathLib.Sqrt", type
            // Ns.MathLib gives member "Sqrt", which is searched among public static members. When
            // name lacks the "FullName." prefix, as with type Ns.Math against the same string, the
            // whole name is passed to FindName unchanged.
            foreach(var type in assembly.GetExportedTypes())
            {
                if (name.StartsWith(type.FullName, StringComparison.OrdinalIgnoreCase))
                {
                    // only the static members of this type are exported
                    string methodName = name.StartsWith(type.FullName + ".", StringComparison.OrdinalIgnoreCase)
                        ? name.Substring(type.FullName.Length + 1) : name;
                    var fi = FindName(null, type, methodName, BindingFlags.Static | BindingFlags.Public);
                    if(fi != null)
                    {
                        return fi;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Keys compare ignoring case, null is stored for names that found nothing, and no code
        /// here removes entries, so a name keeps its first answer even if assemblies load later.
        /// </summary>
        static Dictionary<string, FunctionInfo> _fiCache =
            new Dictionary<string, FunctionInfo>(103, StringComparer.OrdinalIgnoreCase);


        static private FunctionInfo _HasExportedType(Assembly assembly, string name)
        {
            if (assembly != null)
            {
                var functionInfo = IsExportedName(assembly, name);
                // Results whose Constructors is set are discarded, so a constructor lookup does
                // not count as an exported name.
                if(functionInfo != null && functionInfo.Constructors == null)
                    return functionInfo;
            }
            return null;
        } 

        public static FunctionInfo FindExportedTypeName(string name)
        {
            FunctionInfo functionInfo;
            // Checks the cache, then HostAssembly, then each loaded assembly, stopping at the
            // first hit; the result is cached whether or not one was found.
            if (_fiCache.TryGetValue(name, out functionInfo))
                return functionInfo;

            functionInfo = _HasExportedType(_HostAssembly, name);
            if(functionInfo == null)
            {
                foreach(var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    functionInfo = _HasExportedType(assembly, name);
                    if(functionInfo != null)
                        break;
                }
            }

            _fiCache[name] = functionInfo;
            return functionInfo;
        }
    }
}
