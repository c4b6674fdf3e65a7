/*
 * Wraps an Intent Value as a numeric or string parameter and can carry an extra number already
 * converted to length or angle units. Converted units default to Unspecified, meaning no converted
 * value is held; SetConvertedValue sets one after construction. Equality compares numbers within
 * DISTANCE_TOLERANCE. When only one side has units, the other side is converted first with
 * Globals.ModelLength or Globals.Radians. Strings are compared ignoring case.
 */
using System;
using System.Globalization;
using Autodesk.Intent;

namespace Intent.Inventor.ivhostlib
{
	using Value = Autodesk.Intent.Value;
	using global::ivhostlib;
	
	public class ParameterValue
	{
		/// <summary>
		/// Absolute tolerance for numeric equality: 1.00005 and 1.0 differ by 0.00005 and count as
		/// equal, while 1.0002 and 1.0 do not.
		/// </summary>
		const double DISTANCE_TOLERANCE = 0.0001;

		public enum UnitsType 
		{
			Unspecified,
			Length,
			Angle
		};

		#region Members
		DataType _ValueType;
		public DataType ValueType
		{
			get 
			{
				return _ValueType;
			}
		}

		Value _Value;
		public Value Val
		{
			get 
			{
				return _Value;
			}
		}

		double _ConvertedValue;
		UnitsType _ConvertedValueUnits;
		#endregion

		#region ctors
		public ParameterValue()
		{
			_ConvertedValueUnits = UnitsType.Unspecified;
			_ValueType = DataType.Number;
			_Value = (Value)0.0;
		}

		/// <summary>
		/// Takes its data type from the given Value, so a string Value produces a string parameter.
		/// </summary>
		public ParameterValue(Value val) : this()
		{
			if (val == null) 
			{
				throw new ArgumentNullException("val");
			}
			_ValueType = val.DataType;
			_Value = val;
		}

		public ParameterValue(double dValue) : this()
		{
				_Value = (Value)dValue;
		}

		public ParameterValue(string strValue) : this()
		{
				_ValueType = DataType.String;
				_Value = (Value)strValue;
		}

		public ParameterValue(ParameterValue copyFrom)
		{
			_ConvertedValue = copyFrom._ConvertedValue;
			_ConvertedValueUnits = copyFrom._ConvertedValueUnits;
			_ValueType = copyFrom._ValueType;
			_Value = copyFrom._Value;
		}
		#endregion //ctors

		#region Value accessors
		double NumericValue()
		{
			if (_Value.DataType == DataType.Number)
			{
				return (double)_Value;
			}
			else
			{
				return 0.0;
			}
		}
		public string StringValue()
		{
			if (_Value.DataType == DataType.String)
			{
				return _Value.ToString();
			}
			else
			{
				return string.Empty;
			}
		}

		string GetValueAsString()
		{
			return _Value.ToFormula();
		}
		#endregion //Value accessors

		#region handle converted values 
		public void SetConvertedValue(double value, UnitsType unitsType)
		{
			_ConvertedValue = value;
			_ConvertedValueUnits = unitsType;
		}

		/// <summary>
		/// Returns the converted number when units are set. Otherwise unitsType comes back
		/// Unspecified and the raw Value is cast to double.
		/// </summary>
		public double GetConvertedValue(out UnitsType unitsType)
		{
			unitsType = _ConvertedValueUnits;

			if (!HasConvertedValue()) 
			{
					return (double)_Value;
			}

			return _ConvertedValue;
		}
		#endregion //handle converted values

		bool HasConvertedValue()
		{
			return ((int) _ConvertedValueUnits != (int) UnitsType.Unspecified);
		}

		/// <summary>
		/// Converts a raw number into the given units; Unspecified returns the input unchanged.
		/// </summary>
		static double GetConvertedValue(double rawValue, UnitsType unitsType)
		{
			switch (unitsType)
			{
				case UnitsType.Length:
					return Globals.ModelLength(rawValue);
				case UnitsType.Angle:
					return Globals.Radians(rawValue);
				default:
					break;
			}

			return rawValue;
		}

		public static string GetUnitsString(UnitsType unitsType)
		{
			return unitsType.ToString();
		}

		/// <summary>
		/// Matches the enum names ignoring case, so "angle" gives Angle. Any other text, including
		/// null, gives Unspecified.
		/// </summary>
		public static UnitsType GetUnitsType(string strUnits)
		{
			foreach (UnitsType unitsType in Enum.GetValues(typeof(UnitsType))) 
			{
				if (string.Equals(strUnits, unitsType.ToString(), StringComparison.OrdinalIgnoreCase))
				{
					return unitsType;
				}
			}
			return ParameterValue.UnitsType.Unspecified;
		}


		#region comparison
		public static bool operator == (ParameterValue lhs, ParameterValue rhs)
		{
			bool bLeftNull = ((object) lhs == null);
			bool bRightNull = ((object) rhs == null);

			if (bLeftNull && bRightNull)
			{
				return true;
			}

			if (bLeftNull || bRightNull)
			{
				return false;
			}

			if ((object) lhs == null)
			{
				throw new ArgumentNullException("lhs");
			}

			if ((object) rhs == null)
			{
				throw new ArgumentNullException("rhs");
			}

			if (lhs.ValueType != rhs.ValueType) 
			{ 
				return false; 
			}

			if (lhs.ValueType == DataType.Number)
			{
				double lval;
				double rval;

				bool lconv = lhs.HasConvertedValue();
				bool rconv = rhs.HasConvertedValue();

				// When only one side holds a converted value, the other side's raw number is
				// converted into the same units so both are compared in one unit system. When both
				// or neither hold one, each side supplies whatever GetConvertedValue returns for
				// it.
				if (lconv && !rconv)
				{
					UnitsType ut;
					lval = lhs.GetConvertedValue(out ut);
					rval = GetConvertedValue(rhs.NumericValue(), ut);
				}
				else if (rconv && !lconv)
				{
					UnitsType ut;
					rval = rhs.GetConvertedValue(out ut);
					lval = GetConvertedValue(lhs.NumericValue(), ut);
				}
				else 
				{
					UnitsType ut;
					lval = lhs.GetConvertedValue(out ut);
					UnitsType ut2;
					rval = rhs.GetConvertedValue(out ut2);
				}
				return Math.Abs(lval - rval) < DISTANCE_TOLERANCE;
			}
			else if (lhs.ValueType == DataType.String)
			{
				// Strings match ignoring case under the current culture.
				return (string.Equals(lhs.StringValue(), rhs.StringValue(), StringComparison.CurrentCultureIgnoreCase));
			}

			return false;
		}

		public static bool operator != (ParameterValue lhs, ParameterValue rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object obj)
		{
			ParameterValue rhs = obj as ParameterValue;
			return rhs != null && this == rhs;
		}

		/// <summary>
		/// The hash comes from the wrapped Value alone.
		/// </summary>
		public override int GetHashCode()
		{
			return _Value.GetHashCode();
		}

		public override string ToString()
		{
			// Without units, the formula text of the Value is shown. With units, the converted
			// number is followed by the unit name in brackets, such as 2.5[Length].
			if (_ConvertedValueUnits == UnitsType.Unspecified)
			{
				return GetValueAsString();
			}
			return _ConvertedValue.ToString(CultureInfo.CurrentCulture) + "[" + _ConvertedValueUnits.ToString() + "]";
		}
		#endregion //comparison
	}
}
