/*
 * Frees a native database handle given as an IntPtr, doing nothing when the pointer is zero.
 */
using System;

namespace Autodesk.Intent.Kernel
{
	public static class iValue
	{
		/// <summary>
		/// Delete a db structure.
		/// </summary>
		public unsafe static void delHandle(IntPtr ptr)
		{
			DbHandle* _db		= (DbHandle*) ptr.ToPointer();
			void* _pDesktopDB	= null;
			if(_db != null)
			{
				_pDesktopDB = Module1.diDelhandle( _db, 1u );
			}
		}
	}
}
