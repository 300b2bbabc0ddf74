/*
 * Wraps a pelnemexXML response that lists pointer files. The list keeps its own copy of the
 * document, reads the hit count, first item and shown count from the diagnostic element, and gives
 * 1-based access to the records under recordList. A missing pelnemexXML, diagnostic or count
 * element yields 0.
 */
using System;
using System.Linq;
using System.Xml;

namespace RalnoVo
{
    class PointerFileList
    {
        private readonly XmlDocument xmlDocument;

        public PointerFileList(XmlDocument sourceXmlDocument)
        {
            // Reparsing OuterXml builds new nodes, so later changes to the source document do not
            // reach this list.
            this.xmlDocument = new XmlDocument();
            this.xmlDocument.LoadXml(sourceXmlDocument.OuterXml);
        }

        #region Private Properties

        private XmlNode PelnemexXml
        {
            get
            {
                // On a document the indexer returns the root element only when it is named
                // pelnemexXML, and null otherwise.
                return xmlDocument["pelnemexXML"];
            }
        }
        #endregion
        #region Internal Properties

        internal XmlNode RecordList
        {
            get
            {
                if (this.PelnemexXml != null)
                {
                    return this.PelnemexXml["recordList"];
                }
                else
                {
                    return null;
                }
            }
        }

        private XmlNode Diagnostic
        {
            get
            {
                if (PelnemexXml != null)
                {
                    return PelnemexXml["diagnostic"];
                }
                else
                {
                    return null;
                }
            }
        }

        internal int Hits
        {
            get
            {
                if (this.Diagnostic != null)
                {
                    // A hits element with empty or non-numeric text makes Convert.ToInt32 throw
                    // instead of returning 0.
                    return this.Diagnostic["hits"] == null ? 0 : 
                        Convert.ToInt32(this.Diagnostic["hits"].InnerText);
                }
                else
                {
                    return 0;
                }
            }
        }

        internal int FirstItem
        {
            get
            {
                if (this.Diagnostic != null)
                {
                    // GetText in PointerFilesController treats this as the absolute position of
                    // the page's first record in the whole list.
                    return this.Diagnostic["first_item"] == null ? 0 : 
                        Convert.ToInt32(this.Diagnostic["first_item"].InnerText);
                }
                else
                {
                    return 0;
                }
            }
        }

        internal int HitsOnDisplay
        {
            get
            {
                if (this.Diagnostic != null)
                {
                    return this.Diagnostic["hits_on_display"] == null ? 0 : 
                        Convert.ToInt32(this.Diagnostic["hits_on_display"].InnerText);
                }
                else
                {
                    return 0;
                }
            }
        }

        internal PointerFile this[int i]
        {
            get
            {
                // i counts from 1 over the child nodes of recordList, so i = 1 reads
                // ChildNodes[0]; any other i throws a plain Exception.
                if (i < 1 || i > this.RecordList.ChildNodes.Count)
                {
                    throw new Exception("Invalid index");
                }
                return new PointerFile(this.RecordList.ChildNodes[i - 1]);
            }
        }
        #endregion
    }
}
