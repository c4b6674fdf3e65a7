using System;
using System.Collections.Generic;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;

namespace Intent.Inventor.ivhostlib
{
	using Value = Autodesk.Intent.Value;
	using Properties = global::ivhostlib.Properties;

	/// <summary>
	/// A parameter of a configured part: its name and value.
	/// </summary>
	public class PartParameter
	{
		public PartParameter(string name, ParameterValue value)
		{
			Name = name;
			ParameterValue = value;
		}

		public string Name { get; private set; }

		public ParameterValue ParameterValue { get; private set; }
	}

	/// <summary>
	/// The parameters of a configured part, built from a list of [name, value] pairs and compared by
	/// content: the same names (ignoring case) with equal values, in any order.
	/// </summary>
	public class PartParametersCollection : List<PartParameter>
	{
		int _HashCode = Globals.NextHashValue;

		public PartParametersCollection(object oVal)
		{
			Value component = Value.ValueFromObject(oVal);

			if (component.DataType != DataType.List)
			{
				throw new FileInstanceManagerException(Properties.Resources.PartParametersShouldBeAList);
			}

			foreach (Value item in (Value[])component)
			{
				ListValidator.ValidNameValuePair(item, out string itemName, out ILogicParameterValue itemValue, Properties.Resources.Context_PartParameters);
				Add(new PartParameter(itemName, new ParameterValue(itemValue.Value)));
			}
		}

		public static bool operator ==(PartParametersCollection lhs, PartParametersCollection rhs)
		{
			if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null))
			{
				return ReferenceEquals(lhs, rhs);
			}

			if (lhs.Count != rhs.Count)
			{
				return false;
			}

			foreach (PartParameter left in lhs)
			{
				PartParameter right = rhs.Find(p => string.Equals(p.Name, left.Name, StringComparison.OrdinalIgnoreCase));
				if (right == null || right.ParameterValue != left.ParameterValue)
				{
					return false;
				}
			}

			return true;
		}

		public static bool operator !=(PartParametersCollection lhs, PartParametersCollection rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object obj)
		{
			PartParametersCollection rhs = obj as PartParametersCollection;
			return rhs != null && this == rhs;
		}

		public override int GetHashCode()
		{
			return _HashCode;
		}
	}
}
