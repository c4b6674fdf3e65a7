namespace Autodesk.Intent.Configuration
{
	using System;

	///<summary>
	/// The Constants class provides a set of general constants.
	///</summary>
	public sealed class Constants
	{
		///<summary>The visible version string, e.g. 1.0.0.0</summary>
		public const string VersionString = "5.0.1.119";

		///<summary>The registry path for Intent, e.g. Autodesk\Intent</summary>
		public const string IntentRegistry = @"Autodesk\Intent";

		///<summary>The default company namespace: Autodesk.</summary>
		public const string CompanyName = "Autodesk";

		///<summary>The company name with its suffix, e.g. , Inc.</summary>
		public const string CompanyNameInc = "Autodesk, Inc.";

		///<summary>Copyright constant</summary>
		public const string Copyright = "Copyright © 2011 Autodesk, Inc.";

		///<summary>Copyright constant without special character</summary>
		public const string Copyright2 = "Copyright (c) 2011 Autodesk, Inc.";

		///<summary>Registered Trademark. No valid value here</summary>
		public const string Trademark = "";

		///<summary>Culture.</summary>
		public const string Culture = "";

		#region Constant, storage group and document related stuff

		///<summary>The Document tag, e.g. Intent</summary>
		public const string TemplatePath = "Intent";

		///<summary>The document interest name, e.g. Intent.</summary>
		public const string DocumentInterest = "Intent";

		///<summary>The document stream name, Intent.</summary>
		public const string StreamName = "Intent";

		///<summary>The parameter attribute set name, Intent.</summary>
		public const string AttributeSetName = "Intent";

		///<summary>The parameter attribute set data version.</summary>
		public const Int32 DataVersion = 1;

		///<summary>A GUID that identifies the Intent Add-in for Inventor</summary>
		public const String InventorAddinGuid = "7B2D71D4-8F71-4600-8EFC-B5A2F785B926";

		///<summary>The product name to be used in constructing URL's to the Autodesk Wiki help system.</summary>
		public const string WikiHelpProduct = @"Inventor_ETO";

		///<summary>The product release version to be used in constructing URL's to the Autodesk Wiki help system.</summary>
		public const string WikiHelpRelease = @"2012";

		///<summary>The language designator to be used in constructing URL's to the Autodesk Wiki help system.</summary>
		public const string WikiHelpLanguage = @"enu";
		#endregion

		/// <summary>
		/// Private constructor: Constants is a sealed holder of const values, so it is never
		/// instantiated. Because these are const fields, their values are compiled into every
		/// calling assembly, and changing one here has no effect on callers until they are rebuilt.
		/// </summary>
		private Constants() {}

		#region Product Version

		///<summary>The ProductVersion class provides a set of program version constants.</summary>
		public sealed class ProductVersion
		{
			///<summary>The major version number, e.g. 5</summary>
			public const int Major = 5;

			///<summary>The minor version number, e.g. 0</summary>
			public const int Minor = 0;

			///<summary>The build number, e.g. 119</summary>
			public const int Build = 119;

			///<summary>The patch level, e.g. 1</summary>
			public const int Patch = 1;

			///<summary>The build date.</summary>
			public const string BuiltOnDate = "Sep 23 2011";

			///<summary>The build time.</summary>
			public const string BuiltOnTime = "13:12:01";

			private ProductVersion() {}
		}
		#endregion

		#region Neutral Names (non-locale based names)

		/// <summary>Locale-neutral names for various products</summary>
		public class NeutralNames
		{
			///<summary>The full name with spaces.</summary>
			public const string Full = "Autodesk Inventor ETO";

			///<summary>The name with spaces and the version number</summary>
			public const string FullWithVersion = "Inventor ETO 2012";

			///<summary>The legalized full name with spaces</summary>
			public const string Legal = @"Autodesk® Inventor® Engineer-to-Order";

			///<summary>The legalized full name with spaces and the version number</summary>
			public const string LegalWithVersion = @"Autodesk® Inventor® Engineer-to-Order 2012";

			///<summary>Short product name, e.g. Inventor ETO.</summary>
			public const string Short = "Inventor ETO";

			///<summary>The shortest name, ETO.</summary>
			public const string Shortest = "ETO";

			///<summary>The name with version, e.g. ETO 2012.</summary>
			public const string ShortestWithVersion = "ETO 2012";

			/// <summary>
			/// Private constructor keeps NeutralNames from being instantiated. NeutralNames is not
			/// sealed, unlike the other name classes, but a derived class still cannot reach this
			/// constructor, so it cannot be subclassed from outside this class either.
			/// </summary>
			private NeutralNames() {}
		}
		#endregion

		#region Product Neutral Names (non-locale based names) - by Product

		///<summary>Get the English names associated with the SERIES PRODUCT, not the entire suite of software.</summary>
		public sealed class SeriesNames
		{
			///<summary>The full name with spaces.</summary>
			public const string Full = "Autodesk Inventor ETO Series";

			///<summary>The full name with spaces and the version number</summary>
			public const string FullWithVersion = @"Autodesk Inventor ETO Series 2012";

			///<summary>The legalized full name with spaces</summary>
			public const string Legal = @"Autodesk® Inventor® Engineer-to-Order Series";

			///<summary>The legalized full name with spaces and the version number</summary>
			public const string LegalWithVersion = @"Autodesk® Inventor® Engineer-to-Order Series 2012";

			///<summary>Short product name, e.g. Inventor ETO Series.</summary>
			public const string Short = "Inventor ETO Series";

			///<summary>The shortest name, ETO Series.</summary>
			public const string Shortest = "ETO Series";

			///<summary>The name with version, e.g. ETO 2012.</summary>
			public const string ShortestWithVersion = "ETO 2012";

			/// <summary>
			/// Private constructor keeps SeriesNames from being instantiated. ShortestWithVersion
			/// here is "ETO 2012", the same text as in NeutralNames and ServerNames, so callers
			/// cannot use it to tell Series apart from the other products.
			/// </summary>
			private SeriesNames() {}
		}

		///<summary>Get the English names associated with the SERVER, not the entire Suite.</summary>
		public sealed class ServerNames
		{
			///<summary>The full name with spaces.</summary>
			public const string Full = "Autodesk Inventor ETO Server";

			///<summary>The full name with spaces and the version number</summary>
			public const string FullWithVersion = "Autodesk Inventor ETO Server 2012";

			///<summary>The legalized full name with spaces</summary>
			public const string Legal = "Autodesk® Inventor® Engineer-to-Order Server";

			///<summary>The legalized full name with spaces and the version number</summary>
			public const string LegalWithVersion = "Autodesk® Inventor® Engineer-to-Order Server 2012";

			///<summary>Short product name, e.g. Inventor ETO Server.</summary>
			public const string Short = "Inventor ETO Server";

			///<summary>The shortest name, ETO Server.</summary>
			public const string Shortest = "ETO Server";

			///<summary>The name with version, e.g. ETO 2012.</summary>
			public const string ShortestWithVersion = "ETO 2012";

			/// <summary>
			/// Private constructor keeps ServerNames from being instantiated. The "2012" release
			/// year that appears in each name with a version, and in WikiHelpRelease, is repeated
			/// as a literal in every place, so a new release must update each one separately.
			/// </summary>
			private ServerNames() {}
		}
		#endregion
	}
}
