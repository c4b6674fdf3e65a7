using System;

namespace Autodesk.Intent.Kernel
{
	public static class Memory
	{
		/// <summary>
		/// Returns the stack area for the current context.
		/// </summary>
		public unsafe static int StackArea(void* voidbci)
		{
			ChiEvaluator* bci = (ChiEvaluator*) voidbci;
			return bci->StackArea;
		}

		/// <summary>
		/// Returns the duplicate of string in memory.
		/// </summary>
		public unsafe static char* StrDupArea(char* str, int area)
		{
			char* result	= null;
			// A null source yields null rather than an empty copy.
			if(str == null)
			{
				result = null;
			}
			else
			{
				// Buffer size counts the terminating null, so a string of 3 chars gets (3+1)*2 = 8
				// bytes of 2-byte chars.
				int len = (int)Module1.wcslen(str);
				char* clone = (char*) Module1.dfk_malloc_area((uint)(len+1) * 2, area);
				// The size argument is in characters, not bytes, and matches the allocation above.
				Module1.wcscpy_s(clone, (uint)(len+1), str);
				result = clone;
			}
			return result;
		}

		/// <summary>
		/// Create a vector.
		/// </summary>
		public unsafe static global::Vector* MakeVector(double x, double y, double z, global::Frame* f, int area)
		{
			
			// 24 bytes holds three 8-byte doubles for x, y and z.
			global::Vector* result	= (global::Vector*) Module1.genMalloc( 24u, area );
		
			Module1.dfk_initV(x, y, z, f, result);

			return result;
		}

		/// <summary>
		/// Returns the current world frame.
		/// </summary>
		public unsafe static global::Frame* WorldFrame()
		{
			global::Frame* r;
			// The world frame is built once and cached; later calls return the same pointer.
			if(Module1.World_Frame != null)
			{
				return Module1.World_Frame;
			}
			else
			{
				r = (global::Frame*) Module1.dfk_malloc( 128u );
				// Starts as an identity matrix, so it applies no rotation or offset.
				Module1.identM( (DF_Matrix*) r );
				Module1.World_Frame = r;
				return r;
			}
		}
		
		/// <summary>
		/// Return the memory of required size.
		/// </summary>
		public unsafe static void* PartMalloc( uint size )
		{
			return Module1.dfk_malloc( size );
		}

	}
}
