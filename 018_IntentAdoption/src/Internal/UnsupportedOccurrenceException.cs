/*
 * Exception that carries the occurrence it concerns and builds its message from that occurrence.
 * The message comes from the "AdoptError.UnsupportedOccurrence" format, filled with the occurrence
 * name and type.
 */
using System;


namespace Intent.Adoption.Internal
{
    [Serializable()]
    public class UnsupportedOccurrenceException : Exception
    {
        private readonly Inventor.ComponentOccurrence theOccurrence;


        public UnsupportedOccurrenceException(Inventor.ComponentOccurrence occurrence)
        {
            this.theOccurrence = occurrence;
        }


        public Inventor.ComponentOccurrence Occurrence
        {
            get { return this.theOccurrence; }
        }


        /// <summary>
        /// The text is formatted anew on every read.
        /// </summary>
        public override string Message
        {
            get { return Adopter.FormatString("AdoptError.UnsupportedOccurrence", this.theOccurrence.Name, this.theOccurrence.Type); }
        }
    }
}
