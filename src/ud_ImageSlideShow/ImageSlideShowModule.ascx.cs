/*
 * Renders an image carousel for one module. On Load, the steps run in a fixed order: LoadSettings
 * builds the configuration and the optional list of module IDs, then SetupScript emits
 * per-instance JavaScript, then PopulateLabels sets the edit link and skin class, then
 * PopulateControls binds images and copies settings onto the Carousel control. LoadSettings must
 * run first because every later step reads config and listModuleId. Images come from this module,
 * or from the modules listed in ModuleLoader when NoInvidualModule is set.
 */
using System;
using System.Web;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.Xsl;
using System.Xml.XPath;
using log4net;
using mojoPortal.Business;
using mojoPortal.Web.UI;
using mojoPortal.Web.Controls;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using ud_ImageSlideShow.Data;
using ud_ImageSlideShow;
using Resources;
using ud_Utilities;

namespace ud_ImageSlideShow
{
    public class ImageSlideShowModule : SiteModuleControl
    {
        /// <summary>
        /// Holds defaults until LoadSettings replaces it with one built from the module's Settings.
        /// </summary>
        private ImageSlideShowConfiguration config = new ImageSlideShowConfiguration();
        private readonly DBImageSlideShow repository = new DBImageSlideShow();
        /// <summary>
        /// Stays null unless LoadSettings finds a non-empty ModuleLoader value.
        /// </summary>
        private string[] listModuleId;
        protected ModulePanel pnlContainer;
        protected mojoPanel mp1;
        protected CornerRounderTop ctop1;
        protected Panel pnlWrapper;
        protected ModuleTitleControlCustom Title1;
        protected mojoPanel MojoPanel1;
        protected Panel pnlImgWrapper;
        protected Carousel carousel;
        protected HtmlGenericControl uljcarousel;
        protected Repeater rptItems;
        protected CornerRounderBottom cbottom1;

        #region OnInit

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            this.Load += new EventHandler(this.PageLoad);
            // With view state off, every request, postbacks included, rebuilds the controls from
            // settings and the repository.
            this.EnableViewState = false;
        }

        #endregion

        #region Bind

        protected virtual void PageLoad(object sender, EventArgs e)
        {
            LoadSettings();
            SetupScript();
            PopulateLabels();
            PopulateControls();

        }

