using System;
using System.Linq;
using DorsaRex;
using Microsoft.Office.Core;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Deployment.Application;

namespace RalnoVo
{
    /// <summary>
    /// Obtains texts in the currently selected text file.
    /// </summary>
    public class SoldaRexTexts
    {
        /// <summary>
        /// Loads the texts from the language file and determines the 
        /// language from the supplied Office language id.
        /// </summary>
        public SoldaRexTexts(MsoLanguageID msoLanguageID)
        {
            // CodeBase is a uri; its local path gives the folder on any platform.
            string localLocation = Path.GetDirectoryName(
                                        new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            // Remove the leading file locator ("file:\")
            if (localLocation.StartsWith(fileLocator))
            {
                localLocation = localLocation.Replace(fileLocator, string.Empty);
            }

            string languageFile = localLocation + Path.DirectorySeparatorChar + languageFileName;

            // This should work if the plugin is loaded from a website, rather
            // than locally
            if (!File.Exists(languageFile))
            {
                // Falls back to the ClickOnce data directory when the file is not next to the
                // assembly; this throws if the add-in is not network deployed.
                languageFile = DeploymentDataDirectory()
                                + Path.DirectorySeparatorChar + languageFileName;
            }

            this.texts = Texts.Load(languageFile);
            // The language is set after the texts are loaded and is used for every Text lookup.
            this.Language = IsoLanguage(msoLanguageID);
        }

        /// <summary>
        /// This method returns the text for the requested label.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string Text(TextEnum id)
        {
            return this.texts[id, this.Language];
        }

        /// <summary>
        /// A method of its own, so that a runtime without ClickOnce (Mono) only fails when the
        /// fallback is taken.
        /// </summary>
        private static string DeploymentDataDirectory()
        {
            return ApplicationDeployment.CurrentDeployment.DataDirectory;
        }

        private string IsoLanguage(MsoLanguageID msoLanguageID)
        {
            // Only French, German and Dutch are mapped; every other Office language falls back to
            // en-US.
            switch (msoLanguageID)
            {
                case MsoLanguageID.msoLanguageIDFrench:
                    {
                        return "fr-FR";
                    }
                case MsoLanguageID.msoLanguageIDGerman:
                    {
                        return "de-DE";
                    }
                case MsoLanguageID.msoLanguageIDDutch:
                    {
                        return "nl-NL";
                    }
                default:
                    {
                        return "en-US";
                    }
            }
        }

        public string Language
        {
            get;
            private set;
        }

        private readonly DorsaRex.Texts texts;

        private static readonly string languageFileName = "soldarex.xml";

        private static readonly string fileLocator = @"file:\";
    }
}
