/*
 * Wraps one XML search response, loaded whole from a stream. Counters come from the diagnostic
 * element and records from recordList, picked by position. Field values are read by element name,
 * falling back to one level deeper. The class also yields the error message and the pointer file
 * list, and runs an XSLT transform over the document.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace RalnoVo
{
    public class SearchResult
    {
        private readonly XmlDocument xmlDocument;
        public SearchResult(Stream stream)
        {
            xmlDocument = new XmlDocument();
            xmlDocument.Load(stream);
        }

        /// <summary>
        /// Each counter is read from the document again on every access.
        /// </summary>
        public int Hits { get { return IntElement("hits"); } }
        public int HitsOnDisplay { get { return IntElement("hits_on_display"); } }
        public int FirstItem { get { return IntElement("first_item"); } }
        /// <summary>
        /// With FirstItem 21 and 20 hits on display, LastItem is 40. With 0 on display it is
        /// FirstItem - 1, so no item falls in range.
        /// </summary>
        public int LastItem { get { return FirstItem + HitsOnDisplay - 1; } }
        public XmlElement Error { get { return Diagnostic["error"]; } }
        public string this[int item, string fieldName]
        {
            get
            {
                return this[item, fieldName, 1];
            }
        }
        public string this[int item, string fieldName, int occ]
        {
            get
            {
                // Item is the zero-based index over all hits, as the grid's row index, so the
                // offset is +1 against the one-based FirstItem; RepCount uses the raw index.
                var node = RecordList.ChildNodes[item - FirstItem + 1];
                // For example, with FirstItem 21, item 25 reads child node 5.
                if (node != null)
                {
                    var nodeList = node.SelectNodes(fieldName);
                    if (nodeList.Count ==0)
                        nodeList = node.SelectNodes("*/" + fieldName);
                    return nodeList.Count <= 0 || occ <= 0 || occ > nodeList.Count ? string.Empty : nodeList[occ - 1].InnerText;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The diagnostic child must exist and hold an integer, or the conversion throws.
        /// </summary>
        int IntElement(string name)
        {
            var xmlElement = Diagnostic[name];
            return Convert.ToInt32(xmlElement.InnerText);
        }

        XmlElement Root
        {
            get { return xmlDocument.DocumentElement; }
        }

        XmlElement Diagnostic
        {
            get { return Root["diagnostic"]; }
        }

        XmlElement RecordList
        {
            get { return Root["recordList"]; }
        }

        /// <summary>
        /// A record with no priref yields an empty string, which Convert.ToInt32 rejects with a
        /// FormatException.
        /// </summary>
        public int Priref(int i)
        {
            return Convert.ToInt32(this[i, "priref"]);
        }

        /// <summary>
        /// Counts the occurrences of the image field, directly or one level down. A missing record
        /// counts as 0.
        /// </summary>
        internal int RepCount(int item, string imageField)
        {
            int repCount = 0;
            var node = RecordList.ChildNodes[item];
            if (node != null)
            {
                repCount = node.SelectNodes(imageField).Count;
                if (repCount == 0)
                    repCount = node.SelectNodes("*/" + imageField).Count;
            }
            return repCount;
        }

        /// <summary>
        /// Empty when the response has no error element. "Unknown error" when the error has no
        /// message child.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                var errorMessage = string.Empty;
                if (Error != null)
                {
                    var xmlElement = Error["message"];
                    errorMessage = xmlElement == null ? "Unknown error" : xmlElement.InnerText;
                }
                return errorMessage;
            }
        }

        internal static SearchResult FromStream(Stream responseStream)
        {
            return new SearchResult(responseStream);
        }

        internal PointerFileList CreatePointerFileList()
        {
            return new PointerFileList(xmlDocument);
        }

        internal void Transform(XslCompiledTransform styleSheet, XsltArgumentList arguments, StringWriter stringWriter)
        {
            styleSheet.Transform(xmlDocument, arguments, stringWriter);
        }
    }
}
