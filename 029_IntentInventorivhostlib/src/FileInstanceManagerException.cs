/*
 * Error type for the file-instance manager, derived from EvaluatorException. Every constructor
 * passes 0 as the base code, and the parameterless one uses an empty message.
 */
using System;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;
namespace Intent.Inventor.ivhostlib
{
	[Serializable()]
	public class FileInstanceManagerException : EvaluatorException
	{

		#region Constructors
		public FileInstanceManagerException() : this(string.Empty)
		{
		}
		public FileInstanceManagerException(string message) : base(0, message)
		{
		}
		public FileInstanceManagerException(string message, System.Exception innerException) : base(0, message, innerException)
		{
		}
		#endregion
	}
}
