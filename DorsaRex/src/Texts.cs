/*
 * Loads translated interface strings from an XML file into a two-level dictionary, keyed first by
 * a TextEnum member and then by language code, and serves them through a two-key indexer. Load
 * walks each translation element, parses its name attribute into a TextEnum value, and stores each
 * child text under its language attribute through the indexer's setter, which creates the inner
 * dictionary on first use.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace DorsaRex
{
    /// <summary>
    /// Enumeration of translatable texts.
    /// </summary>
    public enum TextEnum
    {
        ChooseDisplayColumnsTitle,
        FieldsGroupBoxText,
        SearchPropertiesForm,
        TruncateCheckBox,
        SettingsDialogTitle,
        SettingsDialogServerUrlLabel,
        SettingsDialogShowHintsLabel,
        OKButton,
        ServerNotConnectedString,
        /// <summary>
        /// Label text for Insert Text button.
        /// </summary>
        InsertTextButton,
        InsertImageButton,
        PointerFileButton,
        SearchGroupBox,
        TextGroupBox,
        SearchButton,
        PointerFileTitleText,
        InsertSelectedRowsMenuItem,
        InsertSelectedRowsWithHeaderMenuItem,
        InsertMultipleImagesMenuItem,
        InsertMultipleImagesPlusDataMenuItem,
        SelectColumnsMenuItem,
        SearchPropertiesMenuItem,
        PointerFilesFound,
        SoldaRexError,
        EnterSearchWordsText,
        SoldaRexMessage,
        SelectDatabaseText,
        ImagesString,
        RecordsString,
        NoHitsString,
        SearchRibbonGroup,
        SettingsButton,
        TitleColumn,
        OwnerColumn,
        NoColumn,
        HitsColumn,
        DateColumn
    }

  /// <summary>
  /// Collection of all translated text pertinent to the Pelnemex Connect .NET component.
  /// </summary>
  public class Texts : Dictionary<TextEnum, Dictionary<string, string>>
    {

      /// <summary>
      /// The XML must use these names: a translationsList root holding translation elements with a
      /// name attribute, each holding text elements with a language attribute.
      /// </summary>
      const string TranslationsListElementName = "translationsList";
      const string TranslationElementName = "translation";
      const string NameAttributeName = "name";
      const string TextElementName = "text";
      const string LanguageAttributeName = "language";

      /// <summary>
      /// Indexing property, indexed by text ID and language code.
      /// </summary>
        public string this[TextEnum id, string lang]
        {
            get
            {
                // Only a missing id falls back, to the enum member's name; for example, OKButton
                // yields "OKButton". A known id with an unknown language reaches dict[lang], which
                // throws KeyNotFoundException.
                if (!ContainsKey(id))
                {
                    return id.ToString();
                }

                Dictionary<string, string> dict;
                TryGetValue(id, out dict);

                return dict[lang];
            }
            set
            {
                Dictionary<string, string> dict;
                // An existing inner dictionary is updated in place, so a repeated id and language
                // pair overwrites the earlier text.
                if (TryGetValue(id, out dict))
                {
                    dict[lang] = value;
                    return;
                }

                // The first text for an id creates its inner dictionary, which is then stored
                // through the base Dictionary indexer.
                dict = new Dictionary<string, string>();
                dict[lang] = value;
                this[id] = dict;
            }
        }

        /// <summary>
        /// Load and parse translations from a file.
        /// </summary>
        /// <param name="fileName">XML file containing the translations</param>
        /// <returns>a new instance of Texts</returns>
        public static Texts Load(string fileName)
        {
          XmlDocument doc = new XmlDocument();
          doc.Load(fileName);

          Texts texts = new Texts();

          // The XmlNode indexer returns the first child element with that name, or null if the
          // root has a different name.
          XmlNodeList translationsList = doc[TranslationsListElementName].SelectNodes(TranslationElementName);
          foreach (XmlNode translation in translationsList)
          {
            XmlAttribute nameAttribute = translation.Attributes[NameAttributeName];
            // Enum.Parse is case-sensitive and throws ArgumentException for a name not in
            // TextEnum, which stops the whole load.
            TextEnum textId = (TextEnum) TextEnum.Parse(typeof (TextEnum), nameAttribute.Value);
            XmlNodeList textNodes = translation.SelectNodes(TextElementName);
            foreach (XmlNode textNode in textNodes)
            {
              string lang = textNode.Attributes[LanguageAttributeName].Value;
              // A later text element with the same language replaces the earlier one.
              texts[textId, lang] = textNode.InnerText;
            }
          }
          return texts;
        }
    }
}
