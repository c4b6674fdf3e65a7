/*
 * Checks Intent list values shaped as name-value pairs and unpacks them into typed out values. It
 * throws FileInstanceManagerException with a resource message at the first rule broken. The
 * private overload enforces the shared shape: a non-null list of exactly two non-null elements.
 * The public two-element overloads then require a string name and check the second element for the
 * requested type. The four-out overload accepts two or three elements. The context text appears
 * only in the message for a non-string first element.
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
	
	static internal class ListValidator
	{
        /// <summary>
        /// The order of checks matters: the null test must come before DataType is read, and the
        /// list test must come before the cast to Value[].
        /// </summary>
        static private void ValidNameValuePair(Value nameValuePair, out Value v1, out Value v2)
		{
			if (nameValuePair == null) throw new FileInstanceManagerException(Properties.Resources.InnerListIsNotDefined);
			if (nameValuePair.DataType != DataType.List)throw new FileInstanceManagerException(Properties.Resources.InnerArgumentShouldBeAList);
			Value[] val = (Value[]) nameValuePair;
			if (val.Length != 2)throw new FileInstanceManagerException(Properties.Resources.InnerListShouldHaveALengthTwo);
			Value component = val[0];
			Value componentVal = val[1];
			if (component == null || componentVal == null)throw new FileInstanceManagerException(Properties.Resources.BothListElementsShouldBeProvided);
			v1 = component;
			v2 = componentVal;
        }

        /// <summary>
        /// The value must pass ILogicParameterValue.IsSupportedValue before it is wrapped, so the
        /// constructor only ever receives accepted values.
        /// </summary>
        static public void ValidNameValuePair(Autodesk.Intent.Value nameValuePair, out string v1, out ILogicParameterValue v2, string context)
        {
            Value component, componentVal;
            ValidNameValuePair(nameValuePair, out component, out componentVal);
            if (component.DataType != DataType.String) throw new FileInstanceManagerException(string.Format(Properties.Resources.FirstElementOfTheSublistShouldBeAString, context));
            v1 = (string)component;
            bool valSupported = ILogicParameterValue.IsSupportedValue(componentVal);
            if (!valSupported)throw new FileInstanceManagerException(Properties.Resources.SecondElementOfTheSublistShouldBeANumberStringOrBoolean);
			v2 = new ILogicParameterValue(componentVal);
		}

		/// <summary>
		/// A pair such as ["Hole1", true] gives v1 "Hole1" and v2 true. An integer 1 as the second
		/// element is rejected, not converted.
		/// </summary>
		static public void ValidNameValuePair(Autodesk.Intent.Value nameValuePair, out string v1, out bool v2, string context)
		{
			Value component, componentVal;
			ValidNameValuePair(nameValuePair, out component, out componentVal);
			if (component.DataType != DataType.String)throw new FileInstanceManagerException(string.Format(Properties.Resources.FirstElementOfTheSublistShouldBeAString, context));
			v1 = (string) component;
			if (componentVal.DataType != DataType.Boolean)throw new FileInstanceManagerException(Properties.Resources.SecondElementOfTheSublistShouldBeABoolean);
			v2 = (bool) componentVal;
		}

		/// <summary>
		/// Both elements must already be strings; numbers are not turned into text.
		/// </summary>
		static public void ValidNameValuePair(Autodesk.Intent.Value nameValuePair, out string v1, out string v2, string context)
		{
			Value component, componentVal;
			ValidNameValuePair(nameValuePair, out component, out componentVal);
			if (component.DataType != DataType.String)throw new FileInstanceManagerException(string.Format(Properties.Resources.FirstElementOfTheSublistShouldBeAString, context));
			v1 = (string) component;
			if (componentVal.DataType != DataType.String)throw new FileInstanceManagerException(Properties.Resources.SecondElementOfTheSublistShouldBeAString);
			v2 = (string) componentVal;
		}

		/// <summary>
		/// Repeats the null and list checks itself because it accepts a length of three, which the
		/// shared helper would reject.
		/// </summary>
		static public void ValidNameValuePair(Autodesk.Intent.Value nameValuePair, out string v1, out Value v2, out bool v3, string context)
		{
			if (nameValuePair == null) throw new FileInstanceManagerException(Properties.Resources.InnerListIsNotDefined);
			if (nameValuePair.DataType != DataType.List) throw new FileInstanceManagerException(Properties.Resources.InnerArgumentShouldBeAList);

			Value[] val = (Value[]) nameValuePair;
			int numElements = val.Length;
			Value nameVal = null;
			Value suppressVal = null;
			Value third = null;
			if (numElements == 2)
			{
				nameVal = val[0];
				suppressVal = val[1];
			}
			else if (numElements == 3)
			{
				nameVal = val[0];
				suppressVal = val[1];
				third = val[2];
			}
			else
			{
				throw new FileInstanceManagerException(Properties.Resources.InnerListShouldHaveALengthTwoOrThree);
			}

			if (nameVal == null || suppressVal == null) 
			{
				throw new FileInstanceManagerException(Properties.Resources.BothListElementsShouldBeProvided);
			}

			if (nameVal.DataType != DataType.String)
			{
				throw new FileInstanceManagerException(string.Format(Properties.Resources.FirstElementOfTheSublistShouldBeAString, context));
			}

			// With three elements, the second must be a string and the third a boolean. With two,
			// the second may be a boolean, integer, number or string, and it is passed on
			// unchanged.
			if (third != null)
			{
				if (suppressVal.DataType != DataType.String) 
				{
					throw new FileInstanceManagerException(Properties.Resources.SecondElementOfTheSublistShouldBeAString);
				}

				if (third.DataType != DataType.Boolean) 
				{
					throw new FileInstanceManagerException(Properties.Resources.ThirdElementOfTheSublistShouldBeABoolean);
				}
			}
			else
			{
				bool re_is_valid = (suppressVal.DataType == DataType.Boolean || suppressVal.DataType == DataType.Integer || suppressVal.DataType == DataType.Number || suppressVal.DataType == DataType.String);
				if (!re_is_valid)
				{
					throw new FileInstanceManagerException(Properties.Resources.SecondElementOfTheSublistShouldBeAValidType);
				}
			}

			v1 = (string) nameVal;
			v2 = suppressVal;
			// A two-element pair always reports v3 as false, so ["Title", "Bolt"] gives "Title",
			// "Bolt", false, while ["Created", "x", true] gives true.
			if (third != null) 
			{
				v3 = (bool) third;
			}
			else 
			{
				v3 = false;
			}
		}
	}
}
