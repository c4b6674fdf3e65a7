/*
 * Exception that carries the general dimension that could not be adopted, exposed through
 * Dimension. It sets no message of its own, so Message returns the base default.
 */
using System;

namespace Intent.Adoption.Internal
{
	[Serializable()]
	public class UnsupportedGeneralDimensionException : Exception
	{
		private readonly Inventor.GeneralDimension theGeneralDimension;
		public UnsupportedGeneralDimensionException(Inventor.GeneralDimension generalDim)
			: base()
		{
			theGeneralDimension = generalDim;
		}

		public Inventor.GeneralDimension Dimension
		{
			get 
			{
				return theGeneralDimension;
			}
		}

		public override string Message
		{
			get
			{
				return base.Message;
			}
		}
	}
}
