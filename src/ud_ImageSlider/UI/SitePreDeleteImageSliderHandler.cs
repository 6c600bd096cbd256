using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using log4net;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;



namespace ud_ImageSlider.UI
{
    /// <summary>
    /// Site deletion hook; nothing is done here before the site's records are removed.
    /// </summary>
    public class SitePreDeleteImageSliderHandler : SitePreDeleteHandlerProvider
    {
        /// <summary>
        /// This method is called prior to deleting a site.  At this point, all the child database records
        /// should still exist so if you need to do any processing of those records prior to their deletion
        /// this is the place to do it.
        /// After this method has been called, the sites child records will be deleted, then the site record itself
        /// will be deleted.
        /// </summary>
        /// <param name="siteId">The siteId.</param>
        public override void DeleteSiteContent(int siteId)
        {
           
        }
    }
}
