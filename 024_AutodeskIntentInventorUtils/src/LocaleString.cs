namespace Autodesk.Intent.InventorUtils
{
    /// <summary>
    /// A term of an XmlDictionary: its text in one locale and in US English. Two are equal when
    /// their locale and both texts are.
    /// </summary>
    public class LocaleString
    {
        public LocaleString(int locale, string text, string usText)
        {
            Locale = locale;
            Text = text;
            USText = usText;
        }

        public int Locale { get; private set; }
        public string Text { get; private set; }
        public string USText { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as LocaleString;
            return other != null && Locale == other.Locale && Text == other.Text && USText == other.USText;
        }

        public override int GetHashCode()
        {
            return Locale ^ (Text ?? string.Empty).GetHashCode();
        }

        public static bool operator ==(LocaleString a, LocaleString b)
        {
            return Equals(a, b);
        }

        public static bool operator !=(LocaleString a, LocaleString b)
        {
            return !Equals(a, b);
        }
    }
}
