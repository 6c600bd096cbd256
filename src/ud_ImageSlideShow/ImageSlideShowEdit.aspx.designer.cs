namespace ud_ImageSlideShow
{
    public partial class ImageSlideShowEdit
    {
        protected global::mojoPortal.Web.UI.mojoPanel mp1;
        protected global::mojoPortal.Web.Controls.CornerRounderTop ctop1;
        protected global::System.Web.UI.WebControls.Panel pnlWrapper;
        protected global::System.Web.UI.WebControls.Label lblTitle;
        protected global::mojoPortal.Web.UI.mojoPanel MojoPanel1;
        protected global::mojoPortal.Web.Controls.mojoGridView gvItems;
        protected global::System.Web.UI.WebControls.Panel pnlEdit;
        protected global::mojoPortal.Web.Controls.SiteLabel slblName;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvName;
        protected global::mojoPortal.Web.Controls.SiteLabel lblLink;
        protected global::System.Web.UI.WebControls.TextBox txtLink;
        protected global::mojoPortal.Web.Controls.SiteLabel lblTarget;
        protected global::System.Web.UI.WebControls.DropDownList ddlTarget;
        protected global::mojoPortal.Web.Controls.SiteLabel slblIsShow;
        protected global::System.Web.UI.WebControls.CheckBox chkIsShow;
        protected global::mojoPortal.Web.Controls.SiteLabel slblSortOrder;
        protected global::System.Web.UI.WebControls.TextBox txtSortOrder;
        protected global::mojoPortal.Web.Controls.SiteLabel slblImage;
        protected global::Brettle.Web.NeatUpload.InputFile nifImageSlideShow;
        protected global::Brettle.Web.NeatUpload.ProgressBar npbImageSlideShow;
        protected global::System.Web.UI.WebControls.Label lblImageURLError;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divImageSlideShow;
        protected global::System.Web.UI.WebControls.Image imgItem;
        protected global::mojoPortal.Web.UI.mojoButton btnSave;
        protected global::mojoPortal.Web.UI.mojoButton btnNew;
        protected global::mojoPortal.Web.UI.mojoButton btnDelete;
        protected global::mojoPortal.Web.UI.mojoLabel lblError;
        protected global::mojoPortal.Web.Controls.CornerRounderBottom cbottom1;
    }
}
