// Replacement for NeatUpload (outside code, not served by any registry): a file input that
// reads the posted file from the request and moves it where the caller asks.
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Brettle.Web.NeatUpload
{
    public enum MoveToOptions
    {
        None,
        Overwrite
    }

    public class InputFile : WebControl
    {
        private HttpPostedFile PostedFile
        {
            get { return Context.Request.Files[UniqueID]; }
        }

        public bool HasFile
        {
            get { return PostedFile != null && PostedFile.ContentLength > 0; }
        }

        /// <summary>The posted file's name without its folder; empty when no file was posted.</summary>
        public string FileName
        {
            get { return PostedFile == null ? string.Empty : Path.GetFileName(PostedFile.FileName); }
        }

        public int ContentLength
        {
            get { return PostedFile == null ? 0 : PostedFile.ContentLength; }
        }

        public void MoveTo(string path, MoveToOptions options)
        {
            if (options == MoveToOptions.Overwrite && File.Exists(path))
            {
                File.Delete(path);
            }
            PostedFile.SaveAs(path);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.Form.Enctype = "multipart/form-data";
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<input type=\"file\" name=\"" + UniqueID + "\" id=\"" + ClientID + "\" />");
        }
    }

    /// <summary>The upload progress bar; this replacement shows none.</summary>
    public class ProgressBar : Control
    {
    }
}
