/*
 * Collections that hold cached part inputs and compare by content: feature names to suppression
 * flags, skeleton input names to strings, and a list of custom properties. Each list-taking
 * constructor turns the object into an Intent Value, demands a list, validates every element as a
 * pair with ListValidator and adds it. The first bad element therefore aborts construction with
 * FileInstanceManagerException. CacheEntryData relies on their == operators to decide whether two
 * cache entries match. Each instance draws its hash code from Globals.NextHashValue.
 */
using System;
using System.Collections.Generic;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;

namespace Intent.Inventor.ivhostlib
{
	using Value = Autodesk.Intent.Value;
	using global::ivhostlib;
	using Properties = global::ivhostlib.Properties;
	
	public class FeatureSuppressionStatesDictionary : Dictionary<string, bool>
	{
		int _HashCode = Globals.NextHashValue;

		public FeatureSuppressionStatesDictionary()
		{
		}

		/// <summary>
		/// Each item must be a [string, boolean] pair, and a repeated feature name makes
		/// Dictionary.Add throw ArgumentException. Keys use the default comparer, so names that
		/// differ only in case become separate entries.
		/// </summary>
		public FeatureSuppressionStatesDictionary(object oVal)
		{
		
			Value component = Value.ValueFromObject(oVal);
			
			if (component.DataType != DataType.List) 
			{
				throw new FileInstanceManagerException(Properties.Resources.PartParametersShouldBeAList);
			}

			Value[] components = (Value[]) component;
			foreach (Value item in components)
			{
				ListValidator.ValidNameValuePair(item, out string itemName, out bool itemValue, Properties.Resources.Context_FeatureSuppressionStates);
				Add(itemName, itemValue);
			}
		}

		public static bool operator == (FeatureSuppressionStatesDictionary lhs, FeatureSuppressionStatesDictionary rhs)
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

			// Equal counts, plus every left key present on the right with the same flag, show that
			// both dictionaries hold the same pairs, since keys are unique.
			if (lhs.Count != rhs.Count) 
			{
				return false;
			}
			
			foreach (string itemStr in lhs.Keys) 
			{
				if (!rhs.ContainsKey(itemStr))
				{
					return false;
				}
				if (lhs[itemStr] != rhs[itemStr])
				{
					return false;
				}
			}

			return true;
		}

		public static bool operator != (FeatureSuppressionStatesDictionary lhs, FeatureSuppressionStatesDictionary rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object obj)
		{
			FeatureSuppressionStatesDictionary rhs = obj as FeatureSuppressionStatesDictionary;
			return rhs != null && this == rhs;
		}

		public override int GetHashCode()
		{
			return _HashCode;
		}

