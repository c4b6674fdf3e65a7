/*
 * Wraps the reflection members behind one named function (constructors, method overloads, a
 * property, a field or a nested type) and invokes whichever fits a given argument array. Invoke
 * tries constructors, then methods, then the property, then the field, then the nested type, and
 * stops at the first that succeeds. Overloads are picked as the first member whose parameters
 * accept the arguments. If none accepts them, an exact runtime-type lookup is made on the
 * declaring type of the last candidate. Missing trailing optional parameters are filled with their
 * default values, both while matching and again just before the call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Autodesk.Intent
{
    public class FunctionInfo
    {
        /// <summary>
        /// Each constructor fills only some of these fields and leaves the rest null; every lookup
        /// returns null or false when its field is null, so one instance can serve several kinds of
        /// member.
        /// </summary>
        readonly IEnumerable<ConstructorInfo> m_constructors;
        readonly ICollection<MethodInfo> m_methods;
        readonly PropertyInfo m_propertyInfo;
        readonly FieldInfo m_fieldInfo;
        readonly Type m_nestedType;

        public FunctionInfo(IEnumerable<ConstructorInfo> constructors)
        {
            if (constructors == null)
                throw new ArgumentNullException("constructors");

            m_constructors = constructors;
        }

        internal IEnumerable<ConstructorInfo> Constructors { get { return m_constructors; } }

        /// <summary>
        /// Any mix of the three is accepted, as long as at least one of them is non-null.
        /// </summary>
        public FunctionInfo(ICollection<MethodInfo> methods, PropertyInfo propertyInfo, FieldInfo fieldInfo)
        {
            if (methods == null && propertyInfo == null && fieldInfo == null)
                throw new ArgumentNullException("One of the arguments must be non-null", innerException: null);

            m_methods = methods;
            m_propertyInfo = propertyInfo;
            m_fieldInfo = fieldInfo;
        }

        public Type NestedType
        {
            get
            {
                return m_nestedType;
            }
        }

        /// <summary>
        /// Nothing is checked here, so with a null type every path through Invoke returns false.
        /// </summary>
        public FunctionInfo(Type nestedType)
        {
            m_nestedType = nestedType;
        }

        public FieldInfo FieldInfo
        {
            get { return m_fieldInfo; }
        }

        /// <summary>
        /// More arguments than parameters fails at once. Fewer arguments are padded with the
        /// defaults of the missing optional parameters, and the padded array is checked again. For
        /// example, for (int a, string b = "x") with args [5], the check runs on [5, "x"]. A
        /// missing required parameter fails. The padding changes a local copy only.
        /// </summary>
        static bool ArgumentsMatchParameters(object[] args, ParameterInfo[] parameters)
        {
            if (parameters.Length != args.Length)
            {
                if (parameters.Length < args.Length)
                    return false;

                object[] newArgs = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; ++i)
                {
                    if (i >= args.Length)
                    {
                        if (parameters[i].IsOptional)
                            newArgs[i] = parameters[i].DefaultValue;
                        else
                            return false;
                    }
                    else
                    {
                        newArgs[i] = args[i];
                    }
                }

                return ArgumentsMatchParameters(newArgs, parameters);
            }

            for (int x = 0; x < args.Length; ++x)
            {
                ParameterInfo par = parameters[x];
                object arg = args[x];

                // A null argument is accepted for any parameter type.
                if (arg == null)
                    continue;   // any old object should be able to be passed as a null

                Type type = arg.GetType();
                if (par.ParameterType == type || par.ParameterType.IsAssignableFrom(type))
                    continue;   // exact match, or the parameter is higher on the inheritance tree than the argument (an interface for an example)

                // A COM argument is accepted when a type name can be read from it. The parameter
                // type itself is not compared in this case.
                if (Marshal.IsComObject(arg) && type.IsCOMObject)
                {
                    // We're in the .NET Framework 3.5 era (before they added better interoperability support):
                    // .NET <3.5 complains if we pass an interface pointer directly to a method expecting a
                    // class, but where it should be able to determine the right class from the interface.
                    // To work around that, retrieve the class name from the interface and execute the
                    // method dynamically.
                    // Only doing this for COM objects since I don't know what the behavior would be when
                    // passing C# interfaces to methods expecting classes.
                    string typeName = AssemblyLoader.GetTypeNameOfObject(arg);
                    if (!String.IsNullOrEmpty(typeName))
                        continue;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Null arguments keep a null entry, which is why callers check for null before any
        /// exact-type lookup.
        /// </summary>
        static Type[] GetTypes(object[] args)
        {
            List<Type> types = new List<Type>(args.Length);
            foreach (object param in args)
            {
                if (param == null)
                    types.Add(null);
                else
                    types.Add(param.GetType());
            }

            return types.ToArray();
        }

        /// <summary>
        /// Returns the first constructor that accepts the arguments. Otherwise it asks the
        /// declaring type of the last constructor listed for a constructor whose parameters match
        /// the runtime types of the arguments. Returns null when nothing fits.
        /// </summary>
        public ConstructorInfo GetConstructor(object[] args)
        {
            if (m_constructors == null)
                return null;

            ConstructorInfo tryConstructor = null;

            foreach (ConstructorInfo c in m_constructors)
            {
                if (ArgumentsMatchParameters(args, c.GetParameters()))
                    return c;

                tryConstructor = c;
            }

            if (tryConstructor != null)
            {
                // A null argument gives a null type here, so the exact-type lookup is skipped.
                Type[] types = GetTypes(args);
                tryConstructor = Array.IndexOf(types, null) < 0 ? tryConstructor.DeclaringType.GetConstructor(types) : null;

                if (tryConstructor != null)
                    return tryConstructor;
            }

            return null;
        }

        /// <summary>
        /// With no arguments it returns the getter, which is null when the getter isn't public.
        /// With one argument it returns a public setter that accepts it, or retries a lookup by
        /// name with the argument's type on the declaring type. With two or more arguments it
        /// returns null.
        /// </summary>
        public MethodInfo GetProperty(object[] args)
        {
            if (m_propertyInfo == null)
                return null;

            if (args.Length == 0)
            {
                return m_propertyInfo.GetGetMethod();
            }
            
            if (args.Length == 1)
            {
                // A read-only property has no setter, so set is null and nothing can be written.
                MethodInfo set = m_propertyInfo.GetSetMethod();
                if (set == null)
                    return null;

                if (ArgumentsMatchParameters(args, set.GetParameters()))
                    return set;

                Type[] types = GetTypes(args);
                PropertyInfo tryProperty = set.DeclaringType.GetProperty(m_propertyInfo.Name, types);

                if (tryProperty != null)
                    return tryProperty.GetSetMethod();
            }


            return null;
        }

        /// <summary>
        /// Works the same way as GetConstructor, but the fallback looks up the last method's name
        /// on its declaring type using the runtime types of the arguments.
        /// </summary>
        public MethodInfo GetMethod(object[] args)
        {
            if (m_methods == null)
                return null;

            MethodInfo tryMethod = null;

            foreach (MethodInfo m in m_methods)
            {
                if (ArgumentsMatchParameters(args, m.GetParameters()))
                    return m;

                tryMethod = m;
            }

            if (tryMethod != null)
            {
                Type[] types = GetTypes(args);
                tryMethod = Array.IndexOf(types, null) < 0 ? tryMethod.DeclaringType.GetMethod(tryMethod.Name, types) : null;

                if (tryMethod != null)
                    return tryMethod;
            }

            return null;
        }

        /// <summary>
        /// No arguments reads the field. One argument writes it unless it is readonly, and value is
        /// then null. Any other count, or a readonly field, returns false without touching the
        /// field.
        /// </summary>
        public bool AccessField(object obj, object[] args, out object value)
        {
            if (m_fieldInfo == null)
            {
                value = null;
                return false;
            }

            if (args.Length == 0)
            {
                value = m_fieldInfo.GetValue(obj);
                return true;
            }
            else if (args.Length == 1 && !m_fieldInfo.IsInitOnly)
            {
                m_fieldInfo.SetValue(obj, args[0]);
                value = null;
                return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// The nested type is returned as the Type object itself, not as an instance, and only
        /// after both the property and the field have failed.
        /// </summary>
        public bool InvokeProperty(object obj, object[] args, out object value)
        {
            MethodInfo m = GetProperty(args);

            if (m != null)
            {
                value = m.Invoke(obj, args);
                return true;
            }

            bool invoked = AccessField(obj, args, out value);
            if (invoked)
                return true;

            Type nestedType = NestedType;
            if (nestedType != null)
            {
                value = nestedType;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Constructors take precedence, and they are invoked without obj, so a function that has
        /// constructors never reaches its methods when a constructor fits.
        /// </summary>
        public bool InvokeMethod(object obj, object[] args, out object value)
        {
            ConstructorInfo c = GetConstructor(args);

            if (c != null)
            {
                // Matching padded only a local copy, so the optional defaults are filled in again
                // for the real call.
                value = c.Invoke(WithDefaults(args, c.GetParameters()));
                return true;
            }

            MethodInfo m = GetMethod(args);

            if (m != null)
            {
                value = m.Invoke(obj, WithDefaults(args, m.GetParameters()));
                return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// For parameters (a, b = 2, c = 3) and args [1], this returns [1, 2, 3]. When the counts
        /// are equal, or there are more arguments than parameters, the array comes back unchanged.
        /// </summary>
        private static object[] WithDefaults(object[] args, ParameterInfo[] parameters)
        {
            if (parameters.Length > args.Length)
            {
                //Other overloaded methods have more arguments, and the current formlua doesn't pass in
                //them, so we want to supply the defaults.
                var fullArgs = new object[parameters.Length];
                for (var j = 0; j < parameters.Length; j++)
                {
                    if (j < args.Length) {
                        fullArgs[j] = args[j];
                    }
                    else if (parameters[j].IsOptional) {
                        fullArgs[j] = parameters[j].DefaultValue;
                    }
                }
                args = fullArgs;
            }
            return args;
        }

        /// <summary>
        /// Methods are tried before properties, so a one-argument call that fits a method overload
        /// runs that method instead of setting the property.
        /// </summary>
        public bool Invoke(object obj, object[] args, out object value)
        {
            if (InvokeMethod(obj, args, out value))
                return true;

            return InvokeProperty(obj, args, out value);
        }
    }
}
