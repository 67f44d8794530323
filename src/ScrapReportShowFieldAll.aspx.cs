/*
 * Code-behind for a page whose load handler does nothing, so it shows only its declared controls.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Services;


namespace SCRAP_WEB
{
    public partial class ScrapReportShowFieldAll : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {


        }
    }
}
