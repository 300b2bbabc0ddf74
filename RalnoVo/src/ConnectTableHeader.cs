/*
 * Holds a column caption and a width, both fixed at construction because their setters are
 * private; the header class nested in ConnectTable is a separate type with the same shape.
 */
namespace RalnoVo
{
    class ConnectTableHeader
    {
        #region Internal Construction

        internal ConnectTableHeader(string caption, int width)
        {
            this.Caption = caption;
            this.Width = width;
        }

        #endregion

        #region Internal Properties

        internal string Caption
        {
            get;
            private set;
        }

        internal int Width
        {
            get;
            private set;
        }

        #endregion
    }
}
