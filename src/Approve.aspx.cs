/*
 * Serves the page-method calls used while reviewing one scrap document: the lookups return DataSet
 * XML for price units, workshops, a section's shop and an item's standard price, and GetDataHeader
 * and GetDataDetail load a document. GetDataForApprove lists the documents waiting on a decoded
 * user. SaveApprove records a decision: it writes or rewrites an APPROVE_LOG row, then moves
 * SCRAP_MASTER up a level or back to DocStatus '0', and then mails the next approver. The methods
 * are static and share no state. Each one opens its own FcSql.Function (or FcSqlDBMaster.Function)
 * in a using block and returns its result as a string.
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
using System.Globalization;

namespace SCRAP_WEB
{
    public class Approve : System.Web.UI.Page
    {
        /// <summary>
        /// These are server controls matching the page markup; the static web methods below cannot
        /// reach them, so all data passes through method arguments and return strings.
        /// </summary>
        protected System.Web.UI.WebControls.Panel Panel1;
        protected System.Web.UI.WebControls.Button btnapprove;
        protected System.Web.UI.WebControls.Button btnreject;
        protected System.Web.UI.WebControls.Label lbl_remark;
        protected System.Web.UI.WebControls.TextBox txt_remark;
        protected System.Web.UI.WebControls.Label lblPageName;
        protected System.Web.UI.WebControls.Label lbl_docno;
        protected System.Web.UI.WebControls.Label txt_docno;
        protected System.Web.UI.WebControls.Label lbl_section;
        protected System.Web.UI.WebControls.Label ddl_section;
        protected System.Web.UI.WebControls.Label lbl_shop;
        protected System.Web.UI.WebControls.Label txt_shop;
        protected System.Web.UI.WebControls.Label lbl_date;
        protected System.Web.UI.WebControls.Label txt_date;
        protected System.Web.UI.WebControls.Label lbl_scraptype;
        protected System.Web.UI.WebControls.Label ddl_scraptype;
        protected System.Web.UI.WebControls.Label lbl_ngfrom;
        protected System.Web.UI.WebControls.Label ddl_ngfrom;
        protected System.Web.UI.WebControls.Label txt_SeqNo_0;
        protected System.Web.UI.WebControls.Label txt_ModelCode_0;
        protected System.Web.UI.WebControls.Label txt_ModelName_0;
        protected System.Web.UI.WebControls.Label txt_Drwaing_0;
        protected System.Web.UI.WebControls.Label txt_PartName_0;
        protected System.Web.UI.WebControls.Label ddl_Boi_0;
        protected System.Web.UI.WebControls.Label txt_Defect_0;
        protected System.Web.UI.WebControls.Label txt_DefectName_0;
        protected System.Web.UI.WebControls.Label txt_Qty_0;
        protected System.Web.UI.WebControls.Label txt_PricePerUnit_0;
        protected System.Web.UI.WebControls.Label ddl_Unit_0;
        protected System.Web.UI.WebControls.Label txt_Line_0;
        protected System.Web.UI.WebControls.Label txt_Machine_0;
        protected System.Web.UI.WebControls.Label txt_Shift_0;
        protected System.Web.UI.WebControls.Label ddl_PM_0;
        protected System.Web.UI.WebControls.Label txt_Remark_0;

        /// <summary>
        /// Doubles each single quote so a value stays inside the '...' literals of the
        /// string-formatted queries; for example a'b becomes a''b. Null comes back as null, which
        /// string.Format writes as empty text.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        [WebMethod]
        public static string getPriceUnit()
        {
            DataSet ds;
            using (FcSql.Function fc = new FcSql.Function())
            {
                String strSQL = string.Empty;
                strSQL = string.Format(@" Select PriceUnitNo,PriceUnitName  from PRICEUNIT_MASTER");
                ds = fc.SQL_DataSet(strSQL);
            }

            return ds.GetXml();
        }
        /// <summary>
        /// ROW_NUMBER ordered by WS_DESC numbers the workshops 1..n by description on every call,
        /// so a workshop's PMWSCDNo shifts when a row sorting before it is added; WS_CD is returned
        /// alongside.
        /// </summary>
        [WebMethod]
        public static string getPMWSCD()
        {
            DataSet ds;
            using (FcSql.Function fc = new FcSql.Function())
            {
                String strSQL = string.Empty;
                strSQL = string.Format(@"select ROW_NUMBER() over (order by WS_DESC) as PMWSCDNo,WS_DESC as PMWSCDName,WS_CD from PM.dbo.WORKSHOP_MASTER");
                ds = fc.SQL_DataSet(strSQL);
            }

            return ds.GetXml();
        }
        [WebMethod]
        public static string getShop(string sectionno)
        {
            DataSet ds;
            using (FcSql.Function fc = new FcSql.Function())
            {
                String strSQL = string.Empty;
                strSQL = string.Format(@" Select ShopName  from SECTION_MASTER where SectionNo='{0}'", SqlText(sectionno));
                ds = fc.SQL_DataSet(strSQL);
            }

            return ds.GetXml();
        }

        /// <summary>
        /// Picks one standard price for the item: rows are sorted newest BEG_EFF_DATE first, ties
        /// go to the later END_EFF_DATE, and top 1 keeps the first row. This query goes through
        /// FcSqlDBMaster.Function rather than FcSql.Function.
        /// </summary>
        [WebMethod]
        public static string getPrice(string itemno)
        {
            DataSet ds;
            using (FcSqlDBMaster.Function fc = new FcSqlDBMaster.Function())
            {
                String strSQL = string.Empty;
                strSQL = string.Format(@" select top 1 STD_PRC from PM.dbo.STD_PRICE_MASTER where ITEM_NO='{0}' order by BEG_EFF_DATE desc,END_EFF_DATE desc  ",SqlText(itemno));
                ds = fc.SQL_DataSet(strSQL);
            }

            return ds.GetXml();
        }

        /// <summary>
        /// Steps run in this order: build a log id, look up the approver, insert or rewrite the log
        /// row, and only when that write returns an empty string update SCRAP_MASTER and pick a
        /// mail recipient. Any exception, including int.Parse on a non-numeric level, stops the
        /// work, and its message becomes the result.
        /// </summary>
        [WebMethod]
        public static string SaveApprove(string section, string docno, string userid, string username, string dept, string level, string approvestatus, string remark, string scraptype)
        {
            string mailstatus = string.Empty;
            String strSQL = string.Empty;
            String logid = string.Empty;
            // This keeps the level as received, because after an approval level is overwritten
            // with the next level while DocStatus must still get this value.
            string approvedlevel = level;
            using (FcSql.Function fc = new FcSql.Function())
            {
                try
                {
                    // logid is always empty here, so the id is always the current maximum
                    // ApproveLogID plus one: a maximum of 41 gives "42". On an empty table max
                    // returns one NULL row, which reads as "" and gives "1".
                    if (logid.Length == 0)
                    {
                        String count = String.Empty;
                        strSQL = string.Format(@" select max(ApproveLogID) as ApproveLogID from Approve_log ");
                        DataTable dt = fc.SQL_DataTable(strSQL);
                        if (dt.Rows.Count == 0)
                        {
                            count = "1";
                        }
                        else
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                if (dr[0].ToString() == "")
                                {
                                    count = "1";
                                }
                                else
                                {
                                    count = (int.Parse(dr[0].ToString()) + 1).ToString();
                                }
                            }
                        }
                        logid = count;
                    }

                
                // The en-US culture fixes the Gregorian calendar for this pattern whatever the
                // thread culture is.
                String date2 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", new System.Globalization.CultureInfo("en-US"));
                String Approveposid = string.Empty;
                String Approveid = string.Empty;
                // Level 4 approvers are looked up in APPROVE_MASTER_LEVEL4 and all other levels in
                // APPROVE_MASTER, matching ApproveName to username. Only the first row is used,
                // and with no match both values stay empty and are written as empty strings.
                if (level == "4")
                {
                    String sqlapid = string.Format(@"select ApproveID,ApprovePosition from APPROVE_MASTER_LEVEL4 Where ApproveName=@0");
                    DataTable dt_apid = fc.SQL_DataTable(sqlapid, username);
                    if (dt_apid.Rows.Count > 0)
                    {
                        Approveposid = dt_apid.Rows[0]["ApprovePosition"].ToString();
                        Approveid = dt_apid.Rows[0]["ApproveID"].ToString();
                    }
                }
                else
                {
                    String sqlapid = string.Format(@"select ApproveID,ApprovePosition from APPROVE_MASTER Where ApproveName=@0");
                    DataTable dt_apid = fc.SQL_DataTable(sqlapid, username);
                    if (dt_apid.Rows.Count > 0)
                    {
                        Approveposid = dt_apid.Rows[0]["ApprovePosition"].ToString();
                        Approveid = dt_apid.Rows[0]["ApproveID"].ToString();
                    }
                }

                    // @6 appears twice, so date2 (index 6 of logvalues) becomes both
                    // ApproveDateTime and Create_Datetime; Create_User takes index 8, the userid.
                    String inslog = string.Format(@" insert into APPROVE_LOG (ApproveLogID, DocNo, ApproveName, ApprovePosition, ApproveLevel, ApproveStatus, ApproveDateTime, Remark, Create_User, Create_Datetime) VALUES (@0,@1,@2,@3,@4,@5,@6,@7,@8,@6)");
                    // This rewrites the existing row for the same DocNo and ApproveLevel, leaving
                    // its Create_User and Create_Datetime as first written.
                    String inslog2 = string.Format(@" update APPROVE_LOG SET ApproveLogID=@0, DocNo=@1, ApproveName=@2, ApprovePosition=@3, ApproveStatus=@5, ApproveDateTime=@6, Remark=@7 Where DocNo= @1 and  ApproveLevel=@4");
                    object[] logvalues = { logid, docno, username, Approveposid, level, approvestatus, date2, remark, userid };
                    mailstatus = fc.ExecSQLStatement(inslog, logvalues);
                    // The duplicate test is a case-insensitive search of the insert's returned
                    // text. Any other non-empty text skips everything below, so SCRAP_MASTER stays
                    // unchanged.
                    if (mailstatus.ToLower().IndexOf("duplicate") != -1)
                    { 
                        mailstatus = fc.ExecSQLStatement(inslog2, logvalues);
                    }

                    
                    
                        if (mailstatus.Length == 0)
                        {
                            if (approvestatus == "Y")
                            {
                                // An approval moves the document up one level: a received level
                                // "2" stores ApproveLevel "3" and DocStatus "2" (approvedlevel,
                                // passed as @5). Commas are stripped before parsing.
                                int ap = int.Parse(level.Replace(",", "")) + 1;
                                level = ap.ToString();
                                strSQL = string.Format(@"update SCRAP_MASTER set ApproveStatus=@0,ApproveRemark=@1,ApproveID=@2,ApproveLevel=@3,DocStatus=@5 Where DocNo=@4");
                                mailstatus = fc.ExecSQLStatement(strSQL, approvestatus, remark, Approveid, level, docno, approvedlevel);
                            }
                            else
                            {
                                // A rejection keeps ApproveLevel and resets DocStatus to '0';
                                // level stays as received, so the lookup below uses the rejecting
                                // level.
                                strSQL = string.Format(@"update SCRAP_MASTER set ApproveStatus=@0,ApproveRemark=@1,ApproveID=@2,ApproveLevel=@3,DocStatus='0' Where DocNo=@4");
                                mailstatus = fc.ExecSQLStatement(strSQL, approvestatus, remark, Approveid, level, docno);
                            }
                            String emailto = string.Empty;

                            // When level is "4", the recipient comes from APPROVE_MASTER by level
                            // and ScrapType; otherwise it comes from APPROVE_MASTER by level and
                            // Section. The first ApproveName found is used, and with no match
                            // emailto stays empty.
                            if (level == "4")
                            {
                                String sqlemail =string.Format(@"select ApproveName from APPROVE_MASTER Where ApproveLevel=@0 and ScrapType=@1");
                                DataTable dt_emailto = fc.SQL_DataTable(sqlemail, level, scraptype);
                                if (dt_emailto.Rows.Count > 0)
                                {
                                    try
                                    {
                                        emailto = dt_emailto.Rows[0]["ApproveName"].ToString();
                                    }
                                    catch
                                    { 
                                  
                                    }
                                }
                            }
                            else
                            {
                                String sqlemail = string.Format(@"select ApproveName from APPROVE_MASTER Where ApproveLevel=@0 and Section=@1");
                                DataTable dt_emailto = fc.SQL_DataTable(sqlemail, level, section);
                                if (dt_emailto.Rows.Count > 0)
                                {
                                    try
                                    {
                                        emailto = dt_emailto.Rows[0]["ApproveName"].ToString();
                                    }
                                    catch
                                    { 
                                    }
                                }
                            }
                            // Mail is sent only after an approval below level 4; approving at
                            // level 4 makes level "5" and sends nothing. When no mail is sent, the
                            // result is the text returned by the SCRAP_MASTER update; otherwise it
                            // is sendemail's return value.
                            if (level != "5"&&approvestatus=="Y")
                            {

                                mailstatus = clsControlUI.sendemail(level, "Scrap document waiting for approval." , emailto);
                            }
                        }
                }
                
            catch (Exception ex) { mailstatus = ex.Message; }
            }
            return mailstatus;
        }

        /// <summary>
        /// Marks matching detail lines with FlagDel=1 instead of removing them, and GetDataDetail's
        /// FlagDel=0 filter then hides them. Every row matching all four of DocNo, ItemNo, PartName
        /// and ModelCode is flagged.
        /// </summary>
        [WebMethod]
        public static string DeleteRow(string docno, string itemno,string partname, string partmodel)
        {
            string str = string.Empty;
            using (FcSql.Function fc = new FcSql.Function())
            {
                String strSQL = string.Format(@"update SCRAP_DETAIL set FlagDel=1 Where DocNo=@0 and ItemNo=@1 and PartName=@2 and ModelCode=@3 ");
                str = fc.ExecSQLStatement(strSQL, docno, itemno, partname, partmodel);
            }
            return str;
        }
        /// <summary>
        /// The join takes the approver name column from DocStatus: '0' uses ApproveName1, '1'
        /// ApproveName2, '2' ApproveName3 and '3' ApproveName4, and any other status compares with
        /// ''. ApproveLevel must also match. The left outer join keeps the header row when no
        /// approver matches, with ApproveName and ApprovePosition left null.
        /// </summary>
        [WebMethod]
        public static string GetDataHeader(string docno)
        {
            DataSet ds;
            using (FcSql.Function fc = new FcSql.Function())
            {
                String strSQL = string.Empty;
                strSQL = string.Format(@" Select distinct ApproveName,ApprovePosition, DocNo, DocDate, SectionNo, a.Section, Shop, a.ScrapTypeNo, a.ScrapType, NGFromNo, NGFrom, DocStatus, a.Create_User, a.Create_Datetime, a.Update_User, a.Update_Datetime, FlagDel,a.ApproveStatus, a.ApproveLevel,a.ApproveName1,a.ApproveName2,a.ApproveName3,a.ApproveName4  FROM  SCRAP_MASTER as a left outer join (select ApproveName,ApproveLevel,ApprovePosition from APPROVE_MASTER union select ApproveName,ApproveLevel,ApprovePosition from APPROVE_MASTER_LEVEL4) as b on case when a.DocStatus='0' then a.ApproveName1   when DocStatus='1' then a.ApproveName2  when DocStatus='2' then a.ApproveName3  when DocStatus='3' then a.ApproveName4 else '' end = b.ApproveName  and a.ApproveLevel=b.ApproveLevel  Where DocNo='{0}'", SqlText(docno));
                ds = fc.SQL_DataSet(strSQL);
            }

            return ds.GetXml();
        }

        [WebMethod]
        public static string GetDataDetail(string docno)
        {
            DataSet ds;
            using (FcSql.Function fc = new FcSql.Function())
            {
                String strSQL = string.Empty;
                strSQL = string.Format(@" Select DocNo, ItemNo, ModelCode,ModelName,PartName,Drawing, PartBoi, PartDefect,PartDefectDetail, PartQty, PartPircePerUnit,PartPriceUnitNo, PartPriceUnit,PartPriceScrap, PartLine, PartMachine, PartShift, PartPmWscdNo, PartPmWscd, PartRemark, Create_User, Create_Datetime, Update_User, Update_Datetime  FROM  SCRAP_DETAIL  Where DocNo='{0}' and FlagDel=0 Order by ItemNo" , SqlText(docno));

                ds = fc.SQL_DataSet(strSQL);
            }

            return ds.GetXml();
        }
       /// <summary>
       /// Returns "firstDocNo|html", where html holds one table row per waiting document with a
       /// link calling getdocapprove; with no matches the result is just "|".
       /// </summary>
       [WebMethod]
        public static string GetDataForApprove(string user)
        {
            string rowshtml = string.Empty;
            string docno = string.Empty;
            string data = string.Empty;
            // Drops '#' and Base64-decodes the text as UTF-8, retrying with padding. A string of
            // 4k+3 characters decodes after one '=' is added, and one of 4k+2 after two. If the
            // third attempt also fails, its FormatException leaves the method.
            try
            {
                byte[] decodebyte = Convert.FromBase64String(user.Replace("#", ""));
                data = System.Text.Encoding.UTF8.GetString(decodebyte);
            }
            catch
            {
                try
                {
                    byte[] decodebyte = Convert.FromBase64String(user.Replace("#", "") + "=");
                    data = System.Text.Encoding.UTF8.GetString(decodebyte);
                }
                catch
                {
                    byte[] decodebyte = Convert.FromBase64String(user.Replace("#", "") + "==");
                    data = System.Text.Encoding.UTF8.GetString(decodebyte);
                } 
            }
            data = SqlText(data);
            DataSet ds_waiting = new DataSet();
            // The first pass matches the decoded text as a substring (charindex) of the name for
            // the document's current stage: DocStatus 0 with no decision checks ApproveName1, and
            // DocStatus 1–3 with ApproveStatus 'Y' check ApproveName2–4. Union drops repeated
            // DocNo/SeqApprove pairs.
            String sqlq1 = string.Format(@"select DocNo,'1' as SeqApprove from SCRAP_Master Where charindex('{0}',ApproveName1)>0 and DocStatus=0 and ApproveStatus is NULL", data);
            String sqlq2 = string.Format(@"select DocNo,'2' as SeqApprove from SCRAP_Master Where charindex('{0}',ApproveName2)>0 and DocStatus=1 and ApproveStatus='Y' ", data);
            String sqlq3 = string.Format(@"select DocNo,'3' as SeqApprove from SCRAP_Master Where charindex('{0}',ApproveName3)>0 and DocStatus=2 and ApproveStatus='Y' ", data);
            String sqlq4 = string.Format(@"select DocNo,'4' as SeqApprove from SCRAP_Master Where charindex('{0}',ApproveName4)>0 and DocStatus=3 and ApproveStatus='Y' ", data);
            using (FcSql.Function fc = new FcSql.Function())
            {
                ds_waiting = fc.SQL_DataSet(sqlq1 + "  union  "+sqlq2 + "  union  "+sqlq3 + "  union  "+sqlq4);
            }
            
            // With no name match, the same text is tried as an ApproveID: stages 1–3 join
            // APPROVE_MASTER on the stage's name and Section, and stage 4 joins
            // APPROVE_MASTER_LEVEL4 on ApproveName4 and ScrapType.
            if (ds_waiting.Tables[0].Rows.Count == 0)
            {
                sqlq1 = string.Format(@"select DocNo,'1' as SeqApprove from SCRAP_Master as a inner join APPROVE_MASTER as b on a.ApproveName1=b.ApproveName and a.Section=b.Section Where b.ApproveID='{0}' and DocStatus=0 and ApproveStatus is NULL", data);
                sqlq2 = string.Format(@"select DocNo,'2' as SeqApprove from SCRAP_Master as a inner join APPROVE_MASTER as b on a.ApproveName2=b.ApproveName and a.Section=b.Section Where b.ApproveID='{0}' and DocStatus=1 and ApproveStatus='Y' ", data);
                sqlq3 = string.Format(@"select DocNo,'3' as SeqApprove from SCRAP_Master as a inner join APPROVE_MASTER as b on a.ApproveName3=b.ApproveName and a.Section=b.Section Where b.ApproveID='{0}' and DocStatus=2 and ApproveStatus='Y' ", data);
                sqlq4 = string.Format(@"select DocNo,'4' as SeqApprove from SCRAP_Master as a inner join APPROVE_MASTER_LEVEL4 as b on a.ApproveName4=b.ApproveName and a.ScrapType=b.ScrapType Where  b.ApproveID='{0}' and DocStatus=3 and ApproveStatus='Y' ", data);
                using (FcSql.Function fc = new FcSql.Function())
                {
                    ds_waiting = fc.SQL_DataSet(sqlq1 + "  union  " + sqlq2 + "  union  " + sqlq3 + "  union  " + sqlq4);
                }
            }

            // docno keeps only the first row's DocNo. The union has no ORDER BY, so which document
            // comes first follows the order in which the database returns rows.
            foreach (DataRow dr in ds_waiting.Tables[0].Rows)
            {
                if (rowshtml.Length == 0)
                {
                    docno = dr["DocNo"].ToString();
                    rowshtml = "<tr><td><a href='#' onclick=javascript:getdocapprove('" + dr["DocNo"].ToString() + "');return false;>" + dr["DocNo"].ToString() + "</a></td><td>Waiting</td></tr>";
                }
                else
                {
                    rowshtml = rowshtml + "<tr><td><a href='#' onclick=javascript:getdocapprove('" + dr["DocNo"].ToString() + "');return false;>" + dr["DocNo"].ToString() + "</a></td><td>Waiting</td></tr>";
                }
            }
            return docno + '|' +rowshtml;
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                string usernamecookies = Page.Request["user"];
            }

        }

    }
}
