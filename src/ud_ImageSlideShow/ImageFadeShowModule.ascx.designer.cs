namespace ud_ImageSlideShow
{
    public partial class ImageFadeShowModule
    {
        protected global::mojoPortal.Web.UI.ModulePanel pnlContainer;
        protected global::mojoPortal.Web.UI.mojoPanel mp1;
        protected global::mojoPortal.Web.Controls.CornerRounderTop ctop1;
        protected global::System.Web.UI.WebControls.Panel pnlWrapper;
        protected global::mojoPortal.Web.UI.ModuleTitleControlCustom Title1;
        protected global::mojoPortal.Web.UI.mojoPanel MojoPanel1;
        protected global::System.Web.UI.WebControls.Panel pnlImgWrapper;
        protected global::mojoPortal.Web.UI.Carousel carousel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl uljcarousel;
        protected global::System.Web.UI.WebControls.Repeater rptItems;
        protected global::mojoPortal.Web.Controls.CornerRounderBottom cbottom1;
    }
}
