/*
 * Gives a designs collection whose Add returns null and whose RemoveAt and Insert throw
 * InvalidOperationException with a resource message naming the operation. MixinDesigns is filled
 * from a design's mixin names, which it gets from the kernel wrapper. It allows RemoveAt and
 * Insert by forwarding them to the list-editing methods of DesignsEnumerator, which keep its
 * name-to-index map in step.
 */
using System;
using System.Collections.Generic;

using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
	/// <summary>
	/// Designs collection class that supports issuing alterative add, remove, insert messages
	/// </summary>
	public class Designs : DesignsEnumerator
	{
		#region Constructors
		internal Designs()
			: base()
		{
		}

		internal Designs(List<string> names)
			: base(names)
		{
		}
		#endregion

		#region Add, RemoveAt, Insert methods
		public virtual Design Add(string name, string[] mixins)
		{
			return null;
		}

		public virtual void RemoveAt(int index)
		{
			ReportInvalidOperation("RemoveAt");
		}

		public virtual void Insert(int index, Design item)
		{
			ReportInvalidOperation("Insert");
		}

		private void ReportInvalidOperation(string operation)
		{
			string message = string.Format(Resources.Operation0IsSupportedForMixinsOnly, operation);
			throw new InvalidOperationException(message);
		}
		#endregion
	}

	/// <summary>
	/// An alternative design enumerator class that returns this
	/// design's mixin designs
	/// </summary>
	internal class MixinDesigns : Designs
	{
		internal MixinDesigns(Design design)
			: this(Kernel.DFKWrapper.GetDesignMixins(design.Name))
		{
		}

		private MixinDesigns(List<string> names)
			: base(names)
		{
		}

		/// <summary>
		/// Casting to DesignsEnumerator picks the base's internal non-virtual RemoveAt, which this
		/// virtual method hides; calling RemoveAt on this instead would call this override again.
		/// </summary>
		public override void RemoveAt(int index)
		{
			((DesignsEnumerator)this).RemoveAt(index);
		}

		public override void Insert(int index, Design item)
		{
			((DesignsEnumerator)this).Insert(index, item);
		}
	}
}
