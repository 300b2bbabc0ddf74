using System.Linq;

namespace RalnoVo
{
    /// <summary>
    /// This class is responsible for storing information
    /// about the connected databases from which
    /// the user can choose.
    /// </summary>
    class DatabaseInformation
    {
        #region Internal Construction

        /// <summary>
        /// Holds a database name and whether it may be written to; both are fixed after
        /// construction.
        /// </summary>
        internal DatabaseInformation(string name, bool writeAllowed)
        {
            this.Name = name;
            this.WriteAllowed = writeAllowed;
        }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            // Used for display and debugging, e.g. "objects, write allowed: True".
            return this.Name + ", write allowed: " + this.WriteAllowed.ToString();
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Gets the name of the database.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Confirms whether write access is enabled for the database.
        /// </summary>
        public bool WriteAllowed { get; private set; }

        #endregion
    }
}
