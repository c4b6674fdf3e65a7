/*
 * Looks up localized names in an XML file where each entry groups sibling Name elements, each with
 * a numeric Language attribute. Every query selects all Name elements under the root path, and
 * compare functions return 0 to mean a match. A matching Name's siblings then provide its text in
 * another language. Search results pair each match's locale and text with the sibling text in
 * USLocale. Failures are caught, so callers get empty results instead of exceptions.
 */
namespace Autodesk.Intent.InventorUtils 
{
    using System;
    using System.Xml;
    using System.Collections.Generic;
    using System.Globalization;

    public class XmlDictionary
    {
        public const int USLocale = 1033;
        private XmlDocument _XmlDocument = null;
        private int _Locale = USLocale;
        private string _RootPath = null;

        /// <summary>
        /// The document is loaded at once, so a missing or malformed file throws here. The
        /// constructor is the only place that can fail loudly.
        /// </summary>
        public XmlDictionary(string xmlFilePathName, string rootPath, int locale)
        {
            _RootPath = rootPath;
            _Locale = locale;
            _XmlDocument = new XmlDocument();
            _XmlDocument.Load(xmlFilePathName);
        }

        public List<LocaleString> SearchSubString(string toSearch)
        {
            return SearchString(CompareFunctionSubString, toSearch);
        }

        public List<LocaleString> SearchExactString(string toSearch)
        {
            return SearchString(CompareFunctionExactString, toSearch);
        }

        /// <summary>
        /// Returns one entry per distinct Language found. The display name is used for both strings
        /// of each entry.
        /// </summary>
        public List<LocaleString> GetSupportedLocales()
        {
            List<LocaleString> locales = new List<LocaleString>();
            if (_XmlDocument == null) return locales;
            try
            {
                XmlNodeList nodeList = _XmlDocument.SelectNodes(_RootPath + "/Name");
                foreach (XmlNode ptrnNode in nodeList)
                {
                    int loc = GetLocale(ptrnNode);
                    string locName = GetLocaleName(loc);
                    var locStr = new LocaleString(loc, locName, locName);
                    bool exists = false;
                    foreach (LocaleString l in locales)
                    {
                        // A locale already in the list by the == comparison is skipped. The linear
                        // scan is fine for the few locales in a file.
                        if (locStr == l)
                        {
                            exists = true;
                            break;
                        }
                    }
                    if (!exists) locales.Add(locStr);
                }
            }
            catch (Exception)
            {
            }
            // On an exception, such as an unknown locale number or a bad Language attribute, the
            // locales gathered so far are still returned.
            return locales;
        }

        /// <summary>
        /// Finds the first Name whose text equals toTranslate, ignoring case, and whose Language is
        /// localeFrom. It returns that entry's sibling text in localeTo, or an empty string if
        /// nothing fits.
        /// </summary>
        public string TranslateString(string toTranslate, int localeFrom, int localeTo)
        {
            if (_XmlDocument == null) return string.Empty;
            var res = string.Empty;
            try
            {
                XmlNodeList nodeList = _XmlDocument.SelectNodes(_RootPath + "/Name");
                foreach (XmlNode ptrnNode in nodeList)
                {
                    if (CompareFunctionExactString(ptrnNode.InnerText, toTranslate) != 0) continue;
                    int loc = GetLocale(ptrnNode);
                    if (loc != localeFrom) continue;
                    res = GetLocaleString(ptrnNode, localeTo);
                    break;
                }
            }
            catch (Exception)
            {
            }
            return res;
        }

        private List<LocaleString> SearchString(CompareFunction func, string strToSearch)
        {
            List<LocaleString> localesList = new List<LocaleString>();
            if (_XmlDocument == null) return localesList;
            try
            {
                XmlNodeList nodeList = _XmlDocument.SelectNodes(_RootPath + "/Name");
                foreach (XmlNode ptrnNode in nodeList)
                {
                    string inner = ptrnNode.InnerText;
                    if (func(inner, strToSearch) != 0) continue;
                    // Each hit keeps its own locale and text plus the entry's USLocale text, which
                    // is empty when that sibling is missing or duplicated.
                    localesList.Add(new LocaleString(GetLocale(ptrnNode), inner, GetUSString(ptrnNode)));
                }
            }
            catch (Exception)
            {
                // Any failure, including a null search string in the substring compare, discards
                // partial hits so the caller gets an empty list.
                localesList.Clear();
            }
            return localesList;
        }

        private delegate int CompareFunction(string s1, string s2);

        /// <summary>
        /// A null or empty s1 matches only a null or empty s2. Otherwise the comparison is a
        /// case-insensitive equality test.
        /// </summary>
        private static int CompareFunctionExactString(string s1, string s2)
        {
            if (string.IsNullOrEmpty(s1))
            {
                return string.IsNullOrEmpty(s2) ? 0 : 1;
            }
            return s1.Equals(s2, StringComparison.InvariantCultureIgnoreCase) ? 0 : 1;
        }

        private static int CompareFunctionSubString(string s1, string s2)
        {
            if (string.IsNullOrEmpty(s1))
            {
                return string.IsNullOrEmpty(s2) ? 0 : 1;
            }
            // Matches when s1 contains s2, ignoring case: "Bolt Head" with "head" gives index 5,
            // so it returns 0. An empty s2 gives index 0 and matches every non-empty s1.
            return s1.IndexOf(s2, StringComparison.InvariantCultureIgnoreCase) < 0 ? 1 : 0;
        }

        private static string GetLocaleString(XmlNode node, int locale)
        {
            var res = string.Empty;
            try
            {
                const string query = "Name[@Language='{0}']";
                string ourQuery = string.Format(NumberFormatInfo.InvariantInfo, query, locale);
                XmlNode parent = node.ParentNode;
                XmlNodeList list = parent.SelectNodes(ourQuery);
                // Text is returned only when exactly one sibling has the requested language. No
                // match or several matches both give an empty string.
                if (list.Count == 1)
                {
                    XmlNode returnedNode = list[0];
                    res = returnedNode.InnerText;
                }
            }
            catch (Exception)
            {
            }
            return res;
        }

        private static string GetUSString(XmlNode node)
        {
            return GetLocaleString(node, USLocale);
        }

        /// <summary>
        /// XmlConvert.ToInt32 throws on a missing or non-numeric Language attribute. The callers'
        /// catch blocks handle that.
        /// </summary>
        private static int GetLocale(XmlNode node)
        {
            var locale = ((XmlElement)node).GetAttribute("Language");
            return XmlConvert.ToInt32(locale);
        }

        private static string GetDescription(XmlNode node)
        {
            return ((XmlElement)node).GetAttribute("Description");
        }

        /// <summary>
        /// GetCultureInfo throws for a number that is not a known culture id. The name returned is
        /// in the current UI language.
        /// </summary>
        private static string GetLocaleName(int locale)
        {
            var culture = CultureInfo.GetCultureInfo(locale);
            return culture.DisplayName;
        }
    }
}
