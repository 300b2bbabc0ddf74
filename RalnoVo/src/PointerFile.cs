/*
 * Reads one pointer-file record from an XML node, each property taking the text of the named child
 * element. A null node or a missing element yields an empty string. Date turns the modified text
 * into a local short date and time.
 */
using System;
using System.Xml;

namespace RalnoVo
{
    class PointerFile
    {
        private readonly XmlNode recordNode;

        public PointerFile(XmlNode recordNode)
        {
            this.recordNode = recordNode;
        }

        #region Internal Properties

        internal string Number
        {
            get
            {
                return this.Field("number");
            }
        }

        internal string Title
        {
            get
            {
                return this.Field("title");
            }
        }

        internal string Hits
        {
            get
            {
                return this.Field("hits");
            }
        }

        internal string Owner
        {
            get
            {
                return this.Field("owner");
            }
        }

        internal string Date
        {
            get
            {
                // Parses with the current culture; Convert.ToDateTime throws FormatException on
                // the empty string that Field returns for a missing or empty modified element.
                DateTime modificationDate = Convert.ToDateTime(this.Field("modified"));
                return modificationDate.ToShortDateString() + " " + modificationDate.ToShortTimeString();
            }
        }

        /// <summary>
        /// recordNode[fieldName] picks the first child element with that name, and InnerText joins
        /// all of its text.
        /// </summary>
        private string Field(string fieldName)
        {
            string returnValue = string.Empty;
            if (recordNode != null)
            {
                XmlNode field = recordNode[fieldName];
                if (field != null)
                {
                    returnValue = field.InnerText;
                }
            }
            return returnValue;
        }
        #endregion
    }
}
