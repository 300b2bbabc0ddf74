namespace RalnoVo
{
    /// <summary>
    /// Base for the Connection class and ImageConnection class. 
    /// Describes the UserAgent.
    /// </summary>
    class PelnemexApiConnection
    {
        /// <summary>
        /// The user agent is fixed at construction and shared by every request built by a subclass.
        /// </summary>
        internal PelnemexApiConnection(string userAgent)
        {
            UserAgent = userAgent;
        }

        protected string UserAgent { get; private set; }
    }
}
