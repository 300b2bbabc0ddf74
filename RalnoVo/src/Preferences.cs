using System;
using System.Collections.Generic;
using System.Net;
using System.Xml.Serialization;

namespace RalnoVo
{
    /// <summary>
    /// The preferences a server publishes in {url}/preferences.xml: its description, hint pages
    /// and databases, read with XmlSerializer.
    /// </summary>
    [Serializable]
    public class Preferences
    {
        private static readonly XmlSerializer xmlSerializer = new XmlSerializer(typeof(Preferences));

        public LanguageTextList Description;
        public LanguageTextList Hints;
        public List<DatabasePreferences> Databases;

        public Preferences()
        {
            Description = new LanguageTextList();
            Hints = new LanguageTextList();
            Databases = new List<DatabasePreferences>();
        }

        /// <summary>
        /// The address of the preferences being loaded, shown with style sheet errors.
        /// </summary>
        public static string Url { get; private set; }

        /// <summary>
        /// Raised for each style sheet that fails to load; loading goes on with the next one.
        /// </summary>
        internal static event EventHandler<StyleSheetLoadErrorEventArgs> StyleSheetError;

        /// <summary>
        /// Reads the server's preferences and loads their style sheets. A server that does not
        /// answer throws WebException.
        /// </summary>
        public static Preferences Load(string url)
        {
            Url = url;
            Preferences preferences;
            using (var webClient = new WebClient())
            using (var stream = webClient.OpenRead(url + "/preferences.xml"))
            {
                preferences = (Preferences)xmlSerializer.Deserialize(stream);
            }
            foreach (var database in preferences.Databases)
            {
                foreach (var styleSheet in database.StyleSheets)
                {
                    try
                    {
                        styleSheet.Load(string.IsNullOrEmpty(database.Url) ? url : database.Url);
                    }
                    catch (StyleSheetLoadException ex)
                    {
                        if (StyleSheetError != null)
                        {
                            StyleSheetError(null, new StyleSheetLoadErrorEventArgs(ex));
                        }
                    }
                }
            }
            return preferences;
        }
    }

    /// <summary>
    /// One database as the server describes it.
    /// </summary>
    [Serializable]
    public class DatabasePreferences
    {
        [XmlAttribute]
        public string Name;
        public LanguageTextList Description;
        public List<ListField> ListFields;
        public List<SearchField> SearchFields;
        public List<StyleSheet> StyleSheets;
        public string ImageField;
        public string Url;

        public DatabasePreferences()
        {
            Description = new LanguageTextList();
            ListFields = new List<ListField>();
            SearchFields = new List<SearchField>();
            StyleSheets = new List<StyleSheet>();
        }
    }

    /// <summary>
    /// A field shown as a column of the hit list. Name, Hidden and Width are written as
    /// attributes, Description as an element.
    /// </summary>
    [Serializable]
    public class ListField
    {
        [XmlAttribute]
        public string Name;

        public LanguageTextList Description;

        [XmlAttribute]
        public bool Hidden;

        [XmlAttribute]
        public int Width;

        public ListField()
        {
            Description = new LanguageTextList();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
