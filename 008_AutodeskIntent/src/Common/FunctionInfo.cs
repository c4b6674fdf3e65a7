/*
 * Wraps the reflection members that share one callable name, and picks and invokes the one that
 * fits a given argument array. The members can be constructors, method overloads, a property and
 * field, or a nested type, and each constructor of this class sets one of these groups. Invoke
 * tries constructors and then methods first. It takes the first candidate whose parameters accept
 * the arguments, with trailing optional parameters padded from their defaults; otherwise it asks
 * the declaring type through reflection, using the runtime argument types. Failing that, it reads
 * or writes the property, then the field, and finally hands back the nested type itself. The
 * result comes back through an out value, and the bool reports whether anything matched.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Autodesk.Intent.Common
{
  public class FunctionInfo
  {
    private readonly IEnumerable<ConstructorInfo> m_constructors;
    private readonly ICollection<MethodInfo> m_methods;
    private readonly PropertyInfo m_propertyInfo;
    private readonly FieldInfo m_fieldInfo;
    private readonly Type m_nestedType;

    /// <summary>
    /// Only this constructor sets the constructor candidates, so instances made this way have no
    /// methods, property, field or nested type.
    /// </summary>
    public FunctionInfo (IEnumerable<ConstructorInfo> constructors)
    {
      if (constructors == null)
        throw new ArgumentNullException ("constructors");
      m_constructors = constructors;
    }

    internal IEnumerable<ConstructorInfo> Constructors
    {
      get { return m_constructors; }
    }

    public FunctionInfo (ICollection<MethodInfo> methods, PropertyInfo propertyInfo, FieldInfo fieldInfo)
    {
      // Any one or two of the three may be null, and each lookup below returns null or false when
      // its member is absent.
      if (methods == null && propertyInfo == null && fieldInfo == null)
        throw new ArgumentNullException ("One of the arguments must be non-null", (Exception) null);
      m_methods = methods;
      m_propertyInfo = propertyInfo;
      m_fieldInfo = fieldInfo;
    }

    public Type NestedType
    {
      get { return m_nestedType; }
    }

    /// <summary>
    /// There is no null check here, and a null nested type gives an instance for which every lookup
    /// fails and Invoke returns false.
    /// </summary>
    public FunctionInfo (Type nestedType)
    {
      m_nestedType = nestedType;
    }

    public FieldInfo FieldInfo
    {
      get { return m_fieldInfo; }
    }

    /// <summary>
    /// If the number of parameters equals the number of arguments, then evaluate normally.
    /// (Type conversions are performed later.)
    /// Otherwise, fill the missing trailing arguments from optional parameter defaults.
    /// </summary>
    private static bool ArgumentsMatchParameters(object[] args, ParameterInfo[] parameters)
    {
      // Example: args [5] against (int a, int b = 3) has 1 < 2, so newArgs becomes [5, 3] and the
      // recursive call checks the types. Against (int a, int b), the missing b is not optional, so
      // the result is false.
      if (parameters.Length != args.Length)
      {
        // More arguments than parameters never match.
        if (parameters.Length < args.Length)
          return false;

        var newArgs = new object[parameters.Length];
        for (var i = 0; i < parameters.Length; ++i)
        {
          if (i >= args.Length)
          {
            if (parameters[i].IsOptional)
              newArgs[i] = parameters[i].DefaultValue;
            else
              return false;
          }
          else
            newArgs[i] = args[i];
        }

        // The recursive call takes the equal-length branch, so it runs at most once. The caller's
        // array stays unchanged, and WithDefaults repeats the padding for the real call.
        return ArgumentsMatchParameters(newArgs, parameters);
      }

      // A null argument matches any parameter; a value type then gets its default in the call.
      for (var i = 0; i < args.Length; ++i)
      {
        var pi = parameters[i];
        if (args[i] == null)
          continue;
        var argType = args[i].GetType();
        // An int argument for a long parameter fails this test, because assignability does not
        // cover numeric widening. An optional parameter accepts an argument of any type.
        if (pi.ParameterType != argType && !pi.ParameterType.IsAssignableFrom(argType) && !pi.IsOptional)
          return false;
      }

      return true;
    }

    private static Type[] GetTypes(object[] args)
    {
      var list = new List<Type>(args.Length);
      foreach (var arg in args)
        if (arg == null)
          list.Add(typeof(object));
        else
          list.Add(arg.GetType());
      return list.ToArray();
    }

    public ConstructorInfo GetConstructor(object[] args)
    {
      if (m_constructors == null)
        return null;

      var fallback = default (ConstructorInfo);

      // Candidates are tried in enumeration order, so when several accept the arguments, the first
      // one wins.
      foreach (var constructorInfo in m_constructors)
      {
        var parameters = constructorInfo.GetParameters();
        if (ArgumentsMatchParameters(args, parameters))
          return constructorInfo;
        // remember the last candidate as a fallback.
        fallback = constructorInfo;
      }

      if (fallback != null)
      {
        // A null argument gives an object entry in the type array for the reflection lookup.
        var types = GetTypes(args);
        // Only the declaring type of the last candidate is asked, through the standard lookup for
        // a public instance constructor with these parameter types; if that also fails, the result
        // is null.
        fallback = fallback.DeclaringType.GetConstructor(types);
        if (fallback != null)
          return fallback;
      }

      return null;
    }

    public MethodInfo GetProperty(object[] args)
    {
      if (m_propertyInfo == null)
        return null;

      // Zero arguments means get and one means set; any other count returns null.
      switch (args.Length)
      {
        case 0:
          // return the property value.
          return m_propertyInfo.GetGetMethod();

        case 1:
          var setter = m_propertyInfo.GetSetMethod();
          if (setter == null)
            break;
          if (ArgumentsMatchParameters(args, setter.GetParameters()))
            return setter;

          // look for a property of the declaring type matching the argument types.
          var types = GetTypes (args);
          // The second lookup uses the property name and the runtime argument type array.
          var propertyInfo = setter.DeclaringType.GetProperty(m_propertyInfo.Name, types);
          if (propertyInfo != null)
            return propertyInfo.GetSetMethod();
          break;
      }

      return null;
    }

    public MethodInfo GetMethod(object[] args)
    {
      if (m_methods == null)
        return null;

      var fallback = default (MethodInfo);

      foreach (var methodInfo in m_methods)
      {
        var parameters = methodInfo.GetParameters();
        if (ArgumentsMatchParameters(args, parameters))
          return methodInfo;

        // remember the last candidate as a fallback.
        fallback = methodInfo;
      }

      if (fallback != null)
      {
        var types = GetTypes(args);
        // This retries by the same method name on the last candidate's declaring type, with exact
        // runtime types, where null arguments count as object.
        fallback = fallback.DeclaringType.GetMethod(fallback.Name, types);
        if (fallback != null)
          return fallback;
      }

      return null;
    }

    public bool AccessField(object obj, object[] args, out object value)
    {
      if (m_fieldInfo == null)
      {
        value = null;
        return false;
      }

      // Zero arguments reads the field and one writes args[0] into it. For a static field, obj is
      // not used.
      switch (args.Length)
      {
        case 0:
          // return the field's value.
          value = m_fieldInfo.GetValue(obj);
          return true;

        // Setting readonly fields not supported.
        case 1:
          // A readonly field falls through to return false, without writing and without throwing.
          if (!m_fieldInfo.IsInitOnly)
          {
            m_fieldInfo.SetValue(obj, args[0]);
            value = null;
            return true;
          }
          break;
      }

      value = null;
      return false;
    }

    public bool InvokeProperty(object obj, object[] args, out object value)
    {
      // handle property getters.
      // If we can't find appropriate method, look for a field.
      var method = GetProperty(args);
      if (method != null)
      {
        // The args are passed without padding: a getter gets an empty array, and a setter gets its
        // single value.
        value = method.Invoke(obj, args);
        return true;
      }

      // This is reached when there is no property, when the count is neither 0 nor 1, or when no
      // accessor fits; the field is then tried with the same count rules.
      var res = AccessField(obj, args, out value);
      if (res)
        return true;

      var nestedType = NestedType;
      if (nestedType != null)
      {
        // The Type object itself becomes the value, and any arguments are ignored.
        value = nestedType;
        return true;
      }

      return false;
    }

    public bool InvokeMethod(object obj, object[] args, out object value)
    {
      // Constructors take priority over methods, and a constructor call does not use obj.
      var constructor = GetConstructor(args);
      if (constructor != null)
      {
        value = constructor.Invoke(WithDefaults(args, constructor.GetParameters()));
        return true;
      }

      var method = GetMethod(args);
      if (method != null)
      {
        value = method.Invoke(obj, WithDefaults(args, method.GetParameters()));
        return true;
      }

      value = null;
      return false;
    }

    private static object[] WithDefaults(object[] args, ParameterInfo[] parameters)
    {
      // Missing trailing arguments are padded from optional-parameter defaults, and a non-optional
      // slot past the end stays null. An array that is already long enough is returned as it is.
      if (parameters.Length > args.Length)
      {
        object[] newArgs = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; ++i)
        {
          if (i < args.Length)
            newArgs[i] = args[i];
          else if (parameters[i].IsOptional)
            newArgs[i] = parameters[i].DefaultValue;
        }
        args = newArgs;
      }
      return args;
    }

    public bool Invoke(object obj, object[] args, out object value)
    {
      // For the same arguments, a constructor or method wins over property, field and nested-type
      // access.
      if (InvokeMethod(obj, args, out value))
        return true;

      return InvokeProperty(obj, args, out value);
    }
  }
}
