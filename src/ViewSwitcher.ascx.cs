/*
 * User control that finds out whether the request is in the mobile or desktop view and builds a
 * link to the other one. On load it sets CurrentView and AlternateView as opposites. It hides
 * itself when the FriendlyUrls switch-view route is not registered, and otherwise builds SwitchUrl
 * from that route.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.AspNet.FriendlyUrls.Resolvers;

namespace SCRAP_WEB
{
    public partial class ViewSwitcher : System.Web.UI.UserControl
    {
        protected string CurrentView { get; private set; }
        protected string AlternateView { get; private set; }
        protected string SwitchUrl { get; private set; }
        protected void Page_Load(object sender, EventArgs e)
        {
            var view = WebFormsFriendlyUrlResolver.IsMobileView(new HttpContextWrapper(Context));
            CurrentView = view ? "Mobile" : "Desktop";
            AlternateView = view ? "Desktop" : "Mobile";

            var routeName = "AspNet.FriendlyUrls.SwitchView";
            var switchViewLink = System.Web.Routing.RouteTable.Routes[routeName];

            // With no route registered there is no URL to build, so the control is hidden and
            // SwitchUrl stays null.
            if (switchViewLink == null)
                Visible = false;
            else
            {
                // For a desktop request newView is "Mobile"; the raw URL is encoded so its own
                // query string stays inside the ReturnUrl value.
                var url = GetRouteUrl(routeName, new { newView = AlternateView });
                // Append the return URL to return to the current page
                url = url + "?ReturnUrl=" + HttpUtility.UrlEncode(Request.RawUrl);
                SwitchUrl = url;
            }
        }
    }
}
