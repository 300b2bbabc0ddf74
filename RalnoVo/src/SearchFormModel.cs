/*
 * Holds the search form's state for one database: the chosen database and style sheet, the current
 * result page, a priref cache per row, and the open detail record. Setting DetailResult derives
 * ImageInformation from it. Reset drops the page, detail and prirefs when the database changes.
 */
namespace RalnoVo
{
    class SearchFormModel
    {
        internal UserDatabasePreferences SelectedDatabase;
        internal StyleSheet SelectedStyleSheet;
        internal SearchResult ResultPage;
        SearchResult detailResult;

        internal void Reset()
        {
            ResultPage = null;
            DetailResult = null;
            Prirefs = null;
        }

        /// <summary>
        /// The array length follows Hits, which is 0 without a result page, giving an empty array.
        /// </summary>
        internal void InitializePrirefList()
        {
            Prirefs = new int[Hits];
            for (int i = 0; i < Prirefs.Length; i++)
            {
                Prirefs[i] = 0;
            }
        }

        internal int Hits
        {
            get { return ResultPage == null ? 0 : ResultPage.Hits; }
        }

        internal string ImageField
        {
            get { return SelectedDatabase == null ? null : SelectedDatabase.GetImageField(); }
        }

        internal int CurrentImage { get { return ImageInformation == null ? 0 : ImageInformation.ImageIndex; } }
        internal int ImageCount { get { return ImageInformation == null ? 0 : ImageInformation.ImageCount; } }

        /// <summary>
        /// A null value clears ImageInformation. A record is given a new ImageInfo placed on its
        /// first image, but only when the database names an image field.
        /// </summary>
        internal SearchResult DetailResult
        {
            get { return detailResult; }
            set
            {
                detailResult = value;
                if (detailResult != null)
                {
                    if (!string.IsNullOrEmpty(ImageField))
                    {
                        ImageInformation = new ImageInfo(ImageField, detailResult);
                        ImageInformation.FirstImage();
                    }
                }
                else
                {
                    ImageInformation = null;
                }
            }
        }

        /// <summary>
        /// Null before the first search and after Reset.
        /// </summary>
        internal int[] Prirefs { get; private set; }
        internal ImageInfo ImageInformation { get; private set; }
    }
}
