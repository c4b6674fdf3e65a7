/*
 * Carries a message naming which Excel processing step failed.
 */
using System;

internal class ExcelProcessorException : System.Exception
{
	internal ExcelProcessorException(string message) : base(message) { }
}
