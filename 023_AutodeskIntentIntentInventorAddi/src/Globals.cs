/*
 * Declares enums for angular units, linear units and a source language; each unit member has a
 * fixed explicit integer, with None as zero.
 */
using Inventor;
using System.Windows.Forms;

namespace Autodesk.Intent.IntentInventor.Addin
{
	public enum AngularUnit
	{
		None = 0,
		Database = 11277,
		Display = 11276,
		Radian = 11278,
		Degree = 11279,
		Grad = 11280
	}

	public enum LinearUnit
	{
		None = 0,
		Database = 11267,
		Display = 11266,
		Centimeter = 11268,
		Millimeter = 11269,
		Meter = 11270,
		Micron = 11271,
		Inch = 11272,
		Foot = 11273,
		Yard = 11274,
		Mile = 11275
	}

	enum Language
	{
		CSharp,
		VBNet
	}
}//end namespace
