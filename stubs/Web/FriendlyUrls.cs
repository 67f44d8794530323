// Stand-in for Microsoft.AspNet.FriendlyUrls, which NuGet does not serve here.
// Only what SCRAP_WEB calls: EnableFriendlyUrls (extensionless URLs reach their .aspx page,
// and the named switch-view route remembers the visitor's view) and IsMobileView.
using System.IO;
using System.Web;
using System.Web.Routing;

namespace Microsoft.AspNet.FriendlyUrls
{
    public static class RouteCollectionExtensions
    {
        internal const string ViewCookie = "FriendlyUrlsView";

        public static void EnableFriendlyUrls(this RouteCollection routes)
        {
            routes.Add("AspNet.FriendlyUrls.SwitchView", new Route("SwitchView/{newView}", new SwitchViewRouteHandler()));
            routes.Add(new ExtensionlessPageRoute());
        }
    }

    // "~/Setup" is served by "~/Setup.aspx" when that page exists.
    class ExtensionlessPageRoute : RouteBase
    {
        public override RouteData GetRouteData(HttpContextBase httpContext)
        {
            string path = httpContext.Request.AppRelativeCurrentExecutionFilePath.TrimEnd('/');
            if (path.Length < 3 || Path.HasExtension(path))
                return null;
            string page = path + ".aspx";
            if (!File.Exists(httpContext.Server.MapPath(page)))
                return null;
            return new RouteData(this, new PageRouteHandler(page, false));
        }

        public override VirtualPathData GetVirtualPath(RequestContext requestContext, RouteValueDictionary values)
        {
            return null;
        }
    }

    // Keeps the chosen view in a cookie and sends the visitor back to ReturnUrl.
    class SwitchViewRouteHandler : IRouteHandler, IHttpHandler
    {
        string newView;

        public IHttpHandler GetHttpHandler(RequestContext requestContext)
        {
            return new SwitchViewRouteHandler { newView = (string)requestContext.RouteData.Values["newView"] };
        }

        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.Cookies.Add(new HttpCookie(RouteCollectionExtensions.ViewCookie, newView) { Path = "/" });
            string returnUrl = context.Request.QueryString["ReturnUrl"];
            context.Response.Redirect(string.IsNullOrEmpty(returnUrl) ? "~/" : returnUrl, false);
        }
    }
}

namespace Microsoft.AspNet.FriendlyUrls.Resolvers
{
    public static class WebFormsFriendlyUrlResolver
    {
        // The view remembered by the switch-view route, else the browser's own kind.
        public static bool IsMobileView(HttpContextBase httpContext)
        {
            HttpCookie view = httpContext.Request.Cookies[RouteCollectionExtensions.ViewCookie];
            if (view != null)
                return view.Value == "Mobile";
            return httpContext.Request.Browser.IsMobileDevice;
        }
    }
}
