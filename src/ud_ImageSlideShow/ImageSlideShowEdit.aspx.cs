/*
 * Admin page for one module's slideshow images: lists them in a paged grid and edits, creates or
 * deletes one item. The page, module and item ids come from the query string; an itemid selects
 * the item to edit. Every change ends with a redirect back to this page, so the next GET rebuilds
 * the grid and form from the repository. Uploads are checked for extension and size, then written
 * as two resized copies under a GUID-based name. Replacing or deleting an image also removes the
 * old files on disk. Each edit and delete first checks that the stored item belongs to the module
 * id in the URL.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using mojoPortal.Web.UI;
using mojoPortal.Web.Controls;
using ud_ImageSlideShow.Data;
using ud_Utilities;

namespace ud_ImageSlideShow
{
    public partial class ImageSlideShowEdit : mojoBasePage
    {

        #region Member Variables
        /// <summary>
        /// Replaced by the "mid" query value in LoadSettings; -1 remains only as the parse default.
        /// </summary>
        private int moduleId = -1;
        private int pageId = -1;
        /// <summary>
        /// Starts as an empty instance; BindEdit and the save and delete paths reload it from the
        /// repository when an item id is known.
        /// </summary>
        private ImageSlideShow item = new ImageSlideShow();
        /// <summary>
        /// Guid.Empty means the form is in "new item" mode; a valid itemid in the query string
        /// switches it to edit mode.
        /// </summary>
        private Guid itemGuid = Guid.Empty;
        protected string DeleteLinkText = Resources.ImageSlideShowResource.ButtonDelete;
        protected string EditLinkText = Resources.ImageSlideShowResource.ButtonEdit;
        protected readonly string iconSetPath = ConfigurationManager.AppSettings["IconSetPath"];
        private readonly DBImageSlideShow repository = new DBImageSlideShow();
        #endregion

        #region OnInit

        protected override void OnPreInit(EventArgs e)
        {
            this.AllowSkinOverride = true;
            base.OnPreInit(e);
        }
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            this.Load += new EventHandler(Page_Load);

            btnSave.Click += btnSave_Click;
            gvItems.RowCommand += new GridViewCommandEventHandler(gvItems_RowCommand);
            gvItems.RowDataBound += new GridViewRowEventHandler(gvItems_RowDataBound);
            gvItems.PageIndexChanging += new GridViewPageEventHandler(gvItems_PageIndexChanging);
            btnNew.Click += new EventHandler(btnNew_Click);
            btnDelete.Click += new EventHandler(btnDelete_Click);

            bool showLeftColumn = ConfigHelper.GetBoolProperty("ShowLeftColumnAdmin", false);
            bool showRightColumn = ConfigHelper.GetBoolProperty("ShowRightColumnAdmin", false);
            bool showTopColumn = ConfigHelper.GetBoolProperty("ShowTopColumnAdmin", false);
            bool showBottomColumn = ConfigHelper.GetBoolProperty("ShowBottomColumnAdmin", false);
            int centerColumnPercent = ConfigHelper.GetIntProperty("ShowCenterColumnAdmin", 0);
            LoadSideContent(showLeftColumn, showRightColumn, showTopColumn, showBottomColumn, centerColumnPercent);
        }
        #endregion

        #region Form Events Handler
        private void Page_Load(object sender, EventArgs e)
        {
            // View state is on here so the grid, the target dropdown and the form keep their
            // values across postbacks without rebinding.
            Page.EnableViewState = true;
            LoadSettings();
            PopulateLabels();
            PopulateControls();
        }

        /// <summary>
        /// BindTarget and BindData fill controls only on the first GET; postbacks rely on view
        /// state, and the save and delete handlers redirect afterwards anyway.
        /// </summary>
        private void PopulateControls()
        {
            BindTarget();
            if (!Page.IsPostBack)
            {
                BindData();
            }
            BindEdit();
        }
        private void BindTarget()
        {
            if (Page.IsPostBack)
            {
                return; //already populated
            }
            ListItemCollection items = new ListItemCollection();
            items.Add(new ListItem("Self", "_self"));
            items.Add(new ListItem("New", "_blank"));

            ddlTarget.DataSource = items;
            ddlTarget.DataTextField = "Text";
            ddlTarget.DataValueField = "Value";
            ddlTarget.DataBind();
        }
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (item == null || item.Url == null)
            {
                item = repository.GetOne(itemGuid);
            }
            // The delete is skipped when the item belongs to another module, so an itemid from a
            // different module cannot delete its files or record.
            if (item.ModuleId != moduleId)
            {
                return;
            }
            // The files are removed before the record, because the record's Url is needed to work
            // out both file paths.
            DeleteImageSlideShowFromServer(item.Url);
            repository.Delete(itemGuid);
            Refresh(string.Empty);

        }
        private void btnNew_Click(object sender, EventArgs e)
        {
            Refresh(string.Empty);
        }

        private void BindEdit()
        {
            // Fills the form only on the first GET of an edit URL; on postback the user's typed
            // values must not be overwritten.
            if (Page.IsPostBack || itemGuid == Guid.Empty)
            {
                return;
            }
            item = repository.GetOne(itemGuid);
            if (item == null || item.ModuleId != moduleId)
            {
                return;
            }
            txtName.Text = item.Name;
            txtSortOrder.Text = item.SortOrder.ToString();
            chkIsShow.Checked = item.IsShow;
            txtLink.Text = item.Link;

            ddlTarget.Items.FindByValue(item.LinkTarget).Selected = true;
            divImageSlideShow.Visible = true;
            // The displayed image uses the stored Url, which is the file saved with the thumbnail
            // limits in SaveImageURL.
            this.imgItem.ImageUrl = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["ImageSlideShowFolder"] + item.Url;
            this.imgItem.AlternateText = item.Name;


        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Creates the upload folder on first use so SaveImageURL can write into it.
            string imageSlideShowPath = Server.MapPath("~/" + ConfigurationManager.AppSettings["ImageSlideShowFolder"]);
            if (!Directory.Exists(imageSlideShowPath))
            {
                Directory.CreateDirectory(imageSlideShowPath);
            }
            string error = string.Empty;
            string fileName;
            // A new item requires a file; editing an existing item may keep its current image.
            if (itemGuid == Guid.Empty)
            {
                if (!nifImageSlideShow.HasFile)
                {
                    this.lblImageURLError.Text = Resources.ImageSlideShowResource.NoFileWarning;
                    return;
                }
                if (SaveImageURL(ref error,out fileName))
                {
                    repository.Create(moduleId, 0, txtName.Text, fileName, txtLink.Text, ddlTarget.SelectedValue, chkIsShow.Checked, Convert.ToInt32(txtSortOrder.Text));
                    Refresh(string.Empty);
                }
                else
                {
                    this.lblImageURLError.Visible = true;
                    this.lblImageURLError.Text = error;
                }
            }
            else
            {
                item = repository.GetOne(itemGuid);
                if (item.ModuleId != moduleId)
                {
                    return;
                }

                if (!SaveImageURL(ref error, out fileName))
                {
                    this.lblImageURLError.Visible = true;
                    this.lblImageURLError.Text = error;
                    return;
                }
                // SaveImageURL returns an empty name when no file was chosen, so the stored Url is
                // kept; otherwise the new name replaces it.
                fileName = fileName == string.Empty ? item.Url : fileName;
                repository.Update(itemGuid, 0, txtName.Text, fileName, txtLink.Text, ddlTarget.SelectedValue, chkIsShow.Checked, Convert.ToInt32(txtSortOrder.Text));
                // Cleared before the redirect; Refresh with an empty id sends the user back to the
                // page in "new item" mode.
                itemGuid = Guid.Empty;
                Refresh(string.Empty);
            }
        }

        /// <summary>
        /// Builds the redirect back to this page; an empty itemID omits the itemid parameter, and
        /// any other value opens that item for editing.
        /// </summary>
        private void Refresh(string itemID)
        {
            if (itemID == string.Empty)
            {
                WebUtils.SetupRedirect(this, SiteRoot + "/ImageSlideShow/Admin/ImageSlideShowEdit.aspx?pageid=" + pageId.ToInvariantString() + "&mid=" + moduleId.ToInvariantString());
            }
            else
            {
                WebUtils.SetupRedirect(this, SiteRoot + "/ImageSlideShow/Admin/ImageSlideShowEdit.aspx?pageid=" + pageId.ToInvariantString() + "&mid=" + moduleId.ToInvariantString() + "&itemid=" + itemID);
            }
        }

        private void LoadSettings()
        {
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", true, moduleId);
            itemGuid = WebUtils.ParseGuidFromQueryString("itemid", itemGuid);
        }

        private void BindData()
        {
            List<ImageSlideShow> itemList = repository.GetAll(moduleId);
            gvItems.DataSource = itemList;
            gvItems.DataBind();
            // Paging is switched on only when there are more rows than one page holds; with
            // PageSize 10, 12 items turn it on and 10 leave it off.
            gvItems.AllowPaging = itemList.Count > gvItems.PageSize;
        }

        private void PopulateLabels()
        {
            PageTitle = SiteUtils.FormatPageTitle(siteSettings, Resources.ImageSlideShowResource.ImageSlideShowEditPage);
            lblTitle.Text = Resources.ImageSlideShowResource.ImageSlideShowEditPage;
            btnSave.Text = Resources.ImageSlideShowResource.ButtonSave;
            btnNew.Text = Resources.ImageSlideShowResource.ButtonNew;
            btnDelete.Text = Resources.ImageSlideShowResource.ButtonDelete;

            // Shows the allowed extensions and the size limit in KB as a hint under the upload
            // box; the save paths overwrite this text with an error when one occurs.
            this.lblImageURLError.Text = Resources.ImageSlideShowResource.ImageUrlErrorLabel + ConfigurationManager.AppSettings["AllowedImageSlideShowFileExtensions"]
                + Resources.ImageSlideShowResource.ImageInfoSpliter + Resources.ImageSlideShowResource.ImageUrlErrorLabelFileSize + ConfigurationManager.AppSettings["AllowedImageSlideShowSize"] + " KB";

            this.gvItems.Columns[4].HeaderText = Resources.ImageSlideShowResource.Image;

            UIHelper.DisableButtonAfterClick(
                    this.btnSave,
                    Resources.ImageSlideShowResource.ButtonPleaseWait,
                    Page.ClientScript.GetPostBackEventReference(this.btnSave, string.Empty));

            // The delete button and its confirmation prompt appear only when an existing item is
            // being edited.
            if (itemGuid != Guid.Empty)
            {
                btnDelete.Visible = true;
                ud_Utilities.Utilities.AddConfirmButton(btnDelete, Resources.ImageSlideShowResource.DeleteConfirmWarning);
            }

            this.lblImageURLError.ForeColor = Color.Blue;
        }

        /// <summary>
        /// Returns true with an empty fileName when no file was chosen. On a successful upload,
        /// fileName holds only the GUID name and extension, relative to the slideshow folder. Any
        /// exception becomes error text with a false result.
        /// </summary>
        private bool SaveImageURL(ref string error , out string fileName)
        {
            bool result = false;
            int newWidth = 0;
            int newHeight = 0;
            fileName = string.Empty;
            string tempFile = string.Empty;

            try
            {
                if (nifImageSlideShow.FileName.Length > 0)
                {
                    string fileExtension = Path.GetExtension(nifImageSlideShow.FileName);
                    // Bytes converted to KB for the size check; an upload of 2048 bytes gives 2.0.
                    double sizeOfFile = nifImageSlideShow.ContentLength / 1024.0;

                    //make sure extension is valid
                    if (!ud_Utilities.Utilities.IsValidFileExtension(fileExtension,
                            "AllowedImageSlideShowFileExtensions"))
                    {
                        error = Resources.ImageSlideShowResource.ImageUrlErrorFileExtension;
                        return false;
                    }

                    if (!ud_Utilities.Utilities.IsValidFileSize(sizeOfFile, "AllowedImageSlideShowSize"))
                    {
                        error = Resources.ImageSlideShowResource.ImageUrlErrorFileSize
                            + ConfigurationManager.AppSettings["AllowedImageSlideShowSize"] + " KB";
                        return false;
                    }

                    string path = Server.MapPath("~/" + ConfigurationManager.AppSettings["ImageSlideShowFolder"]);
                    // A new GUID without dashes, upper-cased, gives a 32-character name that does
                    // not depend on the uploaded file's name.
                    string baseFilename = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
                    tempFile = path + baseFilename + "_temp" + fileExtension;
                   
                    // The upload is first moved to a "_temp" file so System.Drawing can read it
                    // from disk; the finally block deletes it.
                    this.nifImageSlideShow.MoveTo(tempFile, Brettle.Web.NeatUpload.MoveToOptions.Overwrite);

                    using (System.Drawing.Image image = System.Drawing.Image.FromFile(tempFile))
                    {
                        int maxImageWidth = Convert.ToInt32(ConfigurationManager.AppSettings["ImageSlideShowMaxWidth"]);
                        int maxImageHeight = Convert.ToInt32(ConfigurationManager.AppSettings["ImageSlideShowMaxHeight"]);
                        int maxImageThumbnailWidth = Convert.ToInt32(ConfigurationManager.AppSettings["ImageSlideShowMaxThumbnailWidth"]);
                        int maxImageThumbnailHeight = Convert.ToInt32(ConfigurationManager.AppSettings["ImageSlideShowMaxThumbnailHeight"]);

                        //Tiêu chuẩn cho ảnh
                        ud_Utilities.Utilities.ResizeImage(ref newWidth, ref newHeight, maxImageWidth, maxImageHeight, image.Width, image.Height);
                        // The copy limited by ImageSlideShowMaxWidth and ImageSlideShowMaxHeight
                        // gets the "_t" suffix, for example ABC_t.jpg.
                        fileName = path + baseFilename + "_t" + fileExtension;
                        // This code treats a newHeight of 0 as "no resize needed" and saves the
                        // image at its original size.
                        if (newHeight != 0)
                        {
                            using (Bitmap bmp = new Bitmap(image, newWidth, newHeight))
                            {
                                bmp.Save(fileName, image.RawFormat);
                            }
                        }
                        else //không resize
                        {
                            using (Bitmap bmp = new Bitmap(image, image.Width, image.Height))
                            {
                                bmp.Save(fileName, image.RawFormat);
                            }
                        }

                        //Tiêu chuẩn cho ảnh con (thumbnail)
                        ud_Utilities.Utilities.ResizeImage(ref newWidth, ref newHeight, maxImageThumbnailWidth, maxImageThumbnailHeight, image.Width, image.Height);
                        // The copy limited by the thumbnail width and height gets the plain name,
                        // for example ABC.jpg; this is the name stored as Url.
                        fileName = path + baseFilename  + fileExtension;
                        if (newHeight != 0)
                        {
                            using (Bitmap bmp = new Bitmap(image, newWidth, newHeight))
                            {
                                bmp.Save(fileName, image.RawFormat);
                            }
                        }
                        else  //không resize
                        {
                            using (Bitmap bmp = new Bitmap(image, image.Width, image.Height))
                            {
                                bmp.Save(fileName, image.RawFormat);
                            }
                        }
                    }

                    fileName = baseFilename + fileExtension;
                    // The old files are removed only after both new copies are written; on the
                    // update path item was loaded by GetOne before this call.
                    if (item.Url != null)
                    {
                        DeleteImageSlideShowFromServer(item.Url);
                    }
                    result = true;
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            finally
            {
                // Runs on success, validation failure and exception alike, so the temp file never
                // remains.
                if (System.IO.File.Exists(tempFile))
                {
                    System.IO.File.Delete(tempFile);
                }
            }
            return result;
        }

        private void DeleteImageSlideShowFromServer(string imageURL)
        {
            // Builds the physical path from the stored Url and converts forward slashes to
            // backslashes.
            string imageFileName = Request.PhysicalApplicationPath + ConfigurationManager.AppSettings["ImageSlideShowFolder"] + imageURL;
            imageFileName = imageFileName.Replace("/", "\\");

            // Inserts "_t" before the last dot to find the companion file; "…\ABC.jpg" also
            // removes "…\ABC_t.jpg".
            string thumbnailFileName = imageFileName.Substring(0,
                imageFileName.LastIndexOf(".")) + "_t" + imageFileName.Substring(imageFileName.LastIndexOf("."));

            if (System.IO.File.Exists(thumbnailFileName))
            {
                System.IO.File.Delete(thumbnailFileName);
            }

            if (System.IO.File.Exists(imageFileName))
            {
                System.IO.File.Delete(imageFileName);
            }
        }

        private void gvItems_RowCommand(Object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("EditItem"))
            {
                // Edit is done by redirecting with the item id, so BindEdit fills the form on a
                // fresh GET.
                itemGuid = new Guid(e.CommandArgument.ToString());
                Refresh(itemGuid.ToString());
            }
            else if (e.CommandName.Equals("DeleteItem"))
            {
                itemGuid = new Guid(e.CommandArgument.ToString());

                if (item.Url == null)
                {
                    item = repository.GetOne(itemGuid);
                }
                // As with the delete button, only items of the current module are removed.
                if (item.ModuleId != moduleId)
                {
                    return;
                }
                DeleteImageSlideShowFromServer(item.Url);
                repository.Delete(itemGuid);
                // Redirecting to the same URL reloads the grid, which BindData skips on postback.
                WebUtils.SetupRedirect(this, Request.RawUrl);
            }
        }
        private void gvItems_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // BindData runs again here because postbacks do not rebind the grid.
            this.gvItems.PageIndex = e.NewPageIndex;
            BindData();
        }
        private void gvItems_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                ImageButton ibtnDelete = e.Row.FindControl("ibtnDelete") as ImageButton;
                // Each data row's delete image button gets the same confirmation prompt as the
                // main delete button.
                ud_Utilities.Utilities.AddConfirmButton(ibtnDelete, Resources.ImageSlideShowResource.DeleteConfirmWarning);
            }
        }

        protected override void OnError(EventArgs e)
        {
            Exception ex = Server.GetLastError();

            // Only a NullReferenceException on a postback whose stack trace mentions "Recaptcha"
            // is cleared and answered with a redirect to the same URL; all other errors pass
            // through unchanged.
            if ((ex != null) && (ex is NullReferenceException) && (Page.IsPostBack))
            {
                if (ex.StackTrace.Contains("Recaptcha"))
                {
                    Server.ClearError();
                    WebUtils.SetupRedirect(this, Request.RawUrl);
                }

            }

        }
        #endregion
    }
}
