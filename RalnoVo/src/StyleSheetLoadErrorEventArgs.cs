/*
 * Event data carrying the exception from a failed style sheet load.
 */
using System;

namespace RalnoVo
{
    class StyleSheetLoadErrorEventArgs : EventArgs
    {
        internal StyleSheetLoadErrorEventArgs(Exception ex)
        {
            Ex = ex;
        }

        public Exception Ex { get; private set; }
    }
}
