using System;

using Inventor;

namespace Intent.Adoption.Internal
{
	/// <summary>
	/// An exception indicating an unsupported pattern occurrence.
	/// </summary>
	[Serializable]
	public class UnsupportedPatternException : Exception
	{
        /// <summary>
        /// The pattern is kept so that callers can report which occurrence pattern could not be
        /// migrated.
        /// </summary>
        private readonly OccurrencePattern thePattern;
		
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="pattern"></param>
		public UnsupportedPatternException(OccurrencePattern pattern) 
		{
			thePattern = pattern;
		}
		
		/// <value>Pattern encapsulated by this exception class.</value>
		public OccurrencePattern Pattern
		{
			get {return thePattern;}
		}

		/// <summary>
		/// Return the string representation of this exception.
		/// </summary>
		public override string Message
		{
			get 
            {
                // The message is built when it is read, from a localized format given the
                // pattern's name and type.
                return Adopter.FormatString("AdoptError.UnsupportedPattern",
                                            thePattern.Name,
                                            thePattern.Type);
            }
		}
	}
}
