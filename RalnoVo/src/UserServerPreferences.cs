/*
 * One server's user settings: base URL, online and selected flags, hint rotation and preferences
 * per database. SetServerPreference merges the server's database list into the user's list: it
 * drops databases the server no longer has, refreshes matching ones and appends new ones.
 * Descriptions and hints are read from that server Preferences object, so it must be set before
 * GetDescription or GetHint is called.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace RalnoVo
{
    [System.Serializable]
    public class UserServerPreferences
    {
        public UserServerPreferences()
        {
            DatabasesPreferencesList = new List<UserDatabasePreferences>();
        }

        public string BaseUrl;
        [XmlAttribute]
        public bool Online;
        [XmlAttribute]
        public bool Selected;
        /// <summary>
        /// Position of the next hint to show. GetHint advances it and wraps it back to 0.
        /// </summary>
        public int HintIndex;
        public bool ShowHints { get; set; }
        public List<UserDatabasePreferences> DatabasesPreferencesList;

        /// <summary>
        /// A private field, so XML serialization leaves it out. Only SetServerPreference sets it.
        /// </summary>
        private Preferences serverPreference;

        public override string ToString()
        {
            return BaseUrl;
        }

        /// <summary>
        /// First entry with that name, or null.
        /// </summary>
        internal UserDatabasePreferences FindDatabasePreference(string name)
        {
            return (from preference in DatabasesPreferencesList where preference.Name == name select preference).ElementAtOrDefault(0);
        }

        internal Preferences GetServerPreference()
        {
            return serverPreference;
        }

        /// <summary>
        /// Running the loop backwards keeps RemoveAt from shifting entries that are still
        /// unchecked. The surviving user entries keep their order.
        /// </summary>
        internal void SetServerPreference(Preferences serverPreference)
        {
            this.serverPreference = serverPreference;
            for (var i = DatabasesPreferencesList.Count - 1 ; i >= 0 ; i--)
            {
                var found = false;
                var userDatabasePreference = DatabasesPreferencesList[i];
                foreach (var databasePreference in serverPreference.Databases)
                {
                    if (databasePreference.Name == userDatabasePreference.Name)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    DatabasesPreferencesList.RemoveAt(i);
                }
            }
            // Matches are searched from the end, so with duplicate names the last one is
            // refreshed. Databases new to the user list are appended after the existing ones.
            foreach (var databasePreference in serverPreference.Databases)
            {
                var found = false;
                for (var i = DatabasesPreferencesList.Count - 1 ; i >= 0 ; i--)
                {
                    var userDatabasePreference = DatabasesPreferencesList[i];
                    if (userDatabasePreference.Name == databasePreference.Name)
                    {
                        found = true;
                        userDatabasePreference.SetServerPreference(databasePreference);
                        break;
                    }
                }
                if (!found)
                {
                    var userDatabasePreferences = new UserDatabasePreferences();
                    userDatabasePreferences.SetServerPreference(databasePreference);
                    DatabasesPreferencesList.Add(userDatabasePreferences);
                }
            }
        }

        internal string GetDescription(string language)
        {
            return (from text in serverPreference.Description where text.Language == language select text.Text).ElementAtOrDefault(0);
        }

        /// <summary>
        /// Returns null when hints are off or none exist for the language. With 3 hints and
        /// HintIndex 2, the third is returned and the index becomes 3. The next call resets it to 0
        /// and returns the first. The hint text is appended to BaseUrl after a slash.
        /// </summary>
        internal string GetHint(string language)
        {
            string result = null;
            if (ShowHints)
            {
                var texts = (from languageText in serverPreference.Hints where languageText.Language == language select languageText.Text);
                if (texts.Count() > 0)
                {
                    if (HintIndex >= texts.Count())
                    {
                        HintIndex = 0;
                    }
                    result = BaseUrl + "/" + texts.ElementAt(HintIndex++);
                }
            }
            return result;
        }
    }
}
