// Stand-in for the CAD host (see Host.cs): its units of measure. Lengths are held in centimetres
// and angles in radians (the database units); expressions are a number with an optional unit.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Inventor
{
	public enum UnitsTypeEnum
	{
		kUnitlessUnits = 11265,
		kDefaultDisplayLengthUnits = 11266,
		kDatabaseLengthUnits = 11267,
		kCentimeterLengthUnits = 11268,
		kMillimeterLengthUnits = 11269,
		kMeterLengthUnits = 11270,
		kMicronLengthUnits = 11271,
		kInchLengthUnits = 11272,
		kFootLengthUnits = 11273,
		kYardLengthUnits = 11274,
		kMileLengthUnits = 11275,
		kDefaultDisplayAngleUnits = 11276,
		kDatabaseAngleUnits = 11277,
		kRadianAngleUnits = 11278,
		kDegreeAngleUnits = 11279,
		kGradAngleUnits = 11280
	}

	public interface UnitsOfMeasure
	{
		UnitsTypeEnum LengthUnits { get; set; }
		bool CompatibleUnits(string ExpressionOne, object UnitsSpecifierOne, string ExpressionTwo, object UnitsSpecifierTwo);
		double ConvertUnits(double Value, object InputUnits, object OutputUnits);
		string GetDatabaseUnitsFromExpression(string Expression, object UnitsSpecifier);
		string GetStringFromType(UnitsTypeEnum UnitsType);
		string GetStringFromValue(double Value, object UnitsSpecifier);
		UnitsTypeEnum GetTypeFromString(string UnitsString);
		object GetValueFromExpression(string Expression, object UnitsSpecifier);
	}

	/// <summary>
	/// A units specifier is a <see cref="UnitsTypeEnum"/> or a unit's name ("mm", "deg", "ul").
	/// The default display units are the document's; an application has its own.
	/// </summary>
	public class StandInUnitsOfMeasure : UnitsOfMeasure
	{
		internal static readonly string[] Names = { "cm", "mm", "m", "micron", "in", "ft", "yd", "mi", "rad", "deg", "grad", "ul" };
		private static readonly UnitsTypeEnum[] Types =
		{
			UnitsTypeEnum.kCentimeterLengthUnits, UnitsTypeEnum.kMillimeterLengthUnits, UnitsTypeEnum.kMeterLengthUnits,
			UnitsTypeEnum.kMicronLengthUnits, UnitsTypeEnum.kInchLengthUnits, UnitsTypeEnum.kFootLengthUnits,
			UnitsTypeEnum.kYardLengthUnits, UnitsTypeEnum.kMileLengthUnits, UnitsTypeEnum.kRadianAngleUnits,
			UnitsTypeEnum.kDegreeAngleUnits, UnitsTypeEnum.kGradAngleUnits, UnitsTypeEnum.kUnitlessUnits
		};
		/// <summary>Each unit in its database unit: the first of its kind (centimetre, radian, unitless).</summary>
		private static readonly double[] Factors = { 1, 0.1, 100, 1e-4, 2.54, 30.48, 91.44, 160934.4, 1, Math.PI / 180, Math.PI / 200, 1 };
		private static readonly int[] Kinds = { 0, 0, 0, 0, 0, 0, 0, 0, 8, 8, 8, 11 };
		private static readonly Regex Pattern = new Regex(@"^\s*([-+]?(?:\d+\.?\d*|\.\d+)(?:[eE][-+]?\d+)?)\s*([a-z]*)\s*$");

		public StandInUnitsOfMeasure(string lengthUnits)
		{
			LengthUnits = GetTypeFromString(lengthUnits ?? "cm");
		}

		public UnitsTypeEnum LengthUnits { get; set; }

		private int Index(object units)
		{
			int index = units is string ? Array.IndexOf(Names, ((string)units).Trim()) : -1;
			if (units is UnitsTypeEnum)
			{
				UnitsTypeEnum type = (UnitsTypeEnum)units;
				if (type == UnitsTypeEnum.kDefaultDisplayLengthUnits)
					type = LengthUnits;
				else if (type == UnitsTypeEnum.kDatabaseLengthUnits)
					type = UnitsTypeEnum.kCentimeterLengthUnits;
				else if (type == UnitsTypeEnum.kDefaultDisplayAngleUnits)
					type = UnitsTypeEnum.kDegreeAngleUnits;
				else if (type == UnitsTypeEnum.kDatabaseAngleUnits)
					type = UnitsTypeEnum.kRadianAngleUnits;
				index = Array.IndexOf(Types, type);
			}
			if (index < 0)
				throw new ArgumentException("Unknown units: " + units);
			return index;
		}

		/// <summary>The expression's value in database units, and the index of its unit.</summary>
		internal double Parse(string text, object units, out int unit)
		{
			Match match = Pattern.Match(text ?? string.Empty);
			if (!match.Success)
				throw new ArgumentException("Not a valid expression: " + text);
			unit = Index(match.Groups[2].Length == 0 ? units : match.Groups[2].Value);
			return double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) * Factors[unit];
		}

		public object GetValueFromExpression(string Expression, object UnitsSpecifier)
		{
			int unit, expected = Index(UnitsSpecifier);
			double value = Parse(Expression, UnitsSpecifier, out unit);
			if (Kinds[unit] != Kinds[expected])
				throw new ArgumentException("The units of " + Expression + " are not " + Names[expected]);
			return value;
		}

		public double ConvertUnits(double Value, object InputUnits, object OutputUnits)
		{
			int from = Index(InputUnits), to = Index(OutputUnits);
			if (Kinds[from] != Kinds[to])
				throw new ArgumentException(Names[from] + " do not convert to " + Names[to]);
			return Value * Factors[from] / Factors[to];
		}

		public bool CompatibleUnits(string ExpressionOne, object UnitsSpecifierOne, string ExpressionTwo, object UnitsSpecifierTwo)
		{
			int one, two;
			Parse(ExpressionOne, UnitsSpecifierOne, out one);
			Parse(ExpressionTwo, UnitsSpecifierTwo, out two);
			return Kinds[one] == Kinds[two];
		}

		public string GetDatabaseUnitsFromExpression(string Expression, object UnitsSpecifier)
		{
			int unit;
			Parse(Expression, UnitsSpecifier, out unit);
			return Names[Kinds[unit]];
		}

		public string GetStringFromValue(double Value, object UnitsSpecifier)
		{
			int unit = Index(UnitsSpecifier);
			return (Value / Factors[unit]).ToString(CultureInfo.InvariantCulture) + (unit == 11 ? string.Empty : " " + Names[unit]);
		}

		public string GetStringFromType(UnitsTypeEnum UnitsType) { return Names[Index(UnitsType)]; }
		public UnitsTypeEnum GetTypeFromString(string UnitsString) { return Types[Index(UnitsString)]; }
	}
}
