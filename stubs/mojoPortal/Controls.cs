// Stand-in for the mojoPortal host: the base classes and controls this feature's pages and
// views are built on.
using System;
using System.Collections;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using mojoPortal.Business;

namespace mojoPortal.Web
{
    /// <summary>A feature's view; the host sets the module, its page and its settings before adding it.</summary>
    public class SiteModuleControl : UserControl
    {
        public int ModuleId { get; set; }
        public int PageId { get; set; }
        public Hashtable Settings { get; set; }
        public Module ModuleConfiguration { get; set; }

        public string SiteRoot
        {
            get { return Request.ApplicationPath.TrimEnd('/'); }
        }

        public string ImageSiteRoot
        {
            get { return SiteRoot; }
        }
    }

    public class mojoBasePage : Page
    {
        protected SiteSettings siteSettings;

        public bool AllowSkinOverride { get; set; }

        public string SiteRoot
        {
            get { return Request.ApplicationPath.TrimEnd('/'); }
        }

        public string ImageSiteRoot
        {
            get { return SiteRoot; }
        }

        public string PageTitle
        {
            get { return Title; }
            set { Title = value; }
        }

        protected override void OnPreInit(EventArgs e)
        {
            // This stub always uses site 1, whereas mojoPortal resolves the current site from the
            // request.
            siteSettings = new SiteSettings(1);
            base.OnPreInit(e);
        }

        /// <summary>The stand-in has no side columns to load.</summary>
        protected void LoadSideContent(bool showLeft, bool showRight, bool showTop, bool showBottom, int centerPercent)
        {
        }
    }
}

namespace mojoPortal.Web.UI
{
    /// <summary>A control the module settings page loads to edit one setting.</summary>
    public interface ISettingControl
    {
        string GetValue();
        void SetValue(string val);
    }

    /// <summary>The module's outer panel; its class starts with module&lt;ModuleId&gt;.</summary>
    public class ModulePanel : Panel
    {
        public int ModuleId { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            CssClass = ("module" + ModuleId.ToString(CultureInfo.InvariantCulture) + " " + CssClass).Trim();
        }
    }

    public class mojoPanel : Panel
    {
    }

    public class mojoButton : Button
    {
    }

    public class mojoLabel : Label
    {
    }

    /// <summary>The module's title, with a link to EditUrl?pageid=..&amp;mid=.. where EditUrl is set.</summary>
    public class ModuleTitleControlCustom : Control
    {
        public string EditText { get; set; }
        public string EditUrl { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            Control parent = Parent;
            while (!(parent is SiteModuleControl))
            {
                parent = parent.Parent;
            }
            SiteModuleControl module = (SiteModuleControl)parent;
            writer.Write("<h2 class=\"moduletitle\">" + module.ModuleConfiguration.ModuleTitle);
            if (!string.IsNullOrEmpty(EditUrl))
            {
                writer.Write(" <a class=\"ModuleEditLink\" href=\"" + EditUrl + "?pageid=" + module.PageId + "&amp;mid=" + module.ModuleId + "\">" + EditText + "</a>");
            }
            writer.Write("</h2>");
        }
    }

    /// <summary>Renders its content, then one script that hands its options to jCarousel.</summary>
    public class Carousel : Panel
    {
        public int Animation { get; set; }
        public int Auto { get; set; }
        public string Easing { get; set; }
        public string ItemVisibleInCallback { get; set; }
        public string ItemVisibleOutCallback { get; set; }
        public int Offset { get; set; }
        public bool RightToLeft { get; set; }
        public int Scroll { get; set; }
        public int Size { get; set; }
        public int Start { get; set; }
        public bool Vertical { get; set; }
        public string WrapMode { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.ClientScript.RegisterClientScriptInclude(typeof(Page), "jcarousel", ResolveUrl("~/ClientScript/jqmojo/jquery.jcarousel.min.js"));
        }

        private static string Callback(string option, string prefix)
        {
            return string.IsNullOrEmpty(prefix) ? string.Empty
                : "," + option + ":{onBeforeAnimation:" + prefix + "BeforeAnimation,onAfterAnimation:" + prefix + "AfterAnimation}";
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            writer.Write(string.Format(CultureInfo.InvariantCulture,
                "<script type='text/javascript'>$(function(){{$('#{0}').jcarousel({{vertical:{1},rtl:{2},start:{3},offset:{4},size:{5},scroll:{6},animation:{7},easing:'{8}',auto:{9},wrap:'{10}'{11}{12}}});}});</script>",
                ClientID, Vertical ? "true" : "false", RightToLeft ? "true" : "false", Start, Offset, Size, Scroll, Animation, Easing, Auto, WrapMode,
                Callback("itemVisibleInCallback", ItemVisibleInCallback), Callback("itemVisibleOutCallback", ItemVisibleOutCallback)));
        }
    }
}

namespace mojoPortal.Web.Controls
{
    /// <summary>Rounded corner markup of the host's skins; the stand-in renders none.</summary>
    public class CornerRounderTop : Control
    {
    }

    public class CornerRounderBottom : Control
    {
    }

    public class mojoGridView : GridView
    {
    }

    public class SiteLabel : Label
    {
    }
}