		public override string ToString()
		{
			return "Count: " + Count;
		}
	}

	public class SkeletonPartInputsDictionary : Dictionary<string, string>
	{
		int _HashCode = Globals.NextHashValue;

		public SkeletonPartInputsDictionary()
		{
		}

		/// <summary>
		/// Items must be [string, string] pairs; a repeated input name throws from Dictionary.Add.
		/// </summary>
		public SkeletonPartInputsDictionary(object oVal)
		{
			Value component = Value.ValueFromObject(oVal);
			
			if (component.DataType != DataType.List) 
			{
				throw new FileInstanceManagerException(Properties.Resources.PartParametersShouldBeAList);
			}

			Value[] components = (Value[]) component;
			foreach (Value item in components) 
			{
				ListValidator.ValidNameValuePair(item, out string itemName, out string itemValue, Properties.Resources.Context_SkeletonPartInputs);
				Add(itemName, itemValue);
			}
		}

		public static bool operator == (SkeletonPartInputsDictionary lhs, SkeletonPartInputsDictionary rhs)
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

			if (lhs.Count != rhs.Count) 
			{
				return false;
			}
			
			// Two empty dictionaries are equal without entering the loop.
			if (lhs.Count == 0)
			{
				return true;
			}

			// Keys are matched by the dictionary's own case-sensitive lookup, while the stored
			// strings are compared ordinally ignoring case, so "A.ipt" equals "a.ipt" as a value.
			foreach (string itemStr in lhs.Keys) 
			{
				if (!rhs.ContainsKey(itemStr))
				{
					return false;
				}
				if (!string.Equals(lhs[itemStr], rhs[itemStr], StringComparison.OrdinalIgnoreCase))
				{
					return false;
				}
			}

			return true;
		}

		public static bool operator != (SkeletonPartInputsDictionary lhs, SkeletonPartInputsDictionary rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object obj)
		{
			SkeletonPartInputsDictionary rhs = obj as SkeletonPartInputsDictionary;
			return rhs != null && this == rhs;
		}

		public override int GetHashCode()
		{
			return _HashCode;
		}

		public override string ToString()
		{
			return "Count: " + Count;
		}
	}

	public class CachedCustomPropertiesCollection : List<CustomProperty>
	{
		int _HashCode = Globals.NextHashValue;

		/// <summary>
		/// Items may have two or three elements, with the third marking a date. The name decides
		/// inclusion. Include keeps every item. Exclude drops an item whose name equals
		/// DocumentUtil.PartNumberInLocale or PartNumberInLocale1033, ignoring case. Only keeps
		/// just such items. Repeated names are all kept, since a list does not reject them.
		/// </summary>
		public CachedCustomPropertiesCollection(object oVal, PartNumberInclusion pni)
		{
			Value component = Value.ValueFromObject(oVal);
			
			if (component.DataType != DataType.List) 
			{
				throw new FileInstanceManagerException(Properties.Resources.PartParametersShouldBeAList);
			}

			Value[] components = (Value[]) component;
			foreach (Value item in components) 
			{
				ListValidator.ValidNameValuePair(item, out string itemName, out Value itemValue, out bool isDate, Properties.Resources.Context_iProperties);

				bool bIsThePartNumber = string.Equals(DocumentUtil.PartNumberInLocale, itemName, StringComparison.InvariantCultureIgnoreCase) ||
					string.Equals(DocumentUtil.PartNumberInLocale1033, itemName, StringComparison.InvariantCultureIgnoreCase);

				switch (pni)
				{
					case PartNumberInclusion.Include:
						Add(new CustomProperty(itemName, itemValue, isDate));
						break;
					case PartNumberInclusion.Exclude:
						if (bIsThePartNumber == false)
						{
							Add(new CustomProperty(itemName, itemValue, isDate));
						}
						break;
					case PartNumberInclusion.Only:
						if (bIsThePartNumber)
						{
							Add(new CustomProperty(itemName, itemValue, isDate));
						}
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Only the first character of type is read, ignoring case: B, I, N, S or D. Any other
		/// letter adds nothing.
		/// </summary>
		public void Add(string name, string val, string type)
		{
			if (string.IsNullOrEmpty(type))
			{
				throw new ArgumentNullException("type");
			}

			CustomProperty p = null;
			switch (type[0])
			{
				case 'B':
				case 'b':
					// Every text except "False" in any case becomes true, so "no", an empty string
					// or null gives true.
					bool b = !string.Equals(val, bool.FalseString, StringComparison.OrdinalIgnoreCase);
					p = new CustomProperty(name, b);
					break;
				case 'I':
				case 'i':
					int i = 0;
					// Text that does not parse leaves the value at 0.
					int.TryParse(val, out i);
					p = new CustomProperty(name, i);
					break;
				case 'N':
				case 'n':
					double d = 0;
					// Parsing follows the current culture, so "1,5" reads as 15 under a culture
					// using comma as thousands separator and as 1.5 where comma is the decimal
					// mark.
					double.TryParse(val, out d);
					p = new CustomProperty(name, d);
					break;
				case 'S':
				case 's':
					p = new CustomProperty(name, val);
					break;
				case 'D':
				case 'd':
					// Date values stay as text and are only flagged as dates.
					p = new CustomProperty(name, val, true);
					break;
			}

			if (p != null)
			{
				Add(p);
			}
		}

		public static bool operator == (CachedCustomPropertiesCollection lhs, CachedCustomPropertiesCollection rhs)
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

			if (lhs.Count != rhs.Count) 
			{
				return false;
			}
			
			// For each left item, the first right item with the same name, ignoring case, must
			// hold an equal Value. Together with equal counts, this compares the lists without
			// regard to item order.
			foreach (CustomProperty leftItem in lhs)
			{
				bool bFoundThis = false;
				foreach (CustomProperty rightItem in rhs)
				{
					if (string.Equals(leftItem.Name, rightItem.Name, StringComparison.OrdinalIgnoreCase))
					{
						bFoundThis = true;
						if (leftItem.Val != rightItem.Val)
						{
							return false;
						}
						break;
					}
				}

				if (!bFoundThis)
				{
					return false;
				}
			}

			return true;
		}

		public static bool operator != (CachedCustomPropertiesCollection lhs, CachedCustomPropertiesCollection rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object obj)
		{
			CachedCustomPropertiesCollection rhs = obj as CachedCustomPropertiesCollection;
			return rhs != null && this == rhs;
		}

		public override int GetHashCode()
		{
			return _HashCode;
		}

		public override string ToString()
		{
			return "Count: " + Count;
		}

		public enum PartNumberInclusion 
		{
			Include,
			Exclude,
			Only
		};
	}
}
