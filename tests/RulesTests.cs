/*
 * Checks the rules beneath the jobs against small inputs built in memory or in a temporary folder.
 * Record wraps fields in a one-record search result. Database builds a server database whose
 * fields are both list and search fields. Each test drives one class and asserts on the state it
 * leaves, and the last test also clears and sets the static StyleSheetError event of Preferences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using Xunit;

namespace RalnoVo.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: image stepping, merging the server's preferences into the
    /// saved ones, moving columns past hidden fields, and reading a server's preferences.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// The fields go inside the only record, and the diagnostic block reports one hit, shown
        /// from the first item.
        /// </summary>
        static SearchResult Record(string fields)
        {
            return new SearchResult(new MemoryStream(Encoding.UTF8.GetBytes("<pelnemexXML><recordList><record>" + fields
                + "</record></recordList><diagnostic><hits>1</hits><first_item>1</first_item><hits_on_display>1</hits_on_display></diagnostic></pelnemexXML>")));
        }

        /// <summary>
        /// Each name becomes a list field of width 50 and a search field, in the order given, so a
        /// test can tell a server width from one the user set.
        /// </summary>
        static DatabasePreferences Database(params string[] fields)
        {
            return new DatabasePreferences
            {
                Name = "collect",
                ListFields = fields.Select(f => new ListField { Name = f, Width = 50 }).ToList(),
                SearchFields = fields.Select(f => new SearchField { Name = f }).ToList()
            };
        }

        [Fact]
        public void ImageInfoStopsAtBothEnds()
        {
            // Two groups each hold one img element, so the record has the two images a and b.
            var info = new ImageInfo("img", Record("<g><img>a</img></g><g><img>b</img></g>"));
            info.FirstImage();
            // Stepping back from the first image stays on it.
            info.PreviousImage();
            Assert.Equal("a", info.ImageId);
            Assert.False(info.PreviousPossible);
            info.NextImage();
            // The second NextImage is at the last image and does not move, and the index of the
            // second image is 2, so it counts from one.
            info.NextImage();
            Assert.Equal(2, info.ImageIndex);
            Assert.Equal("b", info.ImageId);
            Assert.False(info.NextPossible);

            // A record without img elements gives no images, an empty id and no next step.
            var none = new ImageInfo("img", Record("<title>x</title>"));
            none.FirstImage();
            Assert.Equal(0, none.ImageCount);
            Assert.Equal(string.Empty, none.ImageId);
            Assert.False(none.NextPossible);
        }

        [Fact]
        public void ServerPreferencesMergeIntoTheSavedOnes()
        {
            var server = new UserServerPreferences();
            // The first server sends database a with fields a and b, and a second database named
            // gone.
            server.SetServerPreference(new Preferences { Databases = { Database("a", "b"), new DatabasePreferences { Name = "gone" } } });
            var saved = server.DatabasesPreferencesList[0];
            // These are the user's own choices for field b, which the next merge must keep.
            saved.ListFields[1].Width = 99;
            saved.ListFields[1].Hidden = true;

            // The second server drops gone and field a and adds field c, yet the saved object must
            // survive, with only b and c left in server order.
            server.SetServerPreference(new Preferences { Databases = { Database("b", "c") } });
            Assert.Same(saved, server.DatabasesPreferencesList.Single());
            Assert.Equal(new[] { "b", "c" }, saved.ListFields.Select(f => f.Name));
            Assert.Equal(new[] { "b", "c" }, saved.SearchFields.Select(f => f.Name));
            // Field b keeps width 99 and hidden, and the new field c takes the server's width of
            // 50.
            Assert.Equal(99, saved.ListFields[0].Width);
            Assert.True(saved.ListFields[0].Hidden);
            Assert.Equal(50, saved.ListFields[1].Width);
        }

        [Fact]
        public void ReorderColumnCountsOnlyVisibleFields()
        {
            var database = new UserDatabasePreferences();
            database.SetServerPreference(Database("a", "b", "c", "d"));
            // With b hidden the visible columns are a, c and d, and the indexes passed to
            // ReorderColumn count those only.
            database.ListFields[1].Hidden = true;

            // Visible column 0 (a) goes to visible place 2, after d, giving bcda while hidden b
            // keeps its place.
            database.ReorderColumn(0, 2);
            Assert.Equal("bcda", string.Concat(database.ListFields.Select(f => f.Name)));
            // Now visible c, d, a: a goes to visible place 0, which puts it just before c and
            // after the hidden b, giving bacd.
            database.ReorderColumn(2, 0);
            Assert.Equal("bacd", string.Concat(database.ListFields.Select(f => f.Name)));
        }

        [Fact]
        public void PreferencesLoadFromAFileUrlAndReportABrokenStyleSheet()
        {
            // A fresh folder per run, so no earlier file can satisfy the load.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            // Only good.xslt is written, and missing.xslt is left absent on purpose.
            File.WriteAllText(Path.Combine(folder, "good.xslt"), "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'/>");
            File.WriteAllText(Path.Combine(folder, "preferences.xml"), "<Preferences><Databases><DatabasePreferences Name='collect'><StyleSheets>"
                + "<StyleSheet Name='good.xslt'/><StyleSheet Name='missing.xslt'/></StyleSheets></DatabasePreferences></Databases></Preferences>");
            // Load is given the folder's URL, and the test expects both the preferences file and
            // the stylesheets to be found beneath it.
            string url = new Uri(folder).AbsoluteUri;
            var errors = new List<string>();
            EventHandler<StyleSheetLoadErrorEventArgs> handler = (s, e) => errors.Add(((StyleSheetLoadException)e.Ex).Url);
            // Every SoldaRex that an earlier test started listens too, and would show its message box.
            typeof(Preferences).GetField("StyleSheetError", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Preferences.StyleSheetError += handler;
            try
            {
                var styleSheets = Preferences.Load(url).Databases.Single().StyleSheets;
                Assert.Equal(url, Preferences.Url);
                Assert.True(styleSheets[0].Loaded);
                Assert.False(styleSheets[1].Loaded);
                // The broken stylesheet is reported once, by its full URL, while the good one
                // loads.
                Assert.Equal(new[] { url + "/missing.xslt" }, errors);
                // A URL with no preferences file beneath it fails with a WebException.
                Assert.Throws<WebException>(() => Preferences.Load(url + "/nothing"));
            }
            finally
            {
                // Removed even when an assertion fails, so later loads do not add to this list.
                Preferences.StyleSheetError -= handler;
            }
        }
    }
}