        /// <summary>
        /// Sets up the script required for the effects
        /// </summary>
        private void SetupScript()
        {
            StringBuilder script = new StringBuilder();
            script.Append("<script type='text/javascript'>");

            // The setting name becomes a function prefix; for example, "slideIn" yields
            // slideInBeforeAnimation and slideInAfterAnimation. Both return early for the 'init'
            // state and otherwise do nothing.
            if (config.ItemVisibleInCallbackSetting != string.Empty)
            {
                script.Append("function " + config.ItemVisibleInCallbackSetting + "BeforeAnimation(carousel, item, idx, state) {");
                script.Append("if (state == 'init') return;");
                script.Append("};");

                script.Append("function " + config.ItemVisibleInCallbackSetting + "AfterAnimation(carousel, item, idx, state) {");
                script.Append("if (state == 'init') return;");             
                script.Append("};");
            }


            // Every selector is prefixed with ".module" plus the ModuleId, so each carousel
            // instance on a page only touches its own image wrapper.
            if (config.ItemVisibleOutCallbackSetting != string.Empty)
            {

                script.Append("function " + config.ItemVisibleOutCallbackSetting + "BeforeAnimation(carousel, item, idx, state) {");
                script.Append("if (state == 'init') return;");
                // Fades the wrapper to half opacity over 500 ms, swaps in the item's HTML, then
                // fades back to full.
                script.Append("$('.module" + this.ModuleId + " .imgWrapper').animate({opacity: 0.5},500);");
                script.Append("$('.module" + this.ModuleId + " .imgWrapper').html($(item).html());");
                script.Append("$('.module" + this.ModuleId + " .imgWrapper').animate({opacity: 1},500);");
                script.Append("};");

                script.Append("function " + config.ItemVisibleOutCallbackSetting + "AfterAnimation(carousel, item, idx, state) {");
                script.Append("if (state == 'init') return;");
                script.Append("};");

                // On document ready, the wrapper is seeded with the first list item. Clicking any
                // item in .mainscroll shows that item with the same fade. This runs only when an
                // out-callback name is set.
                script.Append("$(document).ready(function(){");
                script.Append("$('.module" + this.ModuleId + " .imgWrapper').html($('.module" + this.ModuleId + " ul li:first').html());");
                script.Append("$('.module" + this.ModuleId + " .mainscroll ul li').click(function(){");
                script.Append("$('.module" + this.ModuleId + " .imgWrapper').animate({opacity: 0.5},500);");
                script.Append("$('.module" + this.ModuleId + " .imgWrapper').html($(this).html());");
                script.Append("$('.module" + this.ModuleId + " .imgWrapper').animate({opacity: 1},500);");
                script.Append("});");
                script.Append("});");
            }
            script.Append("</script>");
            // The key includes the ModuleId, so each instance registers its own script once. The
            // script tags are emitted even when both callback names are empty.
            if (!this.Page.ClientScript.IsStartupScriptRegistered(typeof(Page), "carousel" + this.ModuleId))
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "carousel" + this.ModuleId, script.ToString());
            }
        }

        private void PopulateControls()
        {
            BindImages();

            carousel.Animation = config.AnimationSetting;
            carousel.Auto = config.AutoSetting;
            carousel.Easing = config.EasingSetting;
            carousel.ItemVisibleInCallback = config.ItemVisibleInCallbackSetting;
            carousel.ItemVisibleOutCallback = config.ItemVisibleOutCallbackSetting;
            carousel.Offset = config.OffsetSetting;
            carousel.RightToLeft = config.UseRightToLeftSetting;
            carousel.Scroll = config.ScrollItemSetting;
            carousel.Size = config.SizeSetting;
            carousel.Start = config.StartSetting;
            carousel.Vertical = config.UseVerticalSetting;
            carousel.WrapMode = config.WrapSetting;
        }

        private void BindImages()
        {
            if (listModuleId == null) { listModuleId = new string[] { string.Empty }; }
            // The null guard above means GetAll always receives an array when NoInvidualModule is
            // on but ModuleLoader was empty.
            rptItems.DataSource = config.NoInvidualModule ? repository.GetAll(listModuleId) : repository.GetAll(ModuleId);
            rptItems.DataBind();
        }


        protected virtual void PopulateLabels()
        {
            Title1.EditText = ImageSlideShowResource.ButtonEdit;
            Title1.EditUrl = SiteRoot + "/ImageSlideShow/Admin/ImageSlideShowEdit.aspx";

            pnlImgWrapper.Visible = config.ShowImageWrapSetting;
            // An empty skin name falls back to tango; for example, "ie7" gives the class
            // "jcarousel-skin-ie7".
            uljcarousel.Attributes["class"] = config.CustomCssCarousel != string.Empty ? "jcarousel-skin-" + config.CustomCssCarousel : "jcarousel-skin-tango";
        }


        protected virtual void LoadSettings()
        {
            pnlContainer.ModuleId = ModuleId;

            config = new ImageSlideShowConfiguration(Settings);

            if (!config.CustomCssClass.Equals(string.Empty))
            {
                // Appended after a space so the panel's existing class is kept; for example,
                // "module" becomes "module dark".
                this.pnlContainer.CssClass = this.pnlContainer.CssClass + " " + config.CustomCssClass;
            }

            string moduleList = config.ModuleLoader;
            // Returns early when the list is empty, leaving listModuleId null for BindImages to
            // handle.
            if (moduleList == string.Empty) { return; }
            char[] splitter = { ';' };
            // For example, "12;15" becomes ["12", "15"]. A trailing semicolon would add an empty
            // last entry.
            listModuleId = moduleList.Contains(";") ? moduleList.Split(splitter) : new string[] { moduleList };
        }
        #endregion


    }
}
