/*
 * Backs a paged list of scrap documents waiting on one approver. getTotalRow counts non-deleted
 * documents and getDataApprove returns one 20-row page of a specific approver's queue, each with a
 * status text. DeleteRow hides a whole document, and CheckUserSection answers "Y" or "N" for
 * whether the document was created by a user of the given department. On first load, Page_Load
 * fills the section dropdown. Each web method opens its own FcSql.Function and returns XML or a
 * short string.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Services;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace SCRAP_WEB
{
    public class ApproveList : System.Web.UI.Page
    {
        /// <summary>
        /// These are server controls from the markup; only ddl_section is set in code, and the
        /// static methods cannot reach any of them.
        /// </summary>
        protected System.Web.UI.WebControls.Panel Panel1;
        protected System.Web.UI.WebControls.Label lblPageName;
        protected System.Web.UI.WebControls.Label lbl_docno;
        protected System.Web.UI.WebControls.TextBox txt_docno;
        protected AjaxControlToolkit.AutoCompleteExtender ac_docno;
        protected System.Web.UI.WebControls.ImageButton imb_RDate;
        protected System.Web.UI.WebControls.Label lbl_To2;
        protected System.Web.UI.WebControls.ImageButton imb_RDate1;
        protected System.Web.UI.WebControls.Label lbl_section;
        protected System.Web.UI.WebControls.DropDownList ddl_section;
        protected System.Web.UI.WebControls.Button btnserch;
        protected System.Web.UI.WebControls.Label lblcontrol;
        protected System.Web.UI.WebControls.Label seqno;
        protected System.Web.UI.WebControls.Label docno;
        protected System.Web.UI.WebControls.Label date;
        protected System.Web.UI.WebControls.Label section;
        protected System.Web.UI.WebControls.Label shop;
        protected System.Web.UI.WebControls.Label scraptype;
        protected System.Web.UI.WebControls.Label ngfrom;
        protected System.Web.UI.WebControls.Label status;
        protected System.Web.UI.WebControls.Label remark;
        protected System.Web.UI.WebControls.Button imgview_0;
        protected System.Web.UI.WebControls.Button imgreport_0;
        protected System.Web.UI.WebControls.Label txt_SeqNo_0;
        protected System.Web.UI.WebControls.Label txt_DocNo_0;
        protected System.Web.UI.WebControls.Label txt_DocDate_0;
        protected System.Web.UI.WebControls.Label txt_Section_0;
        protected System.Web.UI.WebControls.Label txt_Shop_0;
        protected System.Web.UI.WebControls.Label txt_ScrapType_0;
        protected System.Web.UI.WebControls.Label txt_NGFrom_0;
        protected System.Web.UI.WebControls.Label txt_DocStatus_0;
        protected System.Web.UI.WebControls.Label txt_Remark_0;

        /// <summary>
        /// Doubles single quotes for the '{0}'-style literals; null passes through unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        
        /// <summary>
        /// The text returned by FcSql.Function.Filter is placed after FlagDel=0, and the same
        /// values list it received is sent with the query. Unlike getDataApprove, this count has no
        /// approver condition.
        /// </summary>
        [WebMethod]
        public static string getTotalRow(string filter)
        {
            DataSet ds;
            using (FcSql.Function fc = new FcSql.Function())
            {
                String strSQL = string.Empty;
                List<object> values = new List<object>();
                strSQL = string.Format(@"select count(DocNo) as RowTotal from SCRAP_MASTER Where 1=1 and FlagDel=0 {0} ", FcSql.Function.Filter(filter, values));
                ds = fc.SQL_DataSet(strSQL, values.ToArray());
            }

            return ds.GetXml();
        }

        /// <summary>
        /// Four selects, one per stage, are joined with union. Stages 1–3 match the stage's
        /// approver name and Section in APPROVE_MASTER, and stage 4 matches ApproveName4 and
        /// ScrapType in APPROVE_MASTER_LEVEL4. Each select also requires the approver's ApproveId
        /// to equal userid. The same filter text fills all four {0} slots. Rows are numbered by
        /// DocDate then DocNo, and the DocStatus CASE turns the stage and decision into "Waiting
        /// approve by" or "Reject by" plus a name.
        /// </summary>
        [WebMethod]
        public static string getDataApprove(string currentpage, string filterstring,string userid)
        {
            int numRows = 20;
            int page;
            // A failed parse leaves page at 0, giving BETWEEN -19 AND 0, which matches no RowNum.
            // Page 3 gives rows 41 to 60.
            int.TryParse(currentpage, out page);
            DataSet ds;
            using (FcSql.Function fc = new FcSql.Function())
            {
                String strSQL = string.Empty;
                // userid goes in first so it is @0, which all four branches use; whatever Filter
                // adds to the list follows it.
                List<object> values = new List<object> { userid };
                strSQL = string.Format(@"select * from (select ROW_NUMBER() OVER (order by DocDate,DocNo) as RowNum, * from (select  DocNo,  DocDate, SectionNo, hd.Section, Shop, ScrapTypeNo, hd.ScrapType, NGFromNo, NGFrom, ApproveRemark,case when DocStatus='0' and ApproveStatus is NULL then 'Waiting approve by <br/>'+ApproveName1 when DocStatus='1' and ApproveStatus='Y' then 'Waiting approve by <br/>'+ApproveName2 when DocStatus='2' and ApproveStatus='Y' then 'Waiting approve by <br/>'+ApproveName3 when DocStatus='3' and ApproveStatus='Y' then 'Waiting approve by <br/>'+ApproveName4 else case when ApproveStatus='N' then case when DocStatus='0' then 'Reject by <br/>'+ApproveName1 when DocStatus='1' then 'Reject by <br/>'+ApproveName2 when DocStatus='2' then 'Reject by <br/>'+ApproveName3 else 'Reject by <br/>'+ApproveName4 end  else 'You can is print slip' end end  as DocStatus, hd.Create_User,  hd.Create_Datetime,  a.Update_User,  a.Update_Datetime from SCRAP_MASTER as hd inner join  APPROVE_MASTER as a on hd.ApproveName1=a.ApproveName and hd.Section=a.Section  Where  FlagDel=0 and hd.ApproveLevel=1 and hd.ApproveStatus is NULL and a.ApproveId=@0  {0}  union  select  DocNo,  DocDate, SectionNo, hd.Section, Shop, ScrapTypeNo, hd.ScrapType, NGFromNo, NGFrom, ApproveRemark,case when DocStatus='0' and ApproveStatus is NULL then 'Waiting approve by <br/>'+ApproveName1 when DocStatus='1' and ApproveStatus='Y' then 'Waiting approve by <br/>'+ApproveName2 when DocStatus='2' and ApproveStatus='Y' then 'Waiting approve by <br/>'+ApproveName3 when DocStatus='3' and ApproveStatus='Y' then 'Waiting approve by <br/>'+ApproveName4 else case when ApproveStatus='N' then case when DocStatus='0' then 'Reject by <br/>'+ApproveName1 when DocStatus='1' then 'Reject by <br/>'+ApproveName2 when DocStatus='2' then 'Reject by <br/>'+ApproveName3 else 'Reject by <br/>'+ApproveName4 end  else 'You can is print slip' end end  as DocStatus, hd.Create_User,  hd.Create_Datetime, hd.Update_User,  hd.Update_Datetime from SCRAP_MASTER as hd inner join  APPROVE_MASTER as a on hd.ApproveName2=a.ApproveName and hd.Section=a.Section Where  FlagDel=0 and hd.ApproveLevel=2 and hd.ApproveStatus='Y' and a.ApproveId=@0  {0} union  select  DocNo,  DocDate, SectionNo, hd.Section, Shop, ScrapTypeNo, hd.ScrapType, NGFromNo, NGFrom, ApproveRemark,case when DocStatus='0' and ApproveStatus is NULL then 'Waiting approve by <br/>'+ApproveName1 when DocStatus='1' and ApproveStatus='Y' then 'Waiting approve by <br/>'+ApproveName2 when DocStatus='2' and ApproveStatus='Y' then 'Waiting approve by <br/>'+ApproveName3 when DocStatus='3' and ApproveStatus='Y' then 'Waiting approve by <br/>'+ApproveName4 else case when ApproveStatus='N' then case when DocStatus='0' then 'Reject by <br/>'+ApproveName1 when DocStatus='1' then 'Reject by <br/>'+ApproveName2 when DocStatus='2' then 'Reject by <br/>'+ApproveName3 else 'Reject by <br/>'+ApproveName4 end  else 'You can is print slip' end end  as DocStatus, hd.Create_User,  hd.Create_Datetime,  hd.Update_User,  hd.Update_Datetime from SCRAP_MASTER as hd inner join  APPROVE_MASTER as a on hd.ApproveName3=a.ApproveName and hd.Section=a.Section Where  FlagDel=0 and hd.ApproveLevel=3 and hd.ApproveStatus='Y' and a.ApproveId=@0  {0}  union  select  DocNo,  DocDate, SectionNo, hd.Section, Shop, ScrapTypeNo, hd.ScrapType, NGFromNo, NGFrom, ApproveRemark,case when DocStatus='0' and ApproveStatus is NULL then 'Waiting approve by <br/>'+ApproveName1 when DocStatus='1' and ApproveStatus='Y' then 'Waiting approve by <br/>'+ApproveName2 when DocStatus='2' and ApproveStatus='Y' then 'Waiting approve by <br/>'+ApproveName3 when DocStatus='3' and ApproveStatus='Y' then 'Waiting approve by <br/>'+ApproveName4 else case when ApproveStatus='N' then case when DocStatus='0' then 'Reject by <br/>'+ApproveName1 when DocStatus='1' then 'Reject by <br/>'+ApproveName2 when DocStatus='2' then 'Reject by <br/>'+ApproveName3 else 'Reject by <br/>'+ApproveName4 end  else 'You can is print slip' end end  as DocStatus, hd.Create_User,  hd.Create_Datetime,  hd.Update_User,  hd.Update_Datetime from SCRAP_MASTER as hd inner join  APPROVE_MASTER_LEVEL4 as a on hd.ApproveName4=a.ApproveName and hd.ScrapType=a.ScrapType Where  FlagDel=0 and hd.ApproveLevel=4 and hd.ApproveStatus='Y'  and a.ApproveId=@0  {0} ) as u) as temp WHERE RowNum BETWEEN ({1} - 1) * {2} + 1 AND {1} * {2}     ", FcSql.Function.Filter(filterstring, values), page, numRows);
                ds = fc.SQL_DataSet(strSQL, values.ToArray());
            }

            return ds.GetXml();
        }

        /// <summary>
        /// Sets FlagDel=1 on the document header instead of deleting it; both queries above filter
        /// FlagDel=0, so the document drops out of the count and the list.
        /// </summary>
        [WebMethod]
        public static string DeleteRow(string docno )
        {
            string str = string.Empty;
            using (FcSql.Function fc = new FcSql.Function())
            {
                String strSQL = string.Format(@"update SCRAP_MASTER set FlagDel=1 Where DocNo='{0}'", SqlText(docno));
                str = fc.ExecSQLStatement(strSQL);
            }
            return str;
        }

       /// <summary>
       /// Answers "Y" when the document's Create_user is an NST_USER whose dept_id equals deptid,
       /// and "N" otherwise. A deptid of "admin" always yields "Y", even though the query still
       /// runs first.
       /// </summary>
       [WebMethod]
        public static string CheckUserSection(string deptid,string docno)
        {
            string str = string.Empty;
            using (FcSql.Function fc = new FcSql.Function())
            {
                String strSQL = string.Format(@" select b.docno from HTCMP.dbo.NST_USER as a inner join SCRAP_MASTER as b on a.id=b.Create_user Where a.dept_id='{0}' and b.DocNo='{1}'",SqlText(deptid),SqlText(docno));
                DataTable dt = fc.SQL_DataTable(strSQL);
                if (dt.Rows.Count > 0)
                {
                    str = "Y";
                }
                else
                {
                    str = "N";
                }  
            }
            if (deptid == "admin")
            {
                str = "Y";
            }
            return str;
        }

        /// <summary>
        /// The section list is queried only on first load; postbacks skip it.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                using (FcSql.Function fc = new FcSql.Function())
                {
                    String strSQL = string.Format(@" Select SectionNo,SectionName  from SECTION_MASTER ");
                    DataTable dt = fc.SQL_DataTable(strSQL);
                    DataRow dr = dt.NewRow();
                    // "" fits a text SectionNo column. If the column rejects a string, the catch
                    // stores 0 instead.
                    try
                    {
                        dr[0] = "";
                    }
                    catch
                    {
                        dr[0] = 0;
                    }
                    dr[1] = "---Select---";
                    // The "---Select---" row is inserted at index 0, so it appears first and is
                    // the dropdown's default.
                    dt.Rows.InsertAt(dr, 0);

                    ddl_section.DataSource = dt;
                    ddl_section.DataTextField = "SectionName";
                    ddl_section.DataValueField = "SectionNo";
                    ddl_section.DataBind();

                }
            }

        }

    }
}
