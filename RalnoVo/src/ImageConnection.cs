using System;
using System.Drawing;
using System.IO;
using System.Net;

namespace RalnoVo
{
    /// <summary>
    /// Builds the HTTP requests that fetch images through the Pelnemex API, full size or scaled
    /// to a width and height, and hands the outcome to the callback on a worker thread.
    /// </summary>
    class ImageConnection : PelnemexApiConnection
    {
        internal ImageConnection(string userAgent)
            : base(userAgent)
        {
        }

        internal void BeginGetImage(UserServerPreferences server, UserDatabasePreferences database,
            string imageId, Delegates.GetImageCallBack callBack)
        {
            BeginGetImage(server, database, imageId, null, string.Empty, callBack);
        }

        internal void BeginGetImage(UserServerPreferences server, UserDatabasePreferences database,
            ImageInfo imageInfo, int width, int height, Delegates.GetImageCallBack callBack)
        {
            BeginGetImage(server, database, imageInfo.ImageId, imageInfo, Size(width, height), callBack);
        }

        internal void BeginGetImage(UserServerPreferences server, UserDatabasePreferences database,
            string imageId, int width, int height, Delegates.GetImageCallBack callBack)
        {
            BeginGetImage(server, database, imageId, null, Size(width, height), callBack);
        }

        private static string Size(int width, int height)
        {
            return string.Format("&width={0}&height={1}", width, height);
        }

        private void BeginGetImage(UserServerPreferences server, UserDatabasePreferences database,
            string imageId, ImageInfo imageInfo, string size, Delegates.GetImageCallBack callBack)
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(new Uri(string.Format(
                "{0}/wwwopac.ashx?database={1}&command=getimage&value={2}{3}",
                ApiUrl(server, database), database.Name, imageId, size)));
            webRequest.UserAgent = this.UserAgent;
            ImageRequestState requestState = new ImageRequestState
            {
                Request = webRequest,
                CallBack = callBack,
                ImageId = imageId,
                ImageInformation = imageInfo
            };
            BeginGetResponse(webRequest, new AsyncCallback(ImageRetrieved), requestState);
        }

        /// <summary>
        /// An answer that is not an image carries the server's error message instead.
        /// </summary>
        private static void ImageRetrieved(IAsyncResult asyncResult)
        {
            ImageRequestState requestState = asyncResult.AsyncState as ImageRequestState;
            try
            {
                using (HttpWebResponse response =
                    (HttpWebResponse)requestState.Request.EndGetResponse(asyncResult))
                {
                    requestState.StatusCode = response.StatusCode;
                    // The image keeps reading from its stream, so the stream stays open.
                    MemoryStream stream = new MemoryStream();
                    response.GetResponseStream().CopyTo(stream);
                    stream.Position = 0;
                    if (response.ContentType.StartsWith("image"))
                    {
                        requestState.Image = Image.FromStream(stream);
                    }
                    else
                    {
                        requestState.ErrorMessage = SearchResult.FromStream(stream).ErrorMessage;
                    }
                }
            }
            catch (WebException ex)
            {
                // The callback gets the error status, or none (0) when the server does not answer.
                requestState.StatusCode = ErrorStatus(ex);
            }
            requestState.CallBack(requestState);
        }
    }
}
