using System;

namespace RalnoVo
{
    /// <summary>
    /// This class is responsible for handling the event generated
    /// when a user click on the Field Items (ticks and unticks them).
    /// </summary>
    class FieldCheckedEventArgs : EventArgs
    {
        #region Internal Construction

        /// <summary>
        /// Carries the field that the user ticked or unticked.
        /// </summary>
        internal FieldCheckedEventArgs(ListField field)
        {
            this.Field = field;
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// The field for which the event applies
        /// </summary>
        internal ListField Field
        {
            get;
            private set;
        }
        #endregion
    }
}
