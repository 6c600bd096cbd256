using System;

namespace ud_ImageSlideShow.Data
{
    /// <summary>One image of a slide show module.</summary>
    public class ImageSlideShow
    {
        public Guid Guid { get; set; }
        public int ModuleId { get; set; }
        public int CategoryId { get; set; }
        public string Name { get; set; }

        /// <summary>The file name in ImageSlideShowFolder; the larger copy has "_t" before the extension.</summary>
        public string Url { get; set; }

        public string Link { get; set; }
        public string LinkTarget { get; set; }
        public bool IsShow { get; set; }
        public int SortOrder { get; set; }
    }
}
