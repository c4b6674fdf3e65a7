/*
 * Bundles what identifies one cached part variant: the Inventor major version, factory file,
 * material, parameter values, feature suppression states, skeleton inputs and custom properties.
 * The constructor sets all of them, and they are read-only afterwards. Equality first compares the
 * version and the two names, ignoring case, then hands off to the == operators of the four
 * collection types. Two entries built from separately created but matching collections can
 * therefore compare equal. Equals and != both go through the same operator.
 */
using System;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;

namespace Intent.Inventor.ivhostlib
{
	using global::ivhostlib;
	
	public class CacheEntryData
	{
		string _FactoryFileName;
		public string FactoryFileName
		{
			get
			{
				return _FactoryFileName;
			}
		}

		long _InventorMajorVersion;
		public long InventorMajorVersion
		{
			get
			{
				return _InventorMajorVersion;
			}
		}

		string _MaterialName;
		public string MaterialName
		{
			get
			{
				return _MaterialName;
			}
		}

		PartParametersCollection _ParameterValues;
		internal PartParametersCollection ParameterValues
		{
			get
			{
				return _ParameterValues;
			}
		}

		FeatureSuppressionStatesDictionary _FeatureStates;
		internal FeatureSuppressionStatesDictionary FeatureStates
		{
			get 
			{
				return _FeatureStates;
			}
		}

		SkeletonPartInputsDictionary _SkeletonInputs;
		internal SkeletonPartInputsDictionary SkeletonInputs
		{
			get 
			{
				return _SkeletonInputs;
			}
		}

		CachedCustomPropertiesCollection _CustomProperties;
		internal CachedCustomPropertiesCollection CustomProperties
		{
			get 
			{
				return _CustomProperties;
			}
		}

		public CacheEntryData(long inventorMajor, string factoryFileName, string material,
			PartParametersCollection paramValues, FeatureSuppressionStatesDictionary featureStates, 
			SkeletonPartInputsDictionary skeletonInputs, CachedCustomPropertiesCollection customProperties)
		{
			_InventorMajorVersion = inventorMajor;
			_FactoryFileName = factoryFileName;
			_MaterialName = material;
			_ParameterValues = paramValues;
			_FeatureStates = featureStates;
			_SkeletonInputs = skeletonInputs;
			_CustomProperties = customProperties;
		}

		/// <summary>
		/// Two nulls are equal and a single null is unequal; the casts to object keep these tests
		/// from re-entering this operator. After that, the cheap scalar fields are checked before
		/// the collection comparisons, which may loop over every item.
		/// </summary>
		public static bool operator == (CacheEntryData ced1, CacheEntryData ced2)
		{
			bool ced1IsNull = ((object) ced1 == null);
			bool ced2IsNull = ((object) ced2 == null);

			if (ced1IsNull && ced2IsNull) 
			{
				return true;
			}
			if (ced1IsNull || ced2IsNull) 
			{
				return false;
			}

			if ((object) ced1 == null)
			{
				throw new ArgumentNullException("ced1");
			}

			if ((object) ced2 == null)
			{
				throw new ArgumentNullException("ced2");
			}

			if (ced1.InventorMajorVersion != ced2.InventorMajorVersion)
			{
				return false;
			}

			// File and material names match ordinally without regard to case, so "Steel" and
			// "STEEL" count as the same material.
			if (!string.Equals(ced1.FactoryFileName, ced2.FactoryFileName, StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			if (!string.Equals(ced1.MaterialName, ced2.MaterialName, StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			// CustomProperties, FeatureStates and SkeletonInputs use the content-comparing ==
			// operators declared on their own types; ParameterValues uses the == that
			// PartParametersCollection provides.
			return (
				ced1.ParameterValues == ced2.ParameterValues &&
				ced1.CustomProperties == ced2.CustomProperties &&
				ced1.FeatureStates == ced2.FeatureStates &&
				ced1.SkeletonInputs == ced2.SkeletonInputs);
		}

		public static bool operator != (CacheEntryData ced1, CacheEntryData ced2)
		{
			return !(ced1 == ced2);
		}

		public override bool Equals(object obj)
		{
			// The as-cast yields null for other types and for null, so Equals then returns false
			// rather than throwing.
			CacheEntryData rhs = obj as CacheEntryData;
			return rhs != null && this == rhs;
		}

		public override int GetHashCode()
		{
			// Built only from the version and the names so that equal entries share a hash.
			unchecked
			{
				int hash = InventorMajorVersion.GetHashCode();
				if (FactoryFileName != null)
				{
					hash = hash * 31 + StringComparer.OrdinalIgnoreCase.GetHashCode(FactoryFileName);
				}
				if (MaterialName != null)
				{
					hash = hash * 31 + StringComparer.OrdinalIgnoreCase.GetHashCode(MaterialName);
				}
				return hash;
			}
		}
		
		public override string ToString() 
		{
			// Reads Count on each of the four collections, so all of them must be non-null when
			// this is called.
			return "Version: " + InventorMajorVersion + ", Factory: " + FactoryFileName +
				", Material: '" + MaterialName + "'" + 
				", Parameters: '" + ParameterValues.Count + "'" +
				", Features: '" + FeatureStates.Count + "'" +
				", Skeletons: '" + SkeletonInputs.Count + "'" +
				", iProperties: '" + CustomProperties.Count;
		}

	}
}
