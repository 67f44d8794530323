/*
 * Declares fields for a panel, two labels, two image buttons and two buttons, which ASP.NET
 * assigns from markup controls with matching IDs. Page_Load is empty, and this class defines no
 * click handlers.
 */
using AjaxControlToolkit;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace SCRAP_WEB
{
    public class frmExportData : System.Web.UI.Page
    {
        protected Panel Panel1;
        protected Label lblPageName;
        protected ImageButton imb_RDate;
        protected Label lbl_To2;
        protected ImageButton imb_RDate1;
        protected Button btnserch;
        protected Button btnexport;

        protected void Page_Load(object sender, EventArgs e)
        {



        }
    }
}
