/*
 * Forwards calls on Intent function objects to Module1.fzc, passing the CliFunc read from the
 * FunObj's DynaFunc, an optional target object and the arguments, with the result written through
 * rv. Invoke first turns the Intent value into a target object with ToApiObject, then frees the
 * CliFunc after the call. The CreateArgumentList overloads build managed argument arrays with
 * Conversion.FromIntentValue, from a counted ArgList or from a linked DList.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Autodesk.Intent.Kernel
{
	public static class AssemblyFunc
	{
		private static Dictionary<string, Assembly> g_loadedAssemblyTable = null;
		
		public unsafe static void Funcall(FunObj* fob, object[]argList, global::Value* rv, void* reserved)
		{
			// Passes null as the target object, so the function is called without an instance.
			Funcall_(fob, null, argList, rv, reserved);
		}

		internal unsafe static void Funcall_(FunObj* fob, object obj, object[]argList, global::Value* rv, void* reserved)
		{
			CliFunc* dynaFunc = fob->DynaFunc;
			Module1.fzc(dynaFunc, obj, argList, rv, reserved);
		}	
		
		internal unsafe static void Funcall_(FunObj* fob, void* p, ArgList* args, global::Value* rv, void* reserved)
		{
			CliFunc* dynaFunc = fob->DynaFunc;
			Module1.fzc(dynaFunc, null, false, p, args, rv, reserved);
		}
	
		internal unsafe static void Invoke(FunObj* fob, global::Value* v, bool isProperty, object[] argList, global::Value* rv, void* reserved)
		{
			CliFunc* cliFunc;
			object dstObject		= null;
			dstObject = Module1.ToApiObject(v);
			cliFunc = fob->DynaFunc;
			Module1.fzc(cliFunc, dstObject, isProperty, argList, rv, reserved);
			// The CliFunc is freed only after fzc returns, because the call still reads it.
			Module1.freeDynamicFunction(cliFunc);
		}

		internal unsafe static FunObj* GetInstanceProperty(FunObj* fob, global::Value* argv, uint name, object[] managedArgs)
		{
			FunObj* retFob;
			CliFunc* cliFunc = Module1.egv(argv, name);
			// When egv finds nothing for the name, null is returned and fyx is never called, so
			// callers must check for null.
			if(cliFunc == null)
			{
				retFob = null;
			}
			else
			{
				retFob = Module1.fyx(cliFunc, fob, argv, name, managedArgs);
			}
			return retFob;
		}

		internal unsafe static object[] CreateArgumentList(void* p, ArgList* args, global::Value* rv, void* reserved)
		{
			List<object> managedArgs = null;
			
			// The first uint of ArgList holds the count; a null list gives zero and an empty
			// array.
			int ic = (args == null)? 0 : (int)*(uint*)args;

			managedArgs = new List<object>(ic);
				
			// Arguments are 1-based: a count of 3 reads indices 1, 2 and 3.
			for(int i = 1; i <= ic; i++)
			{
				global::Value* v = CFunc.GetArg( reserved, 0, i, p, args );
				object managedArg = Conversion.FromIntentValue(v);
				managedArgs.Add(managedArg);
			}
			return managedArgs.ToArray();
		}

		internal unsafe static object[] CreateArgumentList(DList* pList)
		{
			List<object> managedArgs = null;
			managedArgs = new List<object>();
			while(pList != null)
			{
				// Each node is itself passed as the Intent value; following cdr until null keeps
				// list order, and a null list gives an empty array.
				void* temp = pList;
				object managedArg = Conversion.FromIntentValue(temp);
				managedArgs.Add(managedArg);
				pList = pList->cdr;
			}
			return managedArgs.ToArray();
		}

	}
}
