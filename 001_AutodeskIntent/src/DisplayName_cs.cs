/*
 * Holds a piece of text tagged with its language, mapped for XML so the tag becomes the xml:lang
 * attribute and the text the element content; DisplayNames gathers them and finds one by language.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Intent
{
    [Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DisplayName
    {
        private string langField;
        private string textField;

        /// <summary>
        /// Serialized as the standard xml:lang attribute, qualified with the XML namespace.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("lang", Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Language
        {
            get
            {
                return this.langField;
            }
            set
            {
                this.langField = value;
            }
        }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }
    }

    [Serializable()]
    public sealed class DisplayNames : List<DisplayName>
    {
        internal DisplayName Find(string language)
        {
            foreach (DisplayName dn in this)
            {
                // Case-insensitive ordinal match, so "en-us" finds "en-US"; the first match wins
                // and a null language matches an entry whose Language is null.
                if (string.Equals(dn.Language, language, StringComparison.OrdinalIgnoreCase))
                    return dn;
            }
            return null;
        }
    }
}
