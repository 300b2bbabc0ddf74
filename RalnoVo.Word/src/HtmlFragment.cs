using System;
using System.Text;
using System.Windows.Forms;

namespace RalnoVo
{
    /// <summary>
    /// Puts HTML on the clipboard in the clipboard's HTML format ("HTML Format"): a header giving
    /// the UTF-8 byte offsets of the HTML and of the fragment, then the HTML with the fragment
    /// between &lt;!--StartFragment--&gt; and &lt;!--EndFragment--&gt;.
    /// </summary>
    internal static class HtmlFragment
    {
        // Fixed-width numbers, so the header's length does not depend on them.
        private const string Header =
            "Version:0.9\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}\r\n";
        private const string StartMark = "<!--StartFragment-->";
        private const string EndMark = "<!--EndFragment-->";

        public static void CopyToClipboard(string html)
        {
            Clipboard.SetText(ToClipboardFormat(html), TextDataFormat.Html);
        }

        /// <summary>The clipboard text for html: a whole document keeps its own body, anything else is put in one.</summary>
        internal static string ToClipboardFormat(string html)
        {
            html = html ?? string.Empty;
            string before = "<html><body>";
            string after = "</body></html>";
            int bodyStart = html.IndexOf("<body", StringComparison.OrdinalIgnoreCase);
            int bodyEnd = html.LastIndexOf("</body", StringComparison.OrdinalIgnoreCase);
            if (bodyStart >= 0 && bodyEnd > bodyStart && html.IndexOf('>', bodyStart) < bodyEnd)
            {
                int contentStart = html.IndexOf('>', bodyStart) + 1;
                before = html.Substring(0, contentStart);
                after = html.Substring(bodyEnd);
                html = html.Substring(contentStart, bodyEnd - contentStart);
            }
            before += StartMark;
            after = EndMark + after;

            Encoding utf8 = Encoding.UTF8;
            int startHtml = string.Format(Header, 0, 0, 0, 0).Length;
            int startFragment = startHtml + utf8.GetByteCount(before);
            int endFragment = startFragment + utf8.GetByteCount(html);
            int endHtml = endFragment + utf8.GetByteCount(after);
            return string.Format(Header, startHtml, endHtml, startFragment, endFragment) + before + html + after;
        }
    }
}
