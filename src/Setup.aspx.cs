/*
 * Two page methods store and reload a set of six settings through clsControlUI. save writes each
 * value under a fixed key, with the password first passed through clsControlUI.encriptpassword
 * together with the email. getdata reads the same keys back, passes the stored password through
 * clsControlUI.decriptpassword with the stored email, and returns everything as one '|'-joined
 * string. Page_Load does nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Services;


namespace SCRAP_WEB
{
    public partial class Setup : System.Web.UI.Page
    {
        [System.Web.Services.WebMethod]
        public static string save(string docno,string hostip,string smtp, string email,string password,string port)
        {
            string strReturn = string.Empty;

           
            // The email goes into the encryption along with the password, and getdata uses the
            // stored email to decrypt, so both must be written together.
            string encryptedpassword = clsControlUI.encriptpassword(email, password);
           
            //write
            clsControlUI.WriteSetting("docno", docno);
            // save always returns an empty string, whatever the writes do.
            clsControlUI.WriteSetting("hostip", hostip);
            clsControlUI.WriteSetting("smtp", smtp);
            clsControlUI.WriteSetting("email", email);
            clsControlUI.WriteSetting("password", encryptedpassword);
            clsControlUI.WriteSetting("port", port);
            return strReturn;
        }
        [System.Web.Services.WebMethod]
        public static string getdata()
        {
            // These keys must match the ones save writes; the "smtp" value is read into
            // emailserver.
            String docno = clsControlUI.GetXML("docno");
            String hostip = clsControlUI.GetXML("hostip");
            String emailserver = clsControlUI.GetXML("smtp");
            String email = clsControlUI.GetXML("email");
            String encryptedpassword = clsControlUI.GetXML("password");
            String port = clsControlUI.GetXML("port");
            String repass = clsControlUI.decriptpassword(email, encryptedpassword);
            // The fields come back in a fixed order, docno|hostip|smtp|email|password|port, so
            // values A to F give "A|B|C|D|E|F".
            return docno + '|' + hostip + '|' + emailserver + '|'+ email +'|'+repass+'|'+port;
        }
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
