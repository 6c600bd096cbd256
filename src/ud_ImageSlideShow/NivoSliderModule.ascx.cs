/*
 * Renders the same image data as ImageSlideShowModule through the jQuery Nivo Slider plugin
 * instead of a carousel. On Load, the steps run in order: LoadSettings builds the configuration
 * and the optional module ID list, SetupCss adds the plugin's stylesheets to the page head,
 * SetupScript registers the plugin file and its start-up call, PopulateLabels sets the edit link,
 * and PopulateControls binds the images. Of the configuration, only CustomCssClass,
 * NoInvidualModule and ModuleLoader affect this control. Every slider option is fixed in the
 * generated script.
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
using ud_ImageSlideShow;
using ud_ImageSlideShow.Data;
using ud_ImageSlider.UI;
using Resources;
using ud_Utilities;

namespace ud_ImageSlideShow
{
    public class NivoSliderModule : SiteModuleControl
    {

        /// <summary>
        /// Holds defaults until LoadSettings rebuilds it from the module's Settings.
        /// </summary>
        private ImageSlideShowConfiguration config = new ImageSlideShowConfiguration();
        private readonly DBImageSlideShow repository = new DBImageSlideShow();
        /// <summary>
        /// Remains null unless ModuleLoader lists module IDs.
        /// </summary>
        private string[] listModuleId;
        protected ModulePanel pnlContainer;
        protected mojoPanel mp1;
        protected CornerRounderTop ctop1;
        protected Panel pnlWrapper;
        protected ModuleTitleControlCustom Title1;
        protected mojoPanel MojoPanel1;
        protected Repeater rptItems;
        protected CornerRounderBottom cbottom1;

        #region OnInit

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            this.Load += new EventHandler(this.PageLoad);
            // View state is off, so every request rebinds from settings and the repository.
            this.EnableViewState = false;
        }

        #endregion

        #region Bind

        protected virtual void PageLoad(object sender, EventArgs e)
        {
            LoadSettings();
            SetupCss();
            SetupScript();
            PopulateLabels();
            PopulateControls();
        }

        /// <summary>
        /// Adds two stylesheet links with no check for existing ones, so each instance on a page
        /// adds its own pair.
        /// </summary>
        private void SetupCss()
        {
            HtmlLink nivoStyleCss = new HtmlLink();
            nivoStyleCss.Href = ImageSiteRoot + "/Data/style/nivoslider/nivo-slider.css";
            nivoStyleCss.Attributes.Add("type", "text/css");
            nivoStyleCss.Attributes.Add("rel", "stylesheet");
            this.Page.Header.Controls.Add(nivoStyleCss);
            HtmlLink nivoDefaultCss = new HtmlLink();
            nivoDefaultCss.Href = ImageSiteRoot + "/Data/style/nivoslider/nivo/default.css";
            nivoDefaultCss.Attributes.Add("type", "text/css");
            nivoDefaultCss.Attributes.Add("rel", "stylesheet");
            this.Page.Header.Controls.Add(nivoDefaultCss);
        }

        /// <summary>
        /// Sets up the script required for the effects
        /// </summary>
        private void SetupScript()
        {
            StringBuilder script = new StringBuilder();
            script.Append("<script type='text/javascript'>");
            // Targets the single element with id "slider", unlike the per-module class selectors
            // used by the carousel control.
            script.Append("$(document).ready(function(){");
            // With these values, each slide shows for 3000 ms with 500 ms transitions, starting at
            // the first slide. Advancing pauses while hovered, and the effect is chosen at random.
            script.Append("$('#slider').nivoSlider({" +
                          "effect: 'random'," +
                          "slices: 15," +
                          "boxCols: 8," +
                          "boxRows: 4," +
                          "animSpeed: 500," +
                          "pauseTime: 3000," +
                          "startSlide: 0," +
                          "directionNav: true," +
                          "controlNav: true," +
                          "controlNavThumbs: true," +
                          "pauseOnHover: true," +
                          "manualAdvance: false," +
                          "prevText: 'Prev'," +
                          "nextText: 'Next'," + 
                          "randomStart: false," +
                          "beforeChange: function(){}," +
                          "afterChange: function(){}," +
                          "slideshowEnd: function(){}," +
                          "lastSlide: function(){}," +
                          "afterLoad: function(){}" +
                          "});");
            script.Append("});");
            script.Append("</script>");

            // The include is registered once per page. ASP.NET renders includes ahead of startup
            // scripts, so the plugin is defined before the start-up call runs.
            if (!this.Page.ClientScript.IsClientScriptIncludeRegistered(typeof(Page), "nivosliderscript"))
            {
                this.Page.ClientScript.RegisterClientScriptInclude(typeof(Page), "nivosliderscript", ImageSiteRoot + "/ClientScript/jqmojo/jquery.nivo.slider.js");
            }

            // The fixed key means only the first instance on a page registers the start-up call.
            if (!this.Page.ClientScript.IsStartupScriptRegistered(typeof(Page), "nivoslider"))
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "nivoslider", script.ToString());
            }
        }

        private void PopulateControls()
        {
            BindImages();
        }

        private void BindImages()
        {
            // Guarantees GetAll receives an array when NoInvidualModule is on but no module IDs
            // were configured.
            if (listModuleId == null) { listModuleId = new string[] { string.Empty }; }
            rptItems.DataSource = config.NoInvidualModule ? repository.GetAll(listModuleId) : repository.GetAll(ModuleId);
            rptItems.DataBind();
        }


        protected virtual void PopulateLabels()
        {
            Title1.EditText = ImageSlideShowResource.ButtonEdit;
            Title1.EditUrl = SiteRoot + "/ImageSlideShow/Admin/ImageSlideShowEdit.aspx";
        }


        protected virtual void LoadSettings()
        {
            pnlContainer.ModuleId = ModuleId;

            config = new ImageSlideShowConfiguration(Settings);

            if (!config.CustomCssClass.Equals(string.Empty))
            {
                // Appended after a space so the panel keeps its existing class.
                this.pnlContainer.CssClass = this.pnlContainer.CssClass + " " + config.CustomCssClass;
            }

            string moduleList = config.ModuleLoader;
            if (moduleList == string.Empty) { return; }
            char[] splitter = { ';' };
            // For example, "12;15" yields ["12", "15"]; a value without a separator becomes a
            // one-element array.
            listModuleId = moduleList.Contains(";") ? moduleList.Split(splitter) : new string[] { moduleList };
        }

        #endregion
    }
}
