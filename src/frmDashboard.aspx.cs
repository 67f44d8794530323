/*
 * Page class whose only member is an empty Page_Load, so a request runs no logic defined in this
 * class.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Script.Services;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Net.Mail;

namespace SCRAP_WEB
{
    public class frmDashboard : System.Web.UI.Page
    {
        
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
