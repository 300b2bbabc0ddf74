/*
 * Bundles an image request with its callback and its result fields, which the callback reads, as
 * SoldaRex.ImageRetrieved reads StatusCode and Image.
 */
using System.Drawing;
using System.Net;

namespace RalnoVo
{
    class ImageRequestState
    {
        internal HttpWebRequest Request;

        internal Delegates.GetImageCallBack CallBack;

        internal HttpStatusCode StatusCode;

        internal string ImageId;

        internal Image Image;

        internal ImageInfo ImageInformation;

        internal string ErrorMessage;
    }
}
