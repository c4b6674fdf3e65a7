using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
	/// <summary>
	/// A wrapper class for the KernelValue structure. This wrapper takes care of memory
	/// management issues for us so that they don't cause problems for the automation user.
	/// This class, therefore, represents the way that Intent data is moved in and around
	/// the automation system.
	/// </summary>
    public class Value : Intent.ValueBase
    {
        #region Conversions (Implicit)

        #region Part

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a Part to a Value object.
        /// </summary>
        /// <param name="p">The Part whose value we want to assign to the Value object</param>
        /// <returns>A new Value object.</returns>
        public static implicit operator Value(Autodesk.Intent.Part p)
        {
            return new Value(p);
        }


        /// <summary>
        /// Overloaded "=" operator to allow us to assign a Part to a Value object.
        /// </summary>
        /// <param name="p">The Part whose value we want to assign to the Value object</param>
        /// <returns>The Part represented in the Value object.</returns>
        public static implicit operator Part(Autodesk.Intent.Value v)
        {
            return v.AsPart;
        }

        /// <summary>
        /// Returns the Part as a Part.
        /// </summary>
        /// <returns>A Part value</returns>
        public Part ToPart()
        {
            return AsPart;
        }

        /// <summary>
        /// Sets the value from a Part.
        /// </summary>
        /// <param name="p">The Part to set</param>
        public void SetFromPart(Part p)
        {
            AsPart = p;
        }

        /// <summary>
        /// Gets or sets this value as a Part
        /// </summary>
        private Part AsPart
        {
            get
            {
                // Only a value already typed as PART converts; no conversion from other types is
                // attempted.
                if (DataType == DataType.Part)
                {
                    return (Part) AnObject;
                }
                else
                {
                    throw new ConversionException(DataType, typeof(Part));
                }
            }
            set
            {
                DataType = DataType.Part;
                AnObject = value;
            }
        }

        /// <summary>
        /// Constructs value based upon a Part
        /// </summary>
        /// <param name="p"></param>
        public Value(Part p)
        {
            AsPart = p;
        }

        #endregion

        #region Number

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a double to a Value object.
        /// </summary>
        /// <param name="d">The double whose value we want to assign to the Value object</param>
        /// <returns>A new Value object representing a double.</returns>
        public static implicit operator Value(double d)
        {
            return new Value(d);
        }

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a Value object to a double.
        /// </summary>
        /// <param name="n">The Value object whose value we want to assign to the double.</param>
        /// <returns>The double represented in the Value object.</returns>
        public static implicit operator double(Autodesk.Intent.Value v)
        {
            return v.AsNumber;
        }

        /// <summary>
        /// Return the Value as a double.
        /// </summary>
        /// <returns>A double value</returns>
        public double ToNumber()
        {
            return AsNumber;
        }

        /// <summary>
        /// Set the Value to a double given.
        /// </summary>
        /// <param name="d">The double to set this Value to.</param>
        public void SetFromNumber(double d)
        {
            AsNumber = d;
        }

        /// <summary>
        /// Gets or sets this value as a number
        /// </summary>
        private double AsNumber
        {
            get
            {
                // An INTEGER value widens to double on read, so a value set from 3 reads back as
                // 3.0; the setter always stores NUMBER.
                if (DataType == DataType.Integer)
                {
                    // The stored object is a boxed int, so it must be unboxed as int before
                    // widening; unboxing straight to double would throw.
                    return (int)AnObject;
                }
                else if (DataType == DataType.Number)
                {
                    return (double)AnObject;
                }
                else
                {
                    throw new ConversionException(DataType, typeof(double));
                }
            }
            set
            {
                DataType = DataType.Number;
                AnObject = value;
            }
        }

        /// <summary>
        /// Constructs value based upon a double
        /// </summary>
        /// <param name="n"></param>
        public Value(double d)
        {
            AsNumber = d;
        }

        #endregion

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public Value()
        {
        }

        /// <summary>
        /// Internal constructor to allow for fast shallow copy
        /// </summary>
        /// <param name="v"></param>
        internal Value(Value v)
        {
            // Shallow copy: a list value shares the same array with the source, so changes to
            // elements show in both.
            this.AnObject = v.AnObject;
            this.DataType = v.DataType;
        }

        #region Conversion (from C# objects)

        /// <summary>
        /// Converts from a C# object to a Value
        /// </summary>
        /// <param name="o">The C# object</param>
        /// <returns>The Value</returns>
        public static Value ValueFromObject(object o)
        {
            // Null and DBNull both become a NoValue.
            if (o == null || o == DBNull.Value)
                return new Value();
            // An existing Value is returned as is, not copied.
            if (o is Value)
                return o as Value;
            if (o is bool)
                return new Value((bool)o);
            // Only Int32 maps to INTEGER; other integral types such as long or short are not
            // matched and fall through to the opaque C# object case.
            if (o is Int32)
                return new Value((Int32)o);
            // Only object arrays are recursed into; a typed array such as int[] is not matched
            // here and becomes an opaque C# object.
            if (o is object[])
            {
                System.Array a = (System.Array)o;
                List<Value> vals = new List<Value>(a.Length);
                foreach (object x in a)
                    vals.Add(ValueFromObject(x));
                return new Value(vals.ToArray());
            }
            if (o is double)
                return new Value((double)o);
            if (o is string)
                return new Value((string)o);
            if (o is Point)
                return new Value((Point)o);
            if (o is Vector)
                return new Value((Vector)o);
            if (o is Frame)
                return new Value((Frame)o);
            if (o is Kernel.DataTypeNameHelper)
                return new Value(new Name((Autodesk.Intent.Kernel.DataTypeNameHelper)o));
            if (o is Name)
                return new Value((Name)o);
            // A kernel part helper becomes a Part built from its reference string.
            if (o is Autodesk.Intent.Kernel.DataTypePartHelper)
                return (Value)new Part(new RefChain(((Autodesk.Intent.Kernel.DataTypePartHelper)o).RefString));
            if (o is Part)
                return new Value((Part)o);
            // A raw IntPtr is wrapped as a UserValue.
            if (o is IntPtr)
                return (Value)new UserValue((IntPtr)o);
            if (o is UserValue)
                return new Value((UserValue)o);
            // Anything unrecognised is stored as an opaque CSHARP value.
            return new Value(o);
        }

        #endregion



        #region Equality

        /// <summary>
        /// Determines whether the Value can be converted to the specified type.
        /// </summary>
        /// <param name="dataType">The type of data we want to convert. Must be one of the Intent <see cref="DataType"/>.</param>
        /// <returns>True if Value can be converted to the specified type, false otherwise.</returns>
        public bool CanConvertTo(DataType dataType)
        {
            // The result says whether this value can stand in for the requested type; TEXT is
            // always true because every value can be formatted as a string.
            switch (dataType)
            {
                case DataType.NoValue:
                    return this.DataType == DataType.NoValue;
                case DataType.Symbol:
                    // SYMBOL is a deprecated type - if we try to convert it does no good
                    return false;
                case DataType.String:
                    return true;
                case DataType.Boolean:
                    return this.DataType == DataType.Boolean;
                case DataType.Integer:
                    return this.DataType == DataType.Integer;
                case DataType.List:
                    return this.DataType == DataType.List;
                case DataType.Number:
                    // NUMBER accepts INTEGER as well, since the number getter widens integers; the
                    // reverse is false.
                    return this.DataType == DataType.Number || this.DataType == DataType.Integer;
                case DataType.Point:
                    return this.DataType == DataType.Point;
                case DataType.Vector:
                    return this.DataType == DataType.Vector;
                case DataType.Frame:
                    return this.DataType == DataType.Frame;
                case DataType.Name:
                    return this.DataType == DataType.Name;
                case DataType.Part:
                    return this.DataType == DataType.Part;
                case DataType.User:
                    return this.DataType == DataType.User;
            }
            // Types not listed, including CSHARP, never convert, so two CSHARP values are never
            // equal under ==.
            return false;
        }

        /// <summary>
        /// Compares two Value objects for equality.
        /// </summary>
        /// <param name="v1">The first value to compare.</param>
        /// <param name="v2">The second value to compare.</param>
        /// <returns>True if the two value objects represent the same data.</returns>
        public static bool operator ==(Autodesk.Intent.Value v1, Autodesk.Intent.Value v2)
        {
            // Casting to object avoids calling this operator recursively when testing for null.
            if ((object)v1 == null && (object)v2 == null)
                return true;
            if ((object)v1 != null && (object)v2 == null)
                return false;
            if ((object)v2 != null && (object)v1 == null)
                return false;

            // Values must be convertible in at least one direction before any content comparison;
            // e.g. a NUMBER and an INTEGER pass, a POINT and a TEXT do not.
            if (!v1.CanConvertTo(v2.DataType) && !v2.CanConvertTo(v1.DataType))
                return false;

            if (v1.DataType == v2.DataType)
            {
                switch (v1.DataType)
                {
                    case DataType.NoValue:
                        return true;

                    case DataType.String:
                        // Text is compared through the implicit string conversion, which is
                        // ToString.
                        string sa = (string)v1;
                        string sb = (string)v2;
                        // Text comparison ignores case using the current culture, so "abc" equals
                        // "ABC".
                        return CompareStrings(sa, sb);

                    case DataType.Boolean:
                        bool ba = (bool)v1;
                        bool bb = (bool)v2;
                        return (ba == bb);

                    case DataType.Integer:
                        double ia = (int)v1;
                        double ib = (int)v2;
                        // Integers go through the same approximate double test as numbers, keeping
                        // both paths consistent.
                        return Kernel.Conversion.IsEqual(ia, ib);

                    case DataType.List:
                        Value[] lista = (Value[])v1;
                        Value[] listb = (Value[])v2;
                        // if both are null, good.
                        if (lista == null && listb == null)
                            return true;

                        // if the first is null and the second isn't, they aren't equal.
                        if (lista == null && listb != null)
                            return false;

                        // if the second lisst is null and the first isn't, they aren't equal.
                        if (lista != null && listb == null)
                            return false;

                        int sizea = lista.Length;
                        int sizeb = listb.Length;

                        // if they are of different lengths, they are not the same.
                        if (sizea != sizeb)
                            return false;

                        // now we test the individual elements of the lists, and return false
                        // if they aren't equal.
                        for (int q = 0; q < sizea; q++)
                        {
                            Value lista_val = lista[q];
                            Value listb_val = listb[q];

                            // Elements are compared recursively with this operator, so nested
                            // lists and mixed NUMBER and INTEGER elements follow the same rules.
                            if (lista_val != listb_val)
                                return false;
                        }

                        // At this point, the lists are equal.
                        return true;

                    case DataType.Number:
                        // NUMBER is very difficult due to rounding issues. So we
                        // will test them with an approximate equality test.
                        double na = (double)(double)v1;
                        double nb = (double)(double)v2;
                        return Kernel.Conversion.IsEqual(na, nb);

                    case DataType.Point:
                        Point pa = (Point)v1;
                        Point pb = (Point)v2;
                        return pa == pb;

                    case DataType.Vector:
                        Vector veca = (Vector)v1;
                        Vector vecb = (Vector)v2;
                        return veca == vecb;

                    case DataType.Frame:
                        Frame fa = (Frame)v1;
                        Frame fb = (Frame)v2;
                        return fa == fb;

                    case DataType.Name:
                        Name Na = (Name)v1;
                        Name Nb = (Name)v2;
                        return Na == Nb;

                    case DataType.Part:
                        Part pa1 = (Part)v1;
                        Part pb1 = (Part)v2;
                        return pa1 == pb1;

                    case DataType.User:
                        UserValue uv1 = (UserValue)v1;
                        UserValue uv2 = (UserValue)v2;
                        return uv1 == uv2;
                }
            }
            // Equality across datatypes
            else
            {
                // Number and Integer
                if ((v1.DataType == DataType.Number && v2.DataType == DataType.Integer) ||
                    (v2.DataType == DataType.Number && v1.DataType == DataType.Integer))
                {
                    double na = (double)(double)v1;
                    double nb = (double)(double)v2;
                    // Mixed NUMBER and INTEGER compare approximately as doubles, e.g. 2 and 2.0
                    // are equal.
                    return Kernel.Conversion.IsEqual(na, nb);
                }
                else if (v1.DataType == DataType.Name && v2.DataType == DataType.String)
                {
                    Name pa1 = (Name)v1;
                    string sb = (string)v2;
                    // A NAME compares to TEXT by its name string, ignoring case in the current
                    // culture.
                    return CompareStrings(pa1.NameStr, sb);
                }
                else if (v2.DataType == DataType.Name && v1.DataType == DataType.String)
                {
                    string sa = (string)v1;
                    Name pb1 = (Name)v2;
                    return CompareStrings(sa, pb1.NameStr);
                }
            }
            // the variables are not equal
            return false;
        }

        /// <summary>
        /// A static function to allow us to compare two strings for content equality.
        /// </summary>
        /// <param name="s1">First string in comparison</param>
        /// <param name="s2">Second string in comparison</param>
        /// <returns>True if they are equal</returns>
        private static bool CompareStrings(string s1, string s2)
        {
            return String.Equals(s1, s2, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Compares two Value objects for inequality.
        /// </summary>
        /// <param name="v1">The first value to compare.</param>
        /// <param name="v2">The second value to compare.</param>
        /// <returns>True if the two value objects do not represent the same data.</returns>
        public static bool operator !=(Autodesk.Intent.Value v1, Autodesk.Intent.Value v2)
        {
            return !(v1 == v2);
        }

        /// <summary>
        /// Over-rides the Object class equality functionality for
        /// Value objects.
        /// </summary>
        /// <param name="obj">The object to compare</param>
        /// <returns>True if the objects are equal.</returns>
        public override bool Equals(object obj)
        {
            bool retVal = false;

            try
            {
                // Any object is first wrapped as a Value; a conversion failure counts as not equal
                // rather than throwing.
                Autodesk.Intent.Value val = Autodesk.Intent.Value.ValueFromObject(obj);
                retVal =  this == val;
            }
            catch (Autodesk.Intent.ConversionException)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Over-rides GetHashCode. We use the Intent DataType of the value
        /// as the beginning of it's hash code.
        /// </summary>
        /// <returns>Value's hash code.</returns>
        public override int GetHashCode()
        {
            // The hash is only the data type, so values equal under == share a hash; but mixed
            // NUMBER and INTEGER, or NAME and TEXT, can be equal yet hash differently.
            return (int)this.DataType;
        }

        #endregion

        #region Conversions (Implicit)

        #region List

        /// <summary>
        /// Overloaded "=" operator to allow us to assign an array of Value objects
        /// to a Value object.
        /// </summary>
        /// <param name="p">The array whose value we want to assign to the Value object</param>
        /// <returns>A new Value object.</returns>
        public static implicit operator Value(Value[] vs)
        {
            return new Value(vs);
        }

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a Value object to an
        /// array of Value objects.
        /// </summary>
        /// <param name="p">The Value object whose value we want to assign to the array.</param>
        /// <returns>The array of Values represented in the Value object.</returns>
        public static implicit operator Value[](Value v)
        {
            return v.AsList;
        }

        /// <summary>
        /// Returns the Value as an array of Value objects
        /// </summary>
        /// <returns></returns>
        public Value[] ToList()
        {
            return AsList;
        }

        /// <summary>
        /// Returns the Value as an IList of objects
        /// </summary>
        /// <returns></returns>
        public System.Collections.IList ToIList()
        {
            if (DataType == DataType.List)
            {
                // Only the raw payloads of the elements are returned, so nested lists come back as
                // Value arrays rather than ILists.
                Value[] lst = (Value[])AnObject;
                int len = lst.Length;
                System.Collections.ArrayList retVal = new System.Collections.ArrayList(len);

                foreach (Autodesk.Intent.Value v in lst)
                {
                    retVal.Add(v.AnObject);
                }

                return retVal;
            }
            else
            {
                throw new ConversionException(DataType, typeof(System.Collections.IList));
            }
        }

        /// <summary>
        /// Sets the value from an IList
        /// </summary>
        /// <param name="iList">The IList to set this Value from</param>
        public void SetFromIList(System.Collections.IList iList)
        {
            // The type is set before the elements are converted, so if a conversion throws the
            // value is left as LIST with the old payload.
            DataType = DataType.List;

            // A null list throws here, on reading Count.
            List<Value> l = new List<Value>(iList.Count);
            foreach (object o in iList)
            {
                l.Add(ValueFromObject(o));
            }
            AnObject = l.ToArray();
        }

        /// <summary>
        /// Sets the value from an array list.
        /// </summary>
        /// <param name="l">The list to set the value with.</param>
        public void SetFromList(Value[] l)
        {
            AsList = l;
        }


        /// <summary>
        /// Returns the list as given, without copying it.
        /// </summary>
        /// <param name="values">The list to copy</param>
        /// <returns>The same list.</returns>
        private Value[] DeepCopyList(Value[] values)
        {
            return values;
        }

        /// <summary>
        /// Gets or sets this value as a list of values
        /// </summary>
        private Value[] AsList
        {
            get
            {
                if (DataType == DataType.List)
                {
                    return (Value[])AnObject;
                }
                else
                {
                    throw new ConversionException(DataType, typeof(Value[]));
                }
            }
            set
            {
                DataType = DataType.List;
                // The array is stored by reference; the caller's later changes to it are seen by
                // this value.
                AnObject = DeepCopyList(value);
            }
        }

        /// <summary>
		/// A delegate that defines emitter functions we use when creating strings out of our
		/// list objects.
		/// </summary>
		/// <param name="v"></param>
		internal delegate string ValueStringEmitter( Value v );

		// Used for creating strings out of the list objects.
		internal string CreateStringList(ValueStringEmitter emitter, string listSeparator)
		{
			// create the output string
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			// begin with a "{"
			sb.Append( "{" );

			// get the array of list elements.
			Value[] values = (Value[])AnObject;

			// iterate the values and emit strings using the emitter function.
			bool first = true;
			// A null list payload throws here.
			foreach (Value v in values)
			{
				if (first == false)
				{
					// Each separator is followed by a space, e.g. elements 1, 2 and 3 with ";"
					// give "{1; 2; 3}".
					sb.Append( listSeparator );
                    sb.Append(" ");
                }
				else
					first = false;

				sb.Append( emitter( v ) );
			}

			// end with a "}"
			sb.Append( "}" );

			// convert our string builder into a string and return it.
			return sb.ToString();
		}

        /// <summary>
        /// Constructs value based upon a List of values
        /// </summary>
        /// <param name="l"></param>
        public Value(Value[] list)
        {
            AsList = list;
        }

        #endregion

        #region Integer

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a int to a Value object.
        /// </summary>
        /// <param name="i">The int whose value we want to assign to the Value object</param>
        /// <returns>A new Value object representing an integer.</returns>
        public static implicit operator Value(int i)
        {
            return new Value(i);
        }

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a Value object to an int.
        /// </summary>
        /// <param name="i">The Value object whose value we want to assign to the integer.</param>
        /// <returns>The int represented in the Value object.</returns>
        public static implicit operator int(Value v)
        {
            return v.AsInteger;
        }

        /// <summary>
        /// Returns the Value as an integer.
        /// </summary>
        /// <returns>An integer value</returns>
        public int ToInteger()
        {
            return AsInteger;
        }

        /// <summary>
        /// Sets the value from an integer
        /// </summary>
        /// <param name="i">The integer to set this value from.</param>
        public void SetFromInteger(int i)
        {
            AsInteger = i;
        }
        /// <summary>
        /// Gets or sets this value as an integer
        /// </summary>
        private int AsInteger
        {
            get
            {
                if (DataType == DataType.Integer)
                {
                    // Only INTEGER reads back as int; a NUMBER is not narrowed and throws.
                    return (int)AnObject;
                }
                else
                {
                    throw new ConversionException(DataType, typeof(int));
                }
            }
            set
            {
                DataType = DataType.Integer;
                AnObject = value;
            }
        }

        /// <summary>
        /// Constructs value based upon an integer
        /// </summary>
        /// <param name="i"></param>
        public Value(int i)
        {
            AsInteger = i;
        }

        #endregion

        #region User Value

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a UserValue to a Value object.
        /// </summary>
        /// <param name="u">The UserValue whose value we want to assign to the Value object</param>
        /// <returns>A new Value object representing a UserValue.</returns>
        public static implicit operator Value(Autodesk.Intent.UserValue u)
        {
            return new Value(u);
        }

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a Value object to an UserValue.
        /// </summary>
        /// <param name="v">The Value object whose value we want to assign to the UserValue.</param>
        /// <returns>The UserValue represented in the Value object.</returns>
        public static implicit operator Autodesk.Intent.UserValue(Value v)
        {
            return v.AsUserValue;
        }

        /// <summary>
        /// Sets the value from a UserValue
        /// </summary>
        /// <param name="u">The UserValue to set this value from.</param>
        public void SetFromUserValue(UserValue u)
        {
            AsUserValue = u;
        }

        /// <summary>
        /// Returns the Value as a UserValue.
        /// </summary>
        /// <returns>A UserValue value</returns>
        public UserValue ToUserValue()
        {
            return AsUserValue;
        }

        /// <summary>
        /// Gets or sets this value as a user value
        /// </summary>
        private UserValue AsUserValue
        {
            get
            {
                if (DataType == DataType.User)
                {
                    return (UserValue) AnObject;
                }
                else
                {
                    throw new ConversionException(DataType, typeof(UserValue));
                }
            }
            set
            {
                DataType = DataType.User;
                AnObject = value;
            }
        }

        /// <summary>
        /// Constructs value based upon a UserValue
        /// </summary>
        /// <param name="u"></param>
        public Value(UserValue u)
        {
            AsUserValue = u;
        }

        #endregion

        #region Name

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a Name to a Value object.
        /// </summary>
        /// <param name="n">The Name whose value we want to assign to the Value object</param>
        /// <returns>A new Value object representing a Name.</returns>
        public static implicit operator Value(Autodesk.Intent.Name n)
        {
            return new Value(n);
        }

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a Value object to an Name.
        /// </summary>
        /// <param name="n">The Value object whose value we want to assign to the Name.</param>
        /// <returns>The Name represented in the Value object.</returns>
        public static implicit operator Autodesk.Intent.Name(Value v)
        {
            return v.AsName;
        }

        /// <summary>
        /// Return the Value as a Name.
        /// </summary>
        /// <returns>A Name value</returns>
        public Name ToName()
        {
            return AsName;
        }

        /// <summary>
        /// Set the Value from a Name.
        /// </summary>
        /// <param name="n">The Name to set the value to</param>
        public void SetFromName(Name n)
        {
            AsName = n;
        }

        /// <summary>
        /// Gets or sets this value as a Name
        /// </summary>
        private Name AsName
        {
            get
            {
                if (DataType == DataType.Name)
                {
                    return (Name)AnObject;
                }
                else
                {
                    throw new ConversionException(DataType, typeof(Name));
                }
            }
            set
            {
                DataType = DataType.Name;
                AnObject = value;
            }
        }

        /// <summary>
        /// Constructs value based upon a Name
        /// </summary>
        /// <param name="n"></param>
        public Value(Name n)
        {
            AsName = n;
        }

        #endregion

        #region C# Object

        /// <summary>
        /// Constructs value based upon a CSharp Object
        /// </summary>
        /// <param name="o"></param>
        public Value(object o)
        {
            AsObject = o;
        }

        /// <summary>
        /// Gets or sets this value as opaque object
        /// </summary>
        private object AsObject
        {
            get
            {
                if (DataType == DataType.Object)
                {
                    return AnObject;
                }
                else
                {
                    throw new ConversionException(DataType, typeof(object));
                }
            }
            set
            {
                DataType = DataType.Object;
                AnObject = value;
            }
        }

        /// <summary>
        /// Returns the Value as a CSharp object.
        /// </summary>
        /// <returns></returns>
        public object ToObject()
        {
            return AsObject;
        }

        #endregion

        #region NoValue


        /// <summary>
        /// Returns a new value of NoValue type
        /// </summary>
        public Value NoValue
        {
            get
            {
                // Each access creates a new NoValue; it does not depend on this instance.
                return new Value();
            }
        }

        /// <summary>
        /// Returns the Value as a NoValue.
        /// </summary>
        /// <returns>A NoValue value</returns>
        public Value ToNoValue()
        {
            return AsNoValue;
        }

        /// <summary>
        /// Sets the value from a NoValue.
        /// </summary>
        /// <param name="nv">The NoValue to set this value from.</param>
        public void SetFromNoValue(Value nv)
        {
            AsNoValue = nv;
        }

        /// <summary>
        /// Gets or sets this value as NoValue
        /// </summary>
        private Value AsNoValue
        {
            get
            {
                // Reading never fails: any value yields a new NoValue regardless of its type.
                return new Value();
            }
            set
            {
                // The argument is ignored; setting always clears this value to NoValue.
                DataType = DataType.NoValue;
                AnObject = null;
            }
        }

        #endregion

        #region Frame

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a Frame to a Value object.
        /// </summary>
        /// <param name="f">The Frame whose value we want to assign to the Value object</param>
        /// <returns>A new Value object.</returns>
        public static implicit operator Value(Autodesk.Intent.Frame f)
        {
            return new Value(f);
        }

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a Value object to a Frame.
        /// </summary>
        /// <param name="f">The Value object whose value we want to assign to the Frame.</param>
        /// <returns>The Frame represented in the Value object.</returns>
        public static implicit operator Autodesk.Intent.Frame(Value v)
        {
            return v.AsFrame;
        }

        /// <summary>
        /// Returns the Value as a Frame.
        /// </summary>
        /// <returns>A Frame value</returns>
        public Frame ToFrame()
        {
            return AsFrame;
        }

        /// <summary>
        /// Sets the value from a Frame
        /// </summary>
        /// <param name="f">The Frame to set this value from.</param>
        public void SetFromFrame(Frame f)
        {
            AsFrame = f;
        }

        /// <summary>
        /// Gets or sets this value as a Frame
        /// </summary>
        private Frame AsFrame
        {
            get
            {
                if (DataType == DataType.Frame)
                {
                    return (Frame) AnObject;
                }
                else
                {
                    throw new ConversionException(DataType, typeof(Frame));
                }
            }
            set
            {
                DataType = DataType.Frame;
                AnObject = value;
            }
        }

        /// <summary>
        /// Constructs value based upon a Frame
        /// </summary>
        /// <param name="f"></param>
        public Value(Frame f)
        {
            AsFrame = f;
        }

        #endregion

        #region Text (String)

        /// <summary>
        /// Constructs value based upon a String
        /// </summary>
        /// <param name="s"></param>
        public Value(string s)
        {
            SetFromString(s);
        }

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a string to a Value object.
        /// </summary>
        /// <param name="f">The String whose value we want to assign to the Value object</param>
        /// <returns>A new Value object.</returns>
        public static implicit operator Value(string s)
        {
            return new Value(s);
        }

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a Value object to a String.
        /// </summary>
        /// <param name="v">The Value object whose value we want to assign to the String.</param>
        /// <returns>The String represented in the Value object.</returns>
        public static implicit operator string(Value v)
        {
            // This conversion never fails: any type is formatted, so a NUMBER becomes text and not
            // a conversion error.
            return v.ToString();
        }

        /// <summary>
        /// Sets the value from a String
        /// </summary>
        /// <param name="s">The String to set this value from.</param>
        public void SetFromString(string s)
        {
            // A null string is stored as TEXT with a null payload, which then formats as null.
            DataType = DataType.String;
            AnObject = s;
        }


        /// <summary>
        /// Takes the value and converts it into a string.
        /// </summary>
        /// <returns>The Value in string format.</returns>
        public override string ToString()
        {
            return GetValueString();
        }

        /// <summary>
        /// Takes the value and converts it into a string with formatting like Name()
        /// </summary>
        /// <returns>The Value in string format.</returns>
        public string ToFormula()
        {
            return GetFormulaString();
        }

        private string GetValueString()
        {
            switch (DataType)
            {
                case DataType.NoValue:
                    return "NoValue";
                case DataType.Boolean:
                    if ((bool)AnObject == false)
                        return "False";
                    else
                        return "True";
                case DataType.Part:
                    // A part is shown by its reference chain.
                    return ((Part)AnObject).RefChain.ToString();
                case DataType.User:
                    return ((UserValue)AnObject).ToString();
                case DataType.Name:
                    return ((Name)AnObject).ToString();
                case DataType.String:
                    return (string)AnObject;
                case DataType.List:
                    // Display lists use the separator from the options, so the output can differ
                    // between settings.
                    return CreateStringList(
                        (Value v) => { return v.ToString(); },
                        IntentAPI.Instance.Options.ListSeparator
                    );
                case DataType.Integer:
                    return ((Int32)AnObject).ToString();
                case DataType.Number:
                    // Numbers are formatted through the options, so the display can depend on
                    // them.
                    return IntentAPI.Instance.Options.ToString( (double)AnObject );
                case DataType.Point:
                    return ((Point)AnObject).ToString();
                case DataType.Vector:
                    return ((Vector)AnObject).ToString();
                case DataType.Frame:
                    return ((Frame)AnObject).ToString();
                case DataType.Object:
                    return AnObject.ToString();
                default:
                    // Types without a case here, such as SYMBOL, show as an empty string.
                    return String.Empty;
            }
        }

        private string GetFormulaString()
        {
            switch( DataType )
            {
                case DataType.Boolean:
                case DataType.NoValue:
                case DataType.Part:
                case DataType.User:
                    return ToString();
                case DataType.String:
                    // Text is quoted and embedded quotes doubled, e.g. say "hi" becomes "say
                    // ""hi""" in quotes.
                    return "\"" + ((string)AnObject).Replace("\"", "\"\"") + "\"";
                case DataType.Name:
                    return ((Name)AnObject).ToFormula();
                case DataType.Integer:
                    return ((Int32)AnObject).ToString();
                case DataType.List:
                    return CreateStringList(
                        (Value v) => { return v.ToFormula(); },
                        ","
                    );
                case DataType.Number:
                    return IntentAPI.Instance.Options.ToFormula( (double)AnObject );
                case DataType.Point:
                    return ((Point)AnObject).ToFormula();
                case DataType.Vector:
                    return ((Vector)AnObject).ToFormula();
                case DataType.Frame:
                    return ((Frame)AnObject).ToFormula();
                case DataType.Object:
                    // Opaque objects are wrapped in angle brackets.
                    return "<" + AnObject.ToString() + ">";
                default:
                    // Unlike ToString, types without a case throw here instead of yielding empty
                    // text.
                    throw new APIException(String.Format(Autodesk.Intent.Properties.Resources.UnrecognizedDataType, this.DataType));
            }
        }

        #endregion

        #region Boolean

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a bool to a Value object.
        /// </summary>
        /// <param name="b">The bool whose value we want to assign to the Value object</param>
        /// <returns>A new Value object representing a bool.</returns>
        public static implicit operator Value(bool b)
        {
            return new Value(b);
        }


        /// <summary>
        /// Overloaded "=" operator to allow us to assign a Value object to a bool.
        /// </summary>
        /// <param name="v">The Value object whose value we want to assign to the bool.</param>
        /// <returns>The bool represented in the Value object.</returns>
        public static implicit operator bool(Autodesk.Intent.Value v)
        {
            return v.AsBoolean;
        }

        /// <summary>
        /// Return the Value as a bool.
        /// </summary>
        /// <returns>A boolean value</returns>
        public bool ToBoolean()
        {
            return AsBoolean;
        }


        /// <summary>
        /// Set the Value from a bool.
        /// </summary>
        /// <param name="b">The boolean to set the Value to.</param>
        public void SetFromBoolean(bool b)
        {
            AsBoolean = b;
        }

        /// <summary>
        /// Gets or sets the value as a bool
        /// </summary>
        private bool AsBoolean
        {
            get
            {
                if (DataType == DataType.Boolean)
                {
                    return (bool)AnObject;
                }
                else
                {
                    throw new ConversionException(DataType, typeof(bool));
                }
            }
            set
            {
                DataType = DataType.Boolean;
                AnObject = value;
            }
        }

        /// <summary>
        /// Constructs value based upon a bool
        /// </summary>
        /// <param name="b"></param>
        public Value(bool b)
        {
            AsBoolean = b;
        }
        #endregion

        #region Point

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a Point to a Value object.
        /// </summary>
        /// <param name="p">The Point whose value we want to assign to the Value object</param>
        /// <returns>A new Value object.</returns>
        public static implicit operator Value(Autodesk.Intent.Point p)
        {
            return new Value(p);
        }

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a Value object to a Point.
        /// </summary>
        /// <param name="v">The Value object whose value we want to assign to the Point.</param>
        /// <returns>The Point represented in the Value object.</returns>
        public static implicit operator Autodesk.Intent.Point(Value v)
        {
            return v.AsPoint;
        }

        /// <summary>
        /// Return the Value as a Point.
        /// </summary>
        /// <returns>A Point value</returns>
        public Point ToPoint()
        {
            return this.AsPoint;
        }

        /// <summary>
        /// Set the value from a Point.
        /// </summary>
        /// <param name="p">The Point to set this value from.</param>
        public void SetFromPoint(Point p)
        {
            AsPoint = p;
        }

        private Point AsPoint
        {
            get
            {
                if (DataType == DataType.Point)
                {
                    return (Point)AnObject;
                }
                else
                {
                    throw new ConversionException(DataType, typeof(Point));
                }
            }
            set
            {
                DataType = DataType.Point;
                AnObject = value;
            }
        }

        /// <summary>
        /// Constructs value based upon a Point
        /// </summary>
        /// <param name="p"></param>
        public Value(Point p)
        {
            AsPoint = p;
        }

        #endregion

        #region Vector

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a Vector to a Value object.
        /// </summary>
        /// <param name="v">The Vector whose value we want to assign to the Value object</param>
        /// <returns>A new Value object.</returns>
        public static implicit operator Value(Autodesk.Intent.Vector v)
        {
            return new Value(v);
        }

        /// <summary>
        /// Overloaded "=" operator to allow us to assign a Value object to a Vector.
        /// </summary>
        /// <param name="v">The Value object whose value we want to assign to the Vector.</param>
        /// <returns>The Vector represented in the Value object.</returns>
        public static implicit operator Autodesk.Intent.Vector(Value v)
        {
            return v.AsVector;
        }

        /// <summary>
        /// Return the Value as a Vector.
        /// </summary>
        /// <returns>A Vector value</returns>
        public Vector ToVector()
        {
            return AsVector;
        }

        /// <summary>
        /// Set the Value from a Vector.
        /// </summary>
        /// <param name="v">The Vector to set this Value to.</param>
        public void SetFromVector(Vector v)
        {
            AsVector = v;
        }

        private Vector AsVector
        {
            get
            {
                if (DataType == DataType.Vector)
                {
                    return (Vector)AnObject;
                }
                else
                {
                    throw new ConversionException(DataType, typeof(Vector));
                }
            }
            set
            {
                DataType = DataType.Vector;
                AnObject = value;
            }
        }

        /// <summary>
        /// Constructs value based upon a Vector
        /// </summary>
        /// <param name="v"></param>
        public Value( Vector v )
        {
            AsVector = v;
        }

        #endregion

        #endregion
    }
}
