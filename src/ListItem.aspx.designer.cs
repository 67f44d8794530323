namespace SCRAP_WEB
{
    public partial class ListItem
    {
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.Label lblPageName;
        protected global::System.Web.UI.WebControls.Label lbl_docno;
        protected global::System.Web.UI.WebControls.TextBox txt_docno;
        protected global::AjaxControlToolkit.AutoCompleteExtender ac_docno;
        protected global::System.Web.UI.WebControls.ImageButton imb_RDate;
        protected global::System.Web.UI.WebControls.Label lbl_To2;
        protected global::System.Web.UI.WebControls.ImageButton imb_RDate1;
        protected global::System.Web.UI.WebControls.Label lbl_section;
        protected global::System.Web.UI.WebControls.DropDownList ddl_section;
        protected global::System.Web.UI.WebControls.Button btnserch;
        protected global::System.Web.UI.WebControls.Label lblcontrol;
        protected global::System.Web.UI.WebControls.Label seqno;
        protected global::System.Web.UI.WebControls.Label docno;
        protected global::System.Web.UI.WebControls.Label date;
        protected global::System.Web.UI.WebControls.Label section;
        protected global::System.Web.UI.WebControls.Label shop;
        protected global::System.Web.UI.WebControls.Label scraptype;
        protected global::System.Web.UI.WebControls.Label ngfrom;
        protected global::System.Web.UI.WebControls.Label status;
        protected global::System.Web.UI.WebControls.Label remark;
        protected global::System.Web.UI.WebControls.Button imgview_0;
        protected global::System.Web.UI.WebControls.Button imgreport_0;
        protected global::System.Web.UI.WebControls.ImageButton imgdel_0;
        protected global::System.Web.UI.WebControls.Label txt_SeqNo_0;
        protected global::System.Web.UI.WebControls.Label txt_DocNo_0;
        protected global::System.Web.UI.WebControls.Label txt_DocDate_0;
        protected global::System.Web.UI.WebControls.Label txt_Section_0;
        protected global::System.Web.UI.WebControls.Label txt_Shop_0;
        protected global::System.Web.UI.WebControls.Label txt_ScrapType_0;
        protected global::System.Web.UI.WebControls.Label txt_NGFrom_0;
        protected global::System.Web.UI.WebControls.Label txt_DocStatus_0;
        protected global::System.Web.UI.WebControls.Label txt_Remark_0;
    }
}
