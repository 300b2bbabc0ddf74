// Stand-in for the Pelnemex collections server ("Pelnemex API"): an HttpListener that serves the
// files under data/ and answers wwwopac.ashx searches, pointer file lists and images from that data.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace PelnemexServer
{
    public sealed class Server : IDisposable
    {
        static readonly string[] ParameterNames = { "database", "search", "startfrom", "limit", "xmltype",
            "command", "sort", "sequence", "fields", "value", "width", "height" };
        readonly HttpListener listener = new HttpListener();
        readonly string basePath;
        readonly Dictionary<string, Database> databases = new Dictionary<string, Database>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The listener prefix, always ending in a slash.</summary>
        public string Prefix { get; }
        /// <summary>The prefix without its final slash, as the client stores a server address.</summary>
        public string BaseUrl => Prefix.TrimEnd('/');
        public string DataFolder { get; }

        Server(string prefix, string dataFolder)
        {
            Prefix = prefix;
            DataFolder = dataFolder;
            basePath = new Uri(Regex.Replace(prefix, @"://[+*]", "://localhost")).AbsolutePath;
            var folder = Path.Combine(dataFolder, "databases");
            if (Directory.Exists(folder))
                foreach (var dir in Directory.GetDirectories(folder))
                    databases[Path.GetFileName(dir)] = new Database(dir);
        }

        /// <summary>
        /// Loads the data (by default the data folder beside this assembly) and starts listening
        /// on the prefix, e.g. http://127.0.0.1:8123/officeConnect/.
        /// </summary>
        public static Server Start(string prefix, string dataFolder = null)
        {
            if (!prefix.EndsWith("/")) prefix += "/";
            dataFolder = Path.GetFullPath(dataFolder ?? Path.Combine(
                Path.GetDirectoryName(typeof(Server).Assembly.Location), "data")).TrimEnd(Path.DirectorySeparatorChar);
            var server = new Server(prefix, dataFolder);
            server.listener.Prefixes.Add(prefix);
            server.listener.Start();
            new Thread(server.Listen) { IsBackground = true, Name = "Pelnemex server" }.Start();
            return server;
        }

        public void Stop()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }

        public void Dispose() => Stop();

        void Listen()
        {
            while (listener.IsListening)
            {
                try
                {
                    var context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Handle(context));
                }
                catch (Exception) { /* stopped, or a broken connection */ }
            }
        }

        void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var path = Regex.Replace(context.Request.Url.AbsolutePath, "/+", "/");
                if (context.Request.HttpMethod != "GET")
                    Send(response, 405, "text/plain", Encoding.UTF8.GetBytes("Method not allowed"));
                else if (!path.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                    NotFound(response);
                else
                {
                    var relative = Uri.UnescapeDataString(path.Substring(basePath.Length));
                    if (relative.Equals("wwwopac.ashx", StringComparison.OrdinalIgnoreCase))
                        Api(ParseQuery(context.Request.RawUrl), response);
                    else
                        ServeFile(relative, response);
                }
            }
            catch (Exception ex)
            {
                try { Send(response, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message)); } catch { }
            }
            finally
            {
                try { response.Close(); } catch { }
            }
        }

        /// <summary>
        /// Reads the raw query: an unescaped &amp; that does not start a known parameter stays part
        /// of the search statement.
        /// </summary>
        static Dictionary<string, string> ParseQuery(string rawUrl)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var mark = rawUrl.IndexOf('?');
            if (mark < 0) return result;
            string key = null;
            foreach (var part in rawUrl.Substring(mark + 1).Split('&'))
            {
                var eq = part.IndexOf('=');
                var name = eq > 0 ? Decode(part.Substring(0, eq)).Trim() : null;
                var known = name != null && ParameterNames.Contains(name.ToLowerInvariant());
                if (key != null && !known && (key.Equals("search", StringComparison.OrdinalIgnoreCase) || name == null))
                    result[key] += "&" + Decode(part);
                else if (name != null)
                    result[key = name] = Decode(part.Substring(eq + 1));
            }
            return result;
        }

        static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

        void Api(Dictionary<string, string> query, HttpListenerResponse response)
        {
            string Get(string name) => query.TryGetValue(name, out var value) ? value : null;
            try
            {
                var command = (Get("command") ?? "").Trim().ToLowerInvariant();
                var name = (Get("database") ?? "").Trim();
                Database database = null;
                if (name.Length > 0 && !databases.TryGetValue(name, out database))
                    throw new ApiException("Unknown database '" + name + "'");
                if (command == "getimage")
                {
                    GetImage(Get("value"), Number(Get("width"), 0), Number(Get("height"), 0), response);
                    return;
                }
                if (database == null) throw new ApiException("No database given");
                var start = Math.Max(1, Number(Get("startfrom"), 1));
                var limit = Math.Max(0, Number(Get("limit"), 10));
                List<XElement> items;
                if (command == "")
                    items = database.Search(Get("search"));
                else if (command == "listpointerfiles")
                    items = database.ListPointerFiles(Get("sort"), Get("sequence"));
                else
                    throw new ApiException("Unknown command '" + command + "'");
                SendXml(response, Answer(items.Skip(start - 1).Take(limit), items.Count, start, null));
            }
            catch (ApiException ex)
            {
                SendXml(response, Answer(Enumerable.Empty<XElement>(), 0, 1, ex.Message));
            }
        }

        static int Number(string text, int fallback)
        {
            if (string.IsNullOrWhiteSpace(text)) return fallback;
            if (int.TryParse(text.Trim(), out var number)) return number;
            throw new ApiException("Not a number: '" + text + "'");
        }

        static XDocument Answer(IEnumerable<XElement> records, int hits, int first, string error)
        {
            var list = records.ToList();
            var diagnostic = new XElement("diagnostic", new XElement("hits", hits),
                new XElement("first_item", first), new XElement("hits_on_display", list.Count));
            if (error != null) diagnostic.Add(new XElement("error", new XElement("message", error)));
            return new XDocument(new XElement("pelnemexXML", new XElement("recordList", list), diagnostic));
        }

        void GetImage(string id, int width, int height, HttpListenerResponse response)
        {
            var file = string.IsNullOrEmpty(id) || id != Path.GetFileName(id) ? null : Path.Combine(DataFolder, "images", id);
            if (file == null || !File.Exists(file)) throw new ApiException("Image not found: '" + id + "'");
            var bytes = File.ReadAllBytes(file);
            var type = ContentType(file);
            var jpeg = type == "image/jpeg";
            if (width > 0 || height > 0)
            {
                using (var source = Image.FromStream(new MemoryStream(bytes)))
                {
                    // Fits within width x height with the aspect kept; never enlarges.
                    var factor = Math.Min(width > 0 ? (double)width / source.Width : 1, height > 0 ? (double)height / source.Height : 1);
                    if (factor < 1)
                    {
                        using (var scaled = new Bitmap(Math.Max(1, (int)Math.Round(source.Width * factor)), Math.Max(1, (int)Math.Round(source.Height * factor))))
                        using (var stream = new MemoryStream())
                        {
                            using (var graphics = Graphics.FromImage(scaled))
                            {
                                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                                graphics.DrawImage(source, 0, 0, scaled.Width, scaled.Height);
                            }
                            scaled.Save(stream, jpeg ? ImageFormat.Jpeg : ImageFormat.Png);
                            bytes = stream.ToArray();
                            type = jpeg ? "image/jpeg" : "image/png";
                        }
                    }
                }
            }
            Send(response, 200, type, bytes);
        }

        void ServeFile(string relative, HttpListenerResponse response)
        {
            var file = Path.GetFullPath(Path.Combine(DataFolder, relative.TrimStart('/')));
            if (relative.Trim('/').Length == 0 || !file.StartsWith(DataFolder + Path.DirectorySeparatorChar) || !File.Exists(file))
                NotFound(response);
            else
                Send(response, 200, ContentType(file), File.ReadAllBytes(file));
        }

        static string ContentType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".xml": case ".xsl": case ".xslt": return "text/xml; charset=utf-8";
                case ".html": case ".htm": return "text/html; charset=utf-8";
                case ".css": return "text/css; charset=utf-8";
                case ".txt": return "text/plain; charset=utf-8";
                case ".png": return "image/png";
                case ".jpg": case ".jpeg": return "image/jpeg";
                case ".gif": return "image/gif";
                case ".wmf": return "image/x-wmf";
                default: return "application/octet-stream";
            }
        }

        static void NotFound(HttpListenerResponse response) =>
            Send(response, 404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("Not found"));

        static void SendXml(HttpListenerResponse response, XDocument document)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                    document.Save(writer);
                Send(response, 200, "text/xml; charset=utf-8", stream.ToArray());
            }
        }

        static void Send(HttpListenerResponse response, int status, string contentType, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }
    }

    /// <summary>A request the server cannot answer: it goes back as an error message in the XML.</summary>
    sealed class ApiException : Exception
    {
        public ApiException(string message) : base(message) { }
    }
}
