// Stand-in for the Pelnemex collections server: one database, read from data/databases/NAME/
// (records.xml, and pointerfiles.xml for its saved record sets), with the search statements
// the client builds: field = "words" [or|and ...], priref=N, pointer N, and parentheses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace PelnemexServer
{
    sealed class Database
    {
        static readonly Regex RecordWord = new Regex(@"[^\p{L}\p{N}]+"), SearchWord = new Regex(@"[^\p{L}\p{N}*]+");
        readonly List<XElement> records, pointerFiles;
        readonly HashSet<string> fields;

        public Database(string folder)
        {
            records = Load(Path.Combine(folder, "records.xml"), "record");
            pointerFiles = Load(Path.Combine(folder, "pointerfiles.xml"), "pointerFile");
            fields = new HashSet<string>(records.SelectMany(r => r.Descendants()).Select(e => e.Name.LocalName),
                StringComparer.OrdinalIgnoreCase);
        }

        static List<XElement> Load(string file, string name) =>
            File.Exists(file) ? XDocument.Load(file).Root.Elements(name).ToList() : new List<XElement>();

        /// <summary>The records that match the statement, in the order of the records file.</summary>
        public List<XElement> Search(string statement)
        {
            if (string.IsNullOrWhiteSpace(statement)) throw new ApiException("No search statement given");
            var tokens = Tokenize(statement);
            var position = 0;
            var match = Or(tokens, ref position);
            if (position < tokens.Count) throw Unparsable(tokens, position);
            return records.Where(match).ToList();
        }

        static List<string> Tokenize(string s)
        {
            var tokens = new List<string>();
            for (var i = 0; i < s.Length;)
            {
                if (char.IsWhiteSpace(s[i])) i++;
                else if (s[i] == '"')
                {
                    var end = s.IndexOf('"', i + 1);
                    if (end < 0) throw new ApiException("Missing closing quote in the search statement");
                    tokens.Add(s.Substring(i, end - i + 1));
                    i = end + 1;
                }
                else if ("=()".IndexOf(s[i]) >= 0) tokens.Add(s[i++].ToString());
                else
                {
                    var start = i;
                    while (i < s.Length && !char.IsWhiteSpace(s[i]) && "=()\"".IndexOf(s[i]) < 0) i++;
                    tokens.Add(s.Substring(start, i - start));
                }
            }
            return tokens;
        }

        static ApiException Unparsable(List<string> tokens, int position) => new ApiException(position < tokens.Count
            ? "Cannot parse the search statement at '" + tokens[position] + "'" : "The search statement ends too early");

        static bool Is(List<string> tokens, int position, string word) =>
            position < tokens.Count && string.Equals(tokens[position], word, StringComparison.OrdinalIgnoreCase);

        Func<XElement, bool> Or(List<string> tokens, ref int position)
        {
            var left = And(tokens, ref position);
            while (Is(tokens, position, "or"))
            {
                position++;
                Func<XElement, bool> a = left, b = And(tokens, ref position);
                left = r => a(r) || b(r);
            }
            return left;
        }

        Func<XElement, bool> And(List<string> tokens, ref int position)
        {
            var left = Term(tokens, ref position);
            while (Is(tokens, position, "and"))
            {
                position++;
                Func<XElement, bool> a = left, b = Term(tokens, ref position);
                left = r => a(r) && b(r);
            }
            return left;
        }

        Func<XElement, bool> Term(List<string> tokens, ref int position)
        {
            if (position >= tokens.Count || "=)".Contains(tokens[position])) throw Unparsable(tokens, position);
            var token = tokens[position++];
            if (token == "(")
            {
                var inner = Or(tokens, ref position);
                if (!Is(tokens, position, ")")) throw Unparsable(tokens, position);
                position++;
                return inner;
            }
            if (token.Equals("pointer", StringComparison.OrdinalIgnoreCase) && !Is(tokens, position, "="))
            {
                if (position >= tokens.Count) throw Unparsable(tokens, position);
                var number = tokens[position++].Trim('"');
                var file = pointerFiles.FirstOrDefault(f => (string)f.Attribute("number") == number)
                    ?? throw new ApiException("Pointer file " + number + " not found");
                var prirefs = new HashSet<string>(file.Elements("priref").Select(e => e.Value.Trim()));
                return r => prirefs.Contains(Priref(r));
            }
            if (token.StartsWith("\"") || !Is(tokens, position, "=")) throw Unparsable(tokens, position - 1);
            position++;
            if (position >= tokens.Count || "=()".Contains(tokens[position])) throw Unparsable(tokens, position);
            var words = SearchWord.Split(tokens[position++].Trim('"').ToLowerInvariant()).Where(w => w.Length > 0).ToList();
            if (!fields.Contains(token)) throw new ApiException("Unknown field '" + token + "'");
            // Every word must be a word of the field; a word with * matches the words it starts.
            return r =>
            {
                var have = new HashSet<string>(r.Descendants()
                    .Where(e => !e.HasElements && e.Name.LocalName.Equals(token, StringComparison.OrdinalIgnoreCase))
                    .SelectMany(e => RecordWord.Split(e.Value.ToLowerInvariant())).Where(w => w.Length > 0));
                return words.Count > 0 && words.All(w => w.Contains('*')
                    ? have.Any(h => h.StartsWith(w.Substring(0, w.IndexOf('*')), StringComparison.Ordinal))
                    : have.Contains(w));
            };
        }

        static string Priref(XElement record) => ((string)record.Attribute("priref") ?? (string)record.Element("priref") ?? "").Trim();

        /// <summary>The pointer files as records, sorted by pfnumber, title, hitcount, owner or modification.</summary>
        public List<XElement> ListPointerFiles(string sort, string sequence)
        {
            var rows = pointerFiles.Select(f => new XElement("record",
                new XElement("number", (string)f.Attribute("number")),
                new XElement("title", (string)f.Attribute("title")),
                new XElement("hits", f.Elements("priref").Count()),
                new XElement("owner", (string)f.Attribute("owner")),
                new XElement("modified", (string)f.Attribute("modified")))).ToList();
            var descending = (sequence ?? "").Trim().StartsWith("desc", StringComparison.OrdinalIgnoreCase);
            List<XElement> By<T>(Func<XElement, T> key, IComparer<T> comparer = null) =>
                (descending ? rows.OrderByDescending(key, comparer) : rows.OrderBy(key, comparer))
                .ThenBy(r => (int)r.Element("number")).ToList();
            switch ((sort ?? "").Trim().ToLowerInvariant())
            {
                case "": case "pfnumber": case "number": return By(r => (int)r.Element("number"));
                case "hitcount": case "hits": return By(r => (int)r.Element("hits"));
                case "modification": case "modified":
                    return By(r => DateTime.Parse((string)r.Element("modified"), CultureInfo.InvariantCulture));
                case "title": case "owner": return By(r => (string)r.Element(sort.Trim().ToLowerInvariant()), StringComparer.OrdinalIgnoreCase);
                default: throw new ApiException("Cannot sort pointer files on '" + sort + "'");
            }
        }
    }
}
