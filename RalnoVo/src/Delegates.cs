using System;
using System.Windows.Forms;
using System.Drawing;

namespace RalnoVo
{
    /// <summary>
    /// Holds the signature for the various Delegates
    /// used throughout the application
    /// </summary>
    public class Delegates
    {

        /// <summary>
        /// The delegates below let callbacks that run on worker threads hand values and actions
        /// back to the UI thread.
        /// </summary>
        internal delegate void SetImageFunc(ImageInfo imageInfo, Image image);

        public delegate void InsertImageFunc(Bitmap bitmap);

        public delegate void InsertTextFunc(string text);

        public delegate void InsertTableFunc(ConnectTable table);

        internal delegate void SetBoolFunc(bool value);

        internal delegate void SetStringFunc(string value);

        internal delegate void SetIntFunc(int value);

        internal delegate void VoidFunc();

        internal delegate void SetCursorFunc(Cursor cursor);

        /// <summary>
        /// Delegate that is used when handling an entire response.
        /// States are passed on to perform the insert methods.
        /// </summary>
        /// <param name="searchRequestState"></param>
        internal delegate void SearchCallBack(SearchRequestState searchRequestState);

        /// <summary>
        /// Delegate that is used when handling a single image response.
        /// States are passed on to perform the insert methods.
        /// </summary>
        /// <param name="requestState"></param>
        internal delegate void GetImageCallBack(ImageRequestState requestState);
    }
}
