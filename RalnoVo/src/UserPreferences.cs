/*
 * Keeps per-user window layout, language and a most-recent-first list of server entries in an XML
 * file, read by Load and written by Save through one shared XmlSerializer. Load deserializes the
 * file or starts empty, adds the built-in server addresses that are missing and answer, then
 * probes every listed server and marks it online with its fetched settings or offline and
 * unselected. AddUrl, FindServer and CheckServer let callers add, look up and test servers, and
 * the enums hold option bit flags, the target components and a sort direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace RalnoVo
{
    /// <summary>
    /// User preferences
    /// Stored in current user appdata folder
    /// </summary>
    [Serializable]
    public class UserPreferences
    {
        /// <summary>
        /// Application.UserAppDataPath is a per-user folder, so each Windows user gets a separate
        /// file.
        /// </summary>
        private static readonly string userFileNamePath = Path.Combine(Application.UserAppDataPath, "soldaRexPreferences.xml");
        private static readonly XmlSerializer xmlSerializer = new XmlSerializer(typeof(UserPreferences));
        /// <summary>
        /// Public fields are what XmlSerializer reads and writes, so renaming one changes the XML
        /// element names.
        /// </summary>
        public int Width;
        public int Height;
        public int X;
        public int Y;
        public int SplitterDistance;
        public string Language;
        public List<UserServerPreferences> ServerPreferences;
        public PointerFileColumnPreferences PointerFilePreferences;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor, and the lists start non-null, so a
        /// new instance can be used without null checks.
        /// </summary>
        public UserPreferences()
        {
            ServerPreferences = new List<UserServerPreferences>();
            PointerFilePreferences = new PointerFileColumnPreferences();
        }

        public static UserPreferences Load()
        {
            UserPreferences userPreferences = null;

            if (File.Exists(userFileNamePath))
            {
                XmlDocument xmlDocument = new XmlDocument();
                // With no resolver, the XmlDocument resolves no external DTDs or entities while
                // parsing.
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(userFileNamePath);
                using (StringReader inputReader = new StringReader(xmlDocument.OuterXml))
                {
                    userPreferences = (UserPreferences)xmlSerializer.Deserialize(inputReader);
                }
            }
            else
            {
                userPreferences = new UserPreferences();
            }

            string[] defaultSoldaRexUrls = { "http://localhost/officeConnect", "http://demo.example/officeConnect" };
            // CheckUrl adds an address only if it is not listed yet and answers, so an unreachable
            // default is skipped, not stored.
            foreach (string defaultSoldaRexUrl in defaultSoldaRexUrls)
                userPreferences.CheckUrl(defaultSoldaRexUrl);
            foreach (UserServerPreferences server in userPreferences.ServerPreferences)
            {
                try
                {
                    Preferences serverPreference = Preferences.Load(server.BaseUrl);
                    if (serverPreference != null)
                    {
                        server.Online = true;
                        server.SetServerPreference(serverPreference);
                        continue;
                    }
                }
                catch (WebException)
                {
                }
                server.Online = false;
                // An offline server is also deselected.
                server.Selected = false;
            }

            return userPreferences;
        }

        public void Save()
        {
            // StreamWriter creates or truncates the file, so each save replaces the whole previous
            // content.
            using (StreamWriter outputWriter = new StreamWriter(userFileNamePath))
            {
                xmlSerializer.Serialize(outputWriter, this);
            }
        }

        public override string ToString()
        {
            return userFileNamePath;
        }

        private void CheckUrl(string url)
        {
            if (FindServer(url) == null)
                AddUrl(url);
        }

        /// <summary>
        /// Returns false without changing the list when loading fails with a caught exception or
        /// gives null. It does not check for duplicates; CheckUrl does that first.
        /// </summary>
        internal bool AddUrl(string url)
        {
            Preferences serverPreference = null;
            try
            {
                serverPreference = Preferences.Load(url);
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (WebException)
            {
            }
            
            if (serverPreference == null)
                return false;

            UserServerPreferences userServerPreferences = new UserServerPreferences();
            userServerPreferences.BaseUrl = url;

            userServerPreferences.Online = true;
            userServerPreferences.SetServerPreference(serverPreference);
            
            // The list is capped at 10. With 10 entries, index 9 is dropped, the new one goes in
            // at index 0, and the count stays 10.
            if (ServerPreferences.Count == 10)
                ServerPreferences.RemoveAt(ServerPreferences.Count - 1);
            ServerPreferences.Insert(0, userServerPreferences);

            return true;
        }

        internal UserServerPreferences FindServer(string url)
        {
            // The comparison ignores case, so different casings of one URL match. Returns the
            // first match or null.
            return ServerPreferences.Where(server => string.Compare(server.BaseUrl, url, true) == 0).ElementAtOrDefault(0);
        }

        internal bool CheckServer(string url)
        {
            try
            {
                // Any result, including null, counts as reachable. Only a WebException gives
                // false.
                Preferences.Load(url);
            }
            catch(WebException)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// This enum represents the available SoldaRex options.
    /// </summary>
    public enum SoldaRexOptions
    {
        InsertText = 1,
        InsertImage = 2,
        InsertSelectedRows = 4,
        InsertSelectedRowsWithHeaders = 8,
        InsertSelectedImages = 16,
        InsertSelectedImagesWithText = 32,
        /// <summary>
        /// The values are distinct powers of two, so they combine as bits, and All is 1+2+4+8+16+32
        /// = 63.
        /// </summary>
        All = InsertText | InsertImage | InsertSelectedRows | InsertSelectedRowsWithHeaders
            | InsertSelectedImages | InsertSelectedImagesWithText
    }

    /// <summary>
    /// This enum represents the office components: Word, PowerPoint, Outlook and Excel.
    /// </summary>
    public enum OfficeComponent
    {
        Word,
        PowerPoint,
        Outlook,
        Excel
    }

    enum SortOrder
    {
        Asc,
        Desc
    }
}
