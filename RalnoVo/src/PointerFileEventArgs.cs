/*
 * Event data that carries one PointerFileList, fixed at construction, to the handlers of a
 * pointer-file event.
 */
using System;

namespace RalnoVo
{
    class PointerFileEventArgs : EventArgs
    {
        #region Internal Construction

        internal PointerFileEventArgs(PointerFileList pointerFileList)
        {
            this.PointerFileList = pointerFileList;
        }

        #endregion

        #region Internal Properties

        internal PointerFileList PointerFileList
        {
            get;
            private set;
        }
        #endregion
    }
}
