/*
 * Exception for drawing entities that cannot be adopted; the two-argument constructor joins the
 * message and the reason with a newline.
 */
using System;

namespace Intent.Adoption.Internal
{
	[Serializable()]
	public class UnsupportedDrawingEntityException : Exception
	{
	    public UnsupportedDrawingEntityException(string message, string reason)
			: base(message + Environment.NewLine + reason)
		{
		}
	    public UnsupportedDrawingEntityException(string message)
            : base(message)
        {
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
