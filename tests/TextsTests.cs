/*
 * Checks the translation table, the shipped file and a small one written for the test. The first
 * test needs every TextEnum value in all four languages, with format strings that take their
 * arguments. The second test pins the indexer's rules: a missing id gives its enum name, a missing
 * language throws, and a duplicate language keeps the last text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DorsaRex;
using Xunit;

namespace RalnoVo.Tests
{
    public class TextsTests
    {
        /// <summary>
        /// Each language every shipped text must have, checked both for presence and for the use of
        /// format arguments.
        /// </summary>
        static readonly string[] Languages = { "en-US", "nl-NL", "de-DE", "fr-FR" };

        [Fact]
        public void ShippedFileHasEveryTextInEveryLanguage()
        {
            // The shipped soldarex.xml is read from beside the test assembly.
            Texts texts = Texts.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "soldarex.xml"));

            foreach (TextEnum id in Enum.GetValues(typeof(TextEnum)))
            {
                Assert.True(texts.ContainsKey(id), id + " missing");
                foreach (string lang in Languages)
                    Assert.False(string.IsNullOrWhiteSpace(texts[id, lang]), id + "/" + lang);
            }
            // One known translation is pinned, so texts that are merely non-blank but wrong still
            // fail.
            Assert.Equal("Zoeken", texts[TextEnum.SearchButton, "nl-NL"]);

            foreach (string lang in Languages)
            {
                // string.Format throws if a translation uses a placeholder index past the
                // arguments, and Contains fails if it drops one, so each language must use the URL
                // and both numbers, here 2 and 7.
                Assert.Contains("http://x", string.Format(texts[TextEnum.ServerNotConnectedString, lang], "http://x"));
                string images = string.Format(texts[TextEnum.ImagesString, lang], 2, 7);
                Assert.Contains("2", images);
                Assert.Contains("7", images);
            }
        }

        [Fact]
        public void IndexerFallsBackOnlyForUnknownIdAndKeepsLastLanguage()
        {
            string file = Path.GetTempFileName();
            try
            {
                // The file has only SearchButton, with two English texts for it and no other
                // language.
                File.WriteAllText(file,
                    "<translationsList><translation name=\"SearchButton\">" +
                    "<text language=\"en-US\">first</text><text language=\"en-US\">last</text>" +
                    "</translation></translationsList>");
                Texts texts = Texts.Load(file);

                // An id absent from the file gives back its enum name instead of failing.
                Assert.Equal("OKButton", texts[TextEnum.OKButton, "en-US"]);
                // A known id in an unknown language is not covered by the fallback and throws.
                Assert.Throws<KeyNotFoundException>(() => texts[TextEnum.SearchButton, "nl-NL"]);
                Assert.Equal("last", texts[TextEnum.SearchButton, "en-US"]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
