namespace SCRAP_WEB
{
    public partial class _RecordData
    {
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.Label lblPageName;
        protected global::System.Web.UI.WebControls.Label lbl_docno;
        protected global::System.Web.UI.WebControls.TextBox txt_docno;
        protected global::System.Web.UI.WebControls.Label lbl_section;
        protected global::System.Web.UI.WebControls.DropDownList ddl_section;
        protected global::System.Web.UI.WebControls.Label lbl_shop;
        protected global::System.Web.UI.WebControls.TextBox txt_shop;
        protected global::AjaxControlToolkit.AutoCompleteExtender ac_shop;
        protected global::System.Web.UI.WebControls.ImageButton imgRdate;
        protected global::System.Web.UI.WebControls.Button btnnew;
        protected global::System.Web.UI.WebControls.Button btnsave;
        protected global::System.Web.UI.WebControls.Label lbl_scraptype;
        protected global::System.Web.UI.WebControls.DropDownList ddl_scraptype;
        protected global::System.Web.UI.WebControls.Label lbl_ngfrom;
        protected global::System.Web.UI.WebControls.DropDownList ddl_ngfrom;
        protected global::System.Web.UI.WebControls.ImageButton imgadd_0;
        protected global::System.Web.UI.WebControls.ImageButton imgdel_0;
        protected global::System.Web.UI.WebControls.TextBox txt_SeqNo_0;
        protected global::System.Web.UI.WebControls.TextBox txt_ModelCode_0;
        protected global::AjaxControlToolkit.AutoCompleteExtender ac_modelcode_0;
        protected global::System.Web.UI.WebControls.TextBox txt_ModelName_0;
        protected global::System.Web.UI.WebControls.TextBox txt_Drawing_0;
        protected global::AjaxControlToolkit.AutoCompleteExtender ac_drawing_0;
        protected global::System.Web.UI.WebControls.TextBox txt_PartName_0;
        protected global::System.Web.UI.WebControls.TextBox ddl_Boi_0;
        protected global::System.Web.UI.WebControls.TextBox txt_Defect_0;
        protected global::System.Web.UI.WebControls.TextBox txt_DefectName_0;
        protected global::System.Web.UI.WebControls.TextBox txt_Qty_0;
        protected global::System.Web.UI.WebControls.TextBox txt_PricePerUnit_0;
        protected global::System.Web.UI.WebControls.TextBox ddl_Unit_0;
        protected global::System.Web.UI.WebControls.TextBox txt_Line_0;
        protected global::System.Web.UI.WebControls.TextBox txt_Machine_0;
        protected global::System.Web.UI.WebControls.TextBox txt_Shift_0;
        protected global::System.Web.UI.WebControls.DropDownList ddl_PM_0;
        protected global::System.Web.UI.WebControls.TextBox txt_Remark_0;
    }
}
