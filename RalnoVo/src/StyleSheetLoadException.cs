/*
 * A style sheet load failure that keeps the URL it was loading from.
 */
using System;

namespace RalnoVo
{
    class StyleSheetLoadException : Exception
    {
        internal StyleSheetLoadException(String message, Exception innerException, String url) : base(message, innerException)
        {
            Url = url;
        }

        public String Url { get; private set; }
    }
}
