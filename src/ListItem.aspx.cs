/*
 * Serves the scrap document list page. Static WebMethods answer script calls with a row count, one
 * page of rows, a soft delete and a per-document edit check, and Page_Load fills the section
 * drop-down on the first request. The list queries read only SCRAP_MASTER rows whose FlagDel is 0,
 * add the caller's filter text through FcSql.Function.Filter, and return the DataSet as XML.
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
using System.Data.SqlClient;
using System.Web.Services;
using System.Web.UI.WebControls.Expressions;
using System.Web.UI.Design.WebControls;
using System.Collections.Generic;

namespace SCRAP_WEB
{
    public partial class ListItem : System.Web.UI.Page
    {
        [WebMethod]
        public static string getTotalRow(string filter)
        {
            DataSet ds = new DataSet();          


          

            using (FcSql.Function oFC = new FcSql.Function())
            {  
                string strCommand = string.Empty;

                // The same list goes to Filter and then, as an array, to SQL_DataSet, so any
                // values Filter collects reach the command in the order they were added.
                List<object> values = new List<object>();
                // Uses the same FlagDel and filter conditions as getData, so the total matches the
                // rows that can be paged through.
                strCommand = string.Format("select count(DocNo) as RowTotal from SCRAP_MASTER Where 1=1 and FlagDel=0 {0} ", FcSql.Function.Filter(filter, values));
                ds = oFC.SQL_DataSet(strCommand, values.ToArray());              

            }

            return ds.GetXml();           

        }


        [WebMethod]
        public static string getData(string currentpage, string filterstring)
        {
            int numRows = 20;
            int page;
            // A non-numeric currentpage leaves page at 0, which asks for rows -19 to 0 and so
            // returns no rows.
            int.TryParse(currentpage, out page);

            DataSet ds = new DataSet();    

            using (FcSql.Function oFC = new FcSql.Function())
            {  
                string strCommand = string.Empty;
                List<object> values = new List<object>();
                // Rows are numbered by DocDate, then DocNo, and page n covers RowNum (n-1)*20+1 to
                // n*20; page 3 gives rows 41 to 60. DocStatus is replaced by display text. It
                // names the next approver when ApproveStatus is null at step 0 or Y at steps 1 to
                // 3. It names the approver of that step when ApproveStatus is N. Any other case
                // gives the print text.
                strCommand = string.Format("select * from (Select  ROW_NUMBER() OVER (order by DocDate,DocNo)  as RowNum, DocNo,  DocDate, SectionNo, Section, Shop, ScrapTypeNo, ScrapType, NGFromNo, NGFrom, ApproveRemark,case when DocStatus='0' and ApproveStatus is NULL then 'Waiting approve by <br/>'+ApproveName1 when DocStatus='1' and ApproveStatus='Y' then 'Waiting approve by <br/>'+ApproveName2 when DocStatus='2' and ApproveStatus='Y' then 'Waiting approve by <br/>'+ApproveName3 when DocStatus='3' and ApproveStatus='Y' then 'Waiting approve by <br/>'+ApproveName4 else case when ApproveStatus='N' then case when DocStatus='0' then 'Reject by <br/>'+ApproveName1 when DocStatus='1' then 'Reject by <br/>'+ApproveName2 when DocStatus='2' then 'Reject by <br/>'+ApproveName3 else 'Reject by <br/>'+ApproveName4 end  else 'You can is print slip' end end  as DocStatus, Create_User, Create_Datetime, Update_User, Update_Datetime from SCRAP_MASTER Where 1=1 and FlagDel=0 {0}  ) as temp WHERE RowNum BETWEEN ({1} - 1) * {2} + 1 AND {1} * {2}     ", FcSql.Function.Filter(filterstring, values), page, numRows);
               
                ds = oFC.SQL_DataSet(strCommand, values.ToArray());        
            }

            return ds.GetXml();            
            
        }

        [WebMethod]
        public static string DeleteRow(string docno)
        {
            string result = string.Empty;

            

            using (FcSql.Function oFC = new FcSql.Function())
            {
                string strCommand = string.Empty;

                

                // Soft delete: the row stays, but FlagDel=1 hides it from both list queries. The
                // result is empty on success, or the SQL error message.
                strCommand = string.Format("update SCRAP_MASTER set FlagDel=1 Where DocNo='{0}'", (docno ?? string.Empty).Replace("'", "''"));
              
                result = oFC.ExecSQLStatement(strCommand);

            }

            return result;

        }

        [WebMethod]
        public static string CheckUserSection(string deptid, string docno)
        {
            string result = string.Empty;

            using (FcSql.Function oFC = new FcSql.Function())
            {             

                // Finds the document only when its creator's dept_id equals deptid; the join
                // crosses into the BRILATIX database.
                string strCommand1 = string.Format(" select b.docno,b.ApproveStatus,b.DocStatus from BRILATIX.dbo.NST_USER as a inner join SCRAP_MASTER as b on a.id=b.Create_user Where a.dept_id='{0}' and b.DocNo='{1}'", (deptid ?? string.Empty).Replace("'", "''"), (docno ?? string.Empty).Replace("'", "''"));

                DataTable dt = oFC.SQL_DataTable(strCommand1);

                if (dt.Rows.Count > 0)
                {
                    // "A" needs ApproveStatus Y with DocStatus past 0; any other status on a found
                    // document gives "Y".
                    if (dt.Rows[0]["ApproveStatus"].ToString()=="Y" && dt.Rows[0]["DocStatus"].ToString()!="0")
                    {
                        result = "A";//สามารถอนุมัติได้
                    }
                    else
                    {
                        result ="Y";//update  ได้
                    }
                    
                }
                else
                {
                    result = "N";//ไม่สามารถแก้ ลบได้
                }

            }

            // admin gets update rights on any document that is not in the A state, even one
            // outside its department or not found at all.
            if (deptid == "admin" && result!="A")
            {
                result = "Y";//update  ได้
            }


                return result;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            
               

            if (!IsPostBack)
            {
                using (FcSql.Function oFC = new FcSql.Function())
                {


                    string strCommand3 = string.Format(" Select SectionNo,SectionName  from SECTION_MASTER ");
                    DataTable dtSecCode = oFC.SQL_DataTable(strCommand3);
                    // Inserts a placeholder row at the top of the list. Assigning "" fails when
                    // SectionNo is a numeric column, so 0 is stored instead.
                    DataRow row1 = dtSecCode.NewRow();
                    try
                    {
                        row1[0] = "";
                    }
                    catch
                    {
                        row1[0] = 0;
                    }

                    row1[1] = "---Select---";
                    dtSecCode.Rows.InsertAt(row1, 0);

                    ddl_section.DataSource = dtSecCode;
                    ddl_section.DataTextField = "SectionName";
                    ddl_section.DataValueField = "SectionNo";
                    ddl_section.DataBind();
                }
            }

          
           
        }

       
    }
}
