// Stand-in for the mojoPortal host: the helpers this feature calls.
using System;
using System.Collections;
using System.Configuration;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using mojoPortal.Business;

namespace mojoPortal.Web.Framework
{
    public static class WebUtils
    {
        public static bool ParseBoolFromHashtable(Hashtable settings, string key, bool defaultValue)
        {
            bool result;
            return settings.Contains(key) && bool.TryParse(settings[key].ToString(), out result) ? result : defaultValue;
        }

        public static int ParseInt32FromHashtable(Hashtable settings, string key, int defaultValue)
        {
            int result;
            return settings.Contains(key) && int.TryParse(settings[key].ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static int ParseInt32FromQueryString(string name, int defaultValue)
        {
            int result;
            return int.TryParse(HttpContext.Current.Request.QueryString[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        /// <summary>The stand-in reads the value the same way whatever the flag.</summary>
        public static int ParseInt32FromQueryString(string name, bool flag, int defaultValue)
        {
            return ParseInt32FromQueryString(name, defaultValue);
        }

        public static Guid ParseGuidFromQueryString(string name, Guid defaultValue)
        {
            Guid result;
            return Guid.TryParse(HttpContext.Current.Request.QueryString[name], out result) ? result : defaultValue;
        }

        /// <summary>Answers the request with a redirect to the url and skips the rest of its pipeline.</summary>
        public static void SetupRedirect(Control control, string url)
        {
            control.Page.Response.Redirect(url, false);
            HttpContext.Current.ApplicationInstance.CompleteRequest();
        }
    }

    public static class ConfigHelper
    {
        public static bool GetBoolProperty(string key, bool defaultValue)
        {
            bool result;
            return bool.TryParse(ConfigurationManager.AppSettings[key], out result) ? result : defaultValue;
        }

        public static int GetIntProperty(string key, int defaultValue)
        {
            int result;
            return int.TryParse(ConfigurationManager.AppSettings[key], out result) ? result : defaultValue;
        }
    }

    public static class IntExtensions
    {
        public static string ToInvariantString(this int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class UIHelper
    {
        /// <summary>On click the button shows the text, is disabled and posts back through the given script.</summary>
        public static void DisableButtonAfterClick(Button button, string text, string postBackScript)
        {
            button.Attributes["onclick"] = "this.value='" + text + "';this.disabled=true;" + postBackScript;
        }
    }
}

namespace mojoPortal.Web
{
    public static class SiteUtils
    {
        public static string FormatPageTitle(SiteSettings siteSettings, string title)
        {
            return siteSettings.SiteName + " - " + title;
        }
    }
}
