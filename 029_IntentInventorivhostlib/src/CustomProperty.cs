/*
 * Represents one named custom property value with a flag marking date values. Every convenience
 * constructor wraps its argument into a Value and ends in the three-argument constructor; a
 * property created without a value gets a default-constructed Value.
 */
using System;
using Autodesk.Intent;

namespace Intent.Inventor.ivhostlib
{
	using Value = Autodesk.Intent.Value;
	public class CustomProperty
	{
		Value _Value;
		public Value Val
		{
			get
			{
				return _Value;
			}
		}

		string _Name;
  		public string Name 
    	{ 
			get 
			{
				return _Name;
			}
		}

		public CustomProperty(string name)
			: this(name, new Value(), false)
		{
		}

		public CustomProperty(string name, bool val)
			: this(name, (Value)val, false)
		{
		}

		public CustomProperty(string name, int val)
			: this(name, (Value)val, false)
		{
		}

		public CustomProperty(string name, double val)
			: this(name, (Value)val, false)
		{
		}

		public CustomProperty(string name, string val)
			: this(name, val, false)
		{
		}

		public CustomProperty(string name, string val, bool isDate)
			: this(name, new Value(val), isDate)
		{
		}

		/// <summary>
		/// The hash is taken from Globals.NextHashValue when the instance is created and does not
		/// change afterwards.
		/// </summary>
		int _HashCode = Globals.NextHashValue;

		public CustomProperty(string name, Value val, bool isDate)
		{
			_Name = name;
			_Value = val;
			_IsDate = isDate;
		}
		
		/// <summary>
		/// Names are compared ignoring case under the current culture, then the date flag, and only
		/// then the values through Value's own ==.
		/// </summary>
		public static bool operator == (CustomProperty lhs, CustomProperty rhs)
		{
			bool bLeftIsNull = ReferenceEquals(lhs, null);
			bool bRightIsNull = ReferenceEquals(rhs, null);

			if (bLeftIsNull && bRightIsNull)
			{
				return true;
			}

			if (bLeftIsNull ^ bRightIsNull)
			{
				return false;
			}

			if (!string.Equals(lhs._Name, rhs._Name, StringComparison.CurrentCultureIgnoreCase))
			{
				return false;
			}

			if (lhs._IsDate != rhs._IsDate)
			{
				return false;
			}

			return lhs._Value == rhs._Value;
		}

		public static bool operator != (CustomProperty lhs, CustomProperty rhs)
		{
			return !(lhs == rhs);
		}

		/// <summary>
		/// A non-CustomProperty argument, including null, gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			CustomProperty rhs = obj as CustomProperty;
			return rhs != null && this == rhs;
		}

		public override int GetHashCode()
		{
			return _HashCode;
		}

		bool _IsDate;
	}
}
