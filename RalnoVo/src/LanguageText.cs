/*
 * Pairs a text with its language for XML serialization, with the language as an attribute and the
 * text as element content; LanguageTextList looks up the text for one language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace RalnoVo
{
    [Serializable]
    public class LanguageText
    {
        public LanguageText()
        {
        }

        #region Public Properties

        [XmlAttribute]
        public string Language
        {
            get;
            set;
        }

        [XmlText]
        public string Text
        {
            get;
            set;
        }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            return this.Text + " [" + this.Language + "]";
        }

        #endregion
    }

    [Serializable]
    public class LanguageTextList : List<LanguageText>
    {
        #region Internal Methods

        /// <summary>
        /// Returns the text of the first entry whose Language equals the argument under ordinal,
        /// case-sensitive comparison, so two "nl-NL" entries yield the earlier one and no match
        /// yields null.
        /// </summary>
        internal string Text(string language)
        {
            return this.Where(text => text.Language == language).Select(text => text.Text).ElementAtOrDefault(0);
        }

        #endregion
    }
}
