namespace RalnoVo
{
    /// <summary>
    /// The images of one detail record: how many the image field holds and which one is current.
    /// ImageIndex is one based, and zero when the record has no image.
    /// </summary>
    class ImageInfo
    {
        private readonly string imageField;

        private readonly SearchResult detail;

        internal ImageInfo(string imageField, SearchResult detail)
        {
            this.imageField = imageField;
            this.detail = detail;
            ImageCount = detail.RepCount(0, imageField);
        }

        internal int ImageCount { get; private set; }

        internal int ImageIndex { get; private set; }

        /// <summary>
        /// The id of the current occurrence of the image field; empty when there is none.
        /// </summary>
        internal string ImageId
        {
            get { return detail[0, imageField, ImageIndex]; }
        }

        internal bool NextPossible
        {
            get { return ImageIndex < ImageCount; }
        }

        internal bool PreviousPossible
        {
            get { return ImageIndex > 1; }
        }

        internal void FirstImage()
        {
            ImageIndex = ImageCount > 0 ? 1 : 0;
        }

        internal void NextImage()
        {
            if (NextPossible)
            {
                ImageIndex++;
            }
        }

        internal void PreviousImage()
        {
            if (PreviousPossible)
            {
                ImageIndex--;
            }
        }
    }
}
