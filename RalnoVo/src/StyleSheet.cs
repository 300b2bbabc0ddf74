/*
 * Describes one XSLT style sheet by name, with descriptions per language. Load compiles it from
 * baseUrl/Name, and Transform then applies it to a detail result, so Load must come first.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Xsl;

namespace RalnoVo
{
    [Serializable]
    public class StyleSheet
    {
        /// <summary>
        /// Kept out of binary serialization; Load builds it.
        /// </summary>
        [NonSerialized] private XslCompiledTransform xsltCompiledTransform;

        public StyleSheet()
        {
            Description = new LanguageTextList();
        }

        [XmlAttribute]
        public string Name { get; set; }
        public LanguageTextList Description { get; set; }
        public bool Loaded { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Returns the first text for the language, or null when there is none.
        /// </summary>
        internal object GetDescription(string language)
        {
            return (from text in Description where text.Language == language select text.Text).ElementAtOrDefault(0);
        }

        /// <summary>
        /// baseUrl is joined to Name with one slash. Loaded becomes true only after a successful
        /// compile. Any failure is rethrown as a StyleSheetLoadException carrying the URL and the
        /// original exception.
        /// </summary>
        internal void Load(string baseUrl)
        {
            var urlString = baseUrl + "/" + Name;
            try
            {
                xsltCompiledTransform = new XslCompiledTransform();
                xsltCompiledTransform.Load(urlString);
                Loaded = true;
            }
            catch (Exception ex)
            {
                throw new StyleSheetLoadException("Style sheet load error: "+urlString, ex, urlString);
            }
        }

        internal void Transform(SearchResult detailResult, XsltArgumentList arguments, System.IO.StringWriter stringWriter)
        {
            detailResult.Transform(xsltCompiledTransform, arguments,stringWriter);
        }
    }
}
