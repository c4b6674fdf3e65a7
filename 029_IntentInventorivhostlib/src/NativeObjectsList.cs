/*
 * Process-wide set of names kept in one static sorted dictionary that ignores case; the bool
 * values carry nothing. Add throws on a name already present, and a null name throws in both Add
 * and Contains.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;

namespace Intent.Inventor.ivhostlib
{
	public static class NativeObjectsList
	{
		static System.Collections.Generic.SortedDictionary<string,bool> _Dictionary = new System.Collections.Generic.SortedDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
		
		public static void Clear()
		{
			_Dictionary.Clear();
		}
		
		public static bool Contains(string str)
		{
			return _Dictionary.ContainsKey(str);
		}
		
		public static void Add(string str)
		{
			_Dictionary.Add(str, true);
		}
	}
}
