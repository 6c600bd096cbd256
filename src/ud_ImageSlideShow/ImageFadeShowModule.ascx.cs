/*
 * Renders a module's slideshow images as a carousel, with an optional large image area above it.
 * On each load it first reads the module settings into config and the optional module id list. It
 * then registers an inline jQuery script, sets the labels and skin class, binds the image repeater
 * and copies the carousel options from config. Settings must load first, because every later step
 * reads the config that LoadSettings replaces.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using mojoPortal.Web;
using mojoPortal.Web.UI;
using mojoPortal.Web.Framework;
using mojoPortal.Web.Controls;
using ud_ImageSlideShow.Data;
using System.Text;
using System.Web.UI.HtmlControls;

namespace ud_ImageSlideShow
{
    public partial class ImageFadeShowModule : SiteModuleControl
    {
        #region Properties
        /// <summary>
        /// Default instance only until LoadSettings replaces it with one built from the module's
        /// settings.
        /// </summary>
        private ImageSlideShowConfiguration config = new ImageSlideShowConfiguration();
        private readonly DBImageSlideShow repository = new DBImageSlideShow();
        /// <summary>
        /// Stays null unless the ModuleLoader setting is non-empty; BindImages replaces null with a
        /// one-element array holding an empty string.
        /// </summary>
        private string[] listModuleId;
        #endregion

        #region OnInit
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            this.Load += new EventHandler(PageLoad);
            // View state is off, so PageLoad rebuilds the script, labels and bound data on every
            // request, postbacks included.
            this.EnableViewState = false;
        }
        #endregion

        #region Form Events Handler
        protected virtual void PageLoad(object sender, EventArgs e)
        {
            LoadSettings();
            SetupScript();
            PopulateLabels();
            PopulateControls();
        }

        /// <summary>
        /// Builds one script block whose function names start with the configured callback
        /// prefixes, the same values PopulateControls hands to the carousel.
        /// </summary>
        private void SetupScript() 
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<script type='text/javascript'>");

            // For the "in" prefix, both generated functions only return; they do nothing in any
            // state.
            if (config.ItemVisibleInCallbackSetting != string.Empty)
            {
                sb.Append("function " + config.ItemVisibleInCallbackSetting + "BeforeAnimation(carousel, item, idx, state) {");
                sb.Append("if (state == 'init') return;");
                sb.Append("};");
                sb.Append("function " + config.ItemVisibleInCallbackSetting + "AfterAnimation(carousel, item, idx, state) {");
                sb.Append("if (state == 'init') return;");
                sb.Append("};");
            }
            // For the "out" prefix, the BeforeAnimation function fades the .imgWrapper area to
            // half opacity, copies the outgoing item's HTML into it and fades it back in 500 ms.
            if (config.ItemVisibleOutCallbackSetting != string.Empty)
            {
                sb.Append("function " + config.ItemVisibleOutCallbackSetting + "BeforeAnimation(carousel, item, idx, state) {");
                sb.Append("if (state == 'init') return;");
                // Each selector is scoped with ".module" plus the module id, so two slideshows on
                // one page only touch their own wrapper.
                sb.Append("$('.module" + base.ModuleId + " .imgWrapper').animate({opacity: 0.5},500);");
                sb.Append("$('.module" + base.ModuleId + " .imgWrapper').html($(item).html());");
                sb.Append("$('.module" + base.ModuleId + " .imgWrapper').animate({opacity: 1},500);");
                sb.Append("};");
                sb.Append("function " + config.ItemVisibleOutCallbackSetting + "AfterAnimation(carousel, item, idx, state) {");
                sb.Append("if (state == 'init') return;");
                sb.Append("};");

                // On page ready, the wrapper shows the first list item, and clicking any carousel
                // item copies that item into the wrapper with the same fade.
                sb.Append("$(document).ready(function(){");
                sb.Append("$('.module" + base.ModuleId + " .imgWrapper').html($('.module" + base.ModuleId + " ul li:first').html());");
                sb.Append("$('.module" + base.ModuleId + " .mainscroll ul li').click(function(){");
                sb.Append("$('.module" + base.ModuleId + " .imgWrapper').animate({opacity: 0.5},500);");
                sb.Append("$('.module" + base.ModuleId + " .imgWrapper').html($(this).html());");
                sb.Append("$('.module" + base.ModuleId + " .imgWrapper').animate({opacity: 1},500);");
                sb.Append("});");
                sb.Append("});");
            }




            sb.Append("</script>");

            // The key includes the module id, so each module instance registers its own script
            // only once per page.
            if (!Page.ClientScript.IsStartupScriptRegistered(typeof(Page), "carousel" + base.ModuleId))
            {
                Page.ClientScript.RegisterStartupScript(typeof(Page), "carousel" + base.ModuleId, sb.ToString());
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
            // With no module list configured, the multi-module query gets a single empty string
            // instead of null.
            if (listModuleId == null)
                listModuleId = new string[] {string.Empty};
            // NoInvidualModule switches the source from this module's own images to images of
            // every module id listed in ModuleLoader.
            rptItems.DataSource = config.NoInvidualModule ? repository.GetAll(listModuleId) : repository.GetAll(base.ModuleId);
            rptItems.DataBind();
        }

        protected virtual void PopulateLabels()
        {
            Title1.EditText = Resources.ImageSlideShowResource.ButtonEdit;
            Title1.EditUrl = SiteRoot + "/ImageSlideShow/Admin/ImageSlideShowEdit.aspx";
            pnlImgWrapper.Visible = config.ShowImageWrapSetting;
            // With no custom skin set, the class falls back to "jcarousel-skin-tango"; with "dark"
            // it becomes "jcarousel-skin-dark".
            uljcarousel.Attributes["class"] = config.CustomCssCarousel != string.Empty ? "jcarousel-skin-" + config.CustomCssCarousel : "jcarousel-skin-tango";
        }
        #endregion

        #region Load Settings
        protected virtual void LoadSettings()
        {
            pnlContainer.ModuleId = base.ModuleId;

            config = new ImageSlideShowConfiguration (base.Settings);

            if (!config.CustomCssClass.Equals(string.Empty))
            {
                pnlContainer.CssClass += " " + config.CustomCssClass;
            }

            string moduleList = config.ModuleLoader;
            if (moduleList == string.Empty)
                return;
            char[] splitter = { ';' };

            // A semicolon-separated list such as "12;15" becomes {"12","15"}, and a single value
            // such as "12" becomes a one-element array.
            listModuleId = !moduleList.Contains(";") ? new string[] {moduleList} : moduleList.Split(splitter);

        }

        #endregion
    }
}
