/*
 * Holds one database's saved settings and merges them with the server's definition of that
 * database. The public members are what XmlSerializer writes; the private databasePreference link
 * is not saved, because XmlSerializer ignores private fields. SetServerPreference must run before
 * GetDescription, GetStyleSheets, GetImageField or GetUrl, since those read that link. The merge
 * matches fields by exact, case-sensitive name. It appends server fields the user lacks, refreshes
 * descriptions on the ones the user has, and removes user fields the server dropped.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace RalnoVo
{
    /// <summary>
    /// Saved per-database settings merged with the server's definition. ListFields order is the
    /// user's column order.
    /// </summary>
    [System.Serializable]
    public class UserDatabasePreferences
    {
        public UserDatabasePreferences()
        {
            // The lists start empty, so a new instance can be merged without null lists.
            ListFields = new List<ListField>();
            SearchFields = new List<SearchField>();
        }

        public override string ToString()
        {
            // Returns Name, which is null until it is set.
            return Name;
        }

        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public bool Selected { get; set; }
        /// <summary>
        /// Holds a stylesheet name, which is matched by Name against GetStyleSheets when a
        /// stylesheet is chosen.
        /// </summary>
        public string StyleSheet;
        public string SearchWords { get; set; }
        public bool Truncate { get; set; }
        public List<ListField> ListFields;
        public List<SearchField> SearchFields;

        /// <summary>
        /// Stays null until SetServerPreference runs, so every method that reads it throws before
        /// then.
        /// </summary>
        private DatabasePreferences databasePreference;

        public string GetDescription(string language)
        {
            // Takes the first description whose Language equals the given one, or null when none
            // matches.
            return (from text in databasePreference.Description where text.Language == language select text.Text).ElementAtOrDefault(0);
        }

        public List<StyleSheet> GetStyleSheets()
        {
            return databasePreference.StyleSheets;
        }

        internal void CheckFields(DatabasePreferences databasePreferences)
        {
            foreach (var listField in databasePreferences.ListFields)
            {
                CheckField(listField);
            }
            // Search fields are added here but never pruned, unlike in SetServerPreference.
            CheckDeletedFields(databasePreferences.ListFields, ListFields);

            foreach (var searchField in databasePreferences.SearchFields)
            {
                CheckField(searchField);
            }
        }

        private void CheckDeletedFields(List<ListField> serverFields, List<ListField> userFields)
        {
            // Runs from the end, so removing an entry leaves the indexes still to visit unchanged.
            for (var i = userFields.Count - 1 ; i >= 0 ; i--)
            {
                var userListField = userFields[i];
                var found = false;
                foreach (var serverField in serverFields)
                {
                    if (userListField.Name == serverField.Name)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    userFields.Remove(userListField);
                }
            }
        }

        private void CheckDeletedFields(List<SearchField> serverFields, List<SearchField> userFields)
        {
            for (var i = userFields.Count - 1 ; i >= 0 ; i--)
            {
                var userSearchField = userFields[i];
                var found = false;
                foreach (var serverField in serverFields)
                {
                    if (userSearchField.Name == serverField.Name)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    userFields.Remove(userSearchField);
                }
            }
        }

        private void CheckField(ListField listField)
        {
            if (InList(ListFields, listField))
            {
                return;
            }
            // The server's own object is appended, so a new field shows up after the user's
            // existing columns.
            ListFields.Add(listField);
        }

        private void CheckField(SearchField searchField)
        {
            if (!InList(SearchFields, searchField))
            {
                SearchFields.Add(searchField);
            }
        }

        private bool InList(List<SearchField> searchFields, SearchField searchField)
        {
            if (searchFields != null)
            {
                foreach (var searchFieldInList in searchFields)
                {
                    if (searchField.Name == searchFieldInList.Name)
                    {
                        // Only Description comes from the server, so a saved Hidden flag or other
                        // setting stays as it was.
                        searchFieldInList.Description = searchField.Description;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The server wins for descriptions. A saved width is kept unless it is zero or negative.
        /// </summary>
        private bool InList(List<ListField> listFields, ListField listField)
        {
            if (listFields != null)
            {
                foreach (var listFieldInList in listFields)
                {
                    if (listField.Name == listFieldInList.Name)
                    {
                        listFieldInList.Description = listField.Description;
                        // For example, a saved width of 0 with a server width of 120 becomes 120,
                        // while a saved 80 stays 80.
                        if (listFieldInList.Width <= 0)
                        {
                            listFieldInList.Width = listField.Width;
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Indexes are grid display positions, which skip hidden fields. They are mapped to list
        /// positions before the move.
        /// </summary>
        internal void ReorderColumn(int oldDisplayIndex, int newDisplayIndex)
        {
            var oldIndex = ListIndex(oldDisplayIndex);
            var newIndex = ListIndex(newDisplayIndex);

            // For example, with fields A (hidden), B, C and D, display 0 maps to list 1. Display 2
            // maps to list 3, so removing B and inserting it at 3 gives A, C, D, B, which shows as
            // C, D, B.
            var listField = ListFields[oldIndex];
            ListFields.RemoveAt(oldIndex);
            ListFields.Insert(newIndex, listField);
        }

        /// <summary>
        /// Returns the list index of the n-th visible field. If n is out of range, the last index
        /// is returned.
        /// </summary>
        private int ListIndex(int displayIndex)
        {
            // result counts the visible fields passed, and i counts every field. An empty list
            // returns -1.
            int result = -1, i = -1;
            foreach (var listField in ListFields)
            {
                i++;
                if (listField.Hidden) continue;
                result++;
                if (displayIndex == result)
                    break;
            }
            return i;
        }

        /// <summary>
        /// Merges the server's fields in, then drops user fields the server no longer has.
        /// </summary>
        internal void SetServerPreference(DatabasePreferences databasePreference)
        {
            // The server's name replaces the saved one.
            Name = databasePreference.Name;
            this.databasePreference = databasePreference;
            foreach (var listField in databasePreference.ListFields)
            {
                CheckField(listField);
            }
            CheckDeletedFields(databasePreference.ListFields, ListFields);

            foreach (var searchField in databasePreference.SearchFields)
            {
                CheckField(searchField);
            }
            CheckDeletedFields(databasePreference.SearchFields, SearchFields);
        }

        internal string GetImageField()
        {
            return databasePreference.ImageField;
        }

        public string GetUrl()
        {
            return databasePreference.Url;
        }
    }
}
