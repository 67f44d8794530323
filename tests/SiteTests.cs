/*
 * Checks, over HTTP only, what the site's start-up routes and Setup page do: extensionless URLs,
 * the view switcher's cookie, settings written to App_Data, and pages with no server logic.
 */
using System.Net;

namespace SCRAP_WEB.Tests;

public class SiteTests
{
    [Fact]
    public void SiteStart_ExtensionlessUrlReachesItsPage_WithPageMethodsProxy()
    {
        string html = Site.Get("Setup");
        // The page-methods proxy points at the .aspx path even when the page was reached without
        // the extension.
        Assert.Contains("PageMethods.set_path(\"/Setup.aspx\")", html);
        Assert.Contains("getdata:function", html);
    }

    [Fact]
    public void ViewSwitcher_ShowsDesktop_AndItsLinkSwitchesToMobile()
    {
        // A client of its own keeps the view cookie that the switch route sets, leaving the shared
        // client without it.
        var client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
            { BaseAddress = Site.Http.BaseAddress };
        string html = client.GetStringAsync("ListItem").Result;
        Assert.Contains("Desktop view", html);
        // Skips the 6 characters of href=" and decodes &amp; in the link's query before the link
        // is followed.
        int href = html.IndexOf("href=\"/SwitchView/", StringComparison.Ordinal) + 6;
        string link = WebUtility.HtmlDecode(html[href..html.IndexOf('"', href)]);

        html = client.GetStringAsync(link).Result;

        Assert.Contains("Mobile view", html);
        Assert.Contains("Switch to Desktop", html);
    }

    [Fact]
    public void Setup_SaveStoresSettingsWithPasswordEncrypted_AndGetDataReadsThemBack()
    {
        // The current settings are read first so that the finally block can put them back.
        string original = Site.Call("Setup", "getdata", new { });
        string[] o = original.Split('|');
        try
        {
            Assert.Equal("", Site.Call("Setup", "save", new { docno = "000500", hostip = "scrap.test", smtp = "mail.local", email = "me@example.com", password = "p@ss", port = "2626" }));

            Assert.Equal("000500|scrap.test|mail.local|me@example.com|p@ss|2626", Site.Call("Setup", "getdata", new { }));
            // The path climbs from the test output directory to the site's src/App_Data.
            string file = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../src/App_Data/Settings.config"));
            Assert.Contains("me@example.com", file);
            // The file holds the email as written but not the password, even though getdata
            // returns the password as it was saved.
            Assert.DoesNotContain("p@ss", file);
        }
        finally
        {
            Site.Call("Setup", "save", new { docno = o[0], hostip = o[1], smtp = o[2], email = o[3], password = o[4], port = o[5] });
        }
    }

    [Fact]
    public void PagesWithoutServerLogic_Open()
    {
        foreach (string page in new[] { "frmDashboard", "FrmRegisterUser", "frmExportData", "ScrapReportShowFieldAll" })
        {
            Assert.Contains("<form", Site.Get(page + ".aspx"));
            // Each page must open both by its .aspx name and without the extension.
            Assert.Contains("<form", Site.Get(page));
        }
    }
}
