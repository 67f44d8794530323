/*
 * Serves a scrap-recording page: static web methods answer browser requests and return data as
 * DataSet XML, strings or error messages. Most lookups use an FcSql.Function connection, while
 * getPrice and getDefact use FcSqlDBMaster.Function. SaveScrapRow takes the document header and
 * its part rows as base64 text, writes the header to SCRAP_MASTER and then each row to
 * SCRAP_DETAIL under that header's document number. One result string carries the first failure,
 * and it both stops the remaining rows and becomes the reply. On first load, Page_Load fills the
 * section, scrap type and NG source dropdowns, each with a leading placeholder entry.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.Xsl;
using FcSql;
using System.Globalization;
using System.Web.Services;

using System.Security.Cryptography;
using System.Net.Mail;
using System.Data;

namespace SCRAP_WEB
{
    public partial class _RecordData : System.Web.UI.Page
    {
        #region "WebService"

        /// <summary>
        /// Doubles each single quote so a value can sit inside the quoted literals of the SQL built
        /// below; "O'Neil" becomes "O''Neil". Null passes through, and string.Format then renders
        /// it as empty text.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Looks up one item's description. An unknown item number still returns XML, only with no
        /// data rows, so the caller must check for an empty result.
        /// </summary>
        [WebMethod]
        public static string getitemname(string itemno)
        {
            DataSet ds;
            using (FcSql.Function tmpfc = new FcSql.Function())
            {
                string strSql = string.Empty;
                strSql = string.Format(" Select ITEM_DESC as ItemName  from PM.dbo.ITEM_MASTER Where ITEM_NO='{0}'", SqlText(itemno));

                ds = tmpfc.SQL_DataSet(strSql);
            }

              return ds.GetXml();
        }
        /// <summary>
        /// Returns every price unit with its number and name; it takes no filter.
        /// </summary>
        [WebMethod]
        public static string getPriceUnit()
        {
            DataSet ds;
            using (FcSql.Function tmpfc = new FcSql.Function())
            {
                string strSql = string.Empty;
                strSql = string.Format(" Select PriceUnitNo,PriceUnitName  from PRICEUNIT_MASTER");

                ds = tmpfc.SQL_DataSet(strSql);
            }

            return ds.GetXml();
        }
        /// <summary>
        /// PMWSCDNo is only the row's position when workshops are sorted by description, so it can
        /// shift when workshops are added; WS_CD is the stored code.
        /// </summary>
        [WebMethod]
        public static string getPMWSCD()
        {
            DataSet ds;
            using (FcSql.Function tmpfc = new FcSql.Function())
            {
                string strSql = string.Empty;
                strSql = string.Format("select ROW_NUMBER() over (order by WS_DESC) as PMWSCDNo,WS_DESC as PMWSCDName,WS_CD from PM.dbo.WORKSHOP_MASTER");

                ds = tmpfc.SQL_DataSet(strSql);
            }

            return ds.GetXml();
        }
        /// <summary>
        /// Returns the shop name or names recorded for one section number.
        /// </summary>
        [WebMethod]
        public static string getShop(string sectionno)
        {
            DataSet ds;
            using (FcSql.Function tmpfc = new FcSql.Function())
            {
                string strSql = string.Empty;
                strSql = string.Format(" Select ShopName  from SECTION_MASTER where SectionNo='{0}'", SqlText(sectionno));

                ds = tmpfc.SQL_DataSet(strSql);
            }

            return ds.GetXml();
        }
        /// <summary>
        /// Of all standard prices for the item, takes the one with the latest begin date, and the
        /// latest end date on a tie.
        /// </summary>
        [WebMethod]
        public static string getPrice(string itemno)
        {
            DataSet ds;
            using (FcSqlDBMaster.Function tmpfc = new FcSqlDBMaster.Function())
            {
                string strSql = string.Empty;
                strSql = string.Format(" select top 1 STD_PRC from PM.dbo.STD_PRICE_MASTER where ITEM_NO='{0}' order by BEG_EFF_DATE desc,END_EFF_DATE desc  ", SqlText(itemno));

                ds = tmpfc.SQL_DataSet(strSql);
            }

            return ds.GetXml();
        }

        
        /// <summary>
        /// parahd is base64 UTF-8 text holding fields 0 to 13 separated by '|': document number,
        /// section number, section, shop, scrap type number and name, NG source number and name,
        /// date as dd/mm/yyyy, user, then four approver names. paradt holds rows separated by '^',
        /// each with fields separated by '|'. The reply is either "docno|seq|seq|..." or the first
        /// error text.
        /// </summary>
        [WebMethod]
        public static string SaveScrapRow(string parahd, string paradt, string sendemail)
        {
            // Empty means no failure so far; the header and each row write into it, so it also
            // decides whether rows continue and what is returned.
            string strResult = string.Empty;
            string xdocno = string.Empty;
            string SavedSeq = string.Empty;
            string ApproveName1 = string.Empty;
            
            using (FcSql.Function fc = new FcSql.Function())
            {
                // Decoding sits outside the try, so text that is not valid base64 throws out of
                // the web method instead of being returned as a message.
                byte[] dataDecHD = Convert.FromBase64String(parahd);
                string decodeString = System.Text.Encoding.UTF8.GetString(dataDecHD);
                string[] split;
                split = decodeString.Split('|');
                try
                {
                    xdocno = split[0];
                    // An empty number means a new document: the highest stored DocNo, read as a
                    // number, plus one, padded to six digits, so 1234 gives "001235". With no
                    // documents the max is NULL, which prints as "", and the number comes from
                    // clsControlUI.GetXML("docno").
                    if (xdocno.Length == 0)
                    {
                        string strSQL = string.Format(" select max(convert(real,DocNo)) as DocNo from SCRAP_MASTER ");
                        DataTable tb = fc.SQL_DataTable(strSQL);
                        if (tb.Rows.Count == 0)
                        {
                            xdocno = clsControlUI.GetXML("docno");
                        }
                        else
                        {
                            foreach (DataRow row in tb.Rows)
                            {
                                if (row[0].ToString() == "")
                                {
                                    xdocno = clsControlUI.GetXML("docno");
                                }
                                else
                                {
                                    xdocno = (int.Parse(row[0].ToString()) + 1).ToString("000000");
                                }
                            }
                        }
                    }


                    // A header with too few fields throws here or above, and the catch turns that
                    // into the returned message.
                    string SectionNo = split[1];
                    string Section = split[2];
                    string Shop= split[3];

                    string ScrapTypeNo = split[4];
                    string ScrapType = split[5];
                    string NGFromNo = split[6];
                    string NGFrom = split[7];

                    string _DocDate = string.Empty;
                    //check dd/mm/yyyy
                    string[] splitdd;
                    // Years above 2500 are reduced by 543, so "15/06/2567" becomes "2024-06-15"
                    // plus the current time. Day and month are copied as given, without padding or
                    // checks.
                    splitdd = split[8].Split('/');
                    int xyear = int.Parse(splitdd[2]);


                    string _xyear = string.Empty;
                    if (xyear > 2500)
                    {
                        _xyear = (xyear - 543).ToString();
                    }
                    else
                    {
                        _xyear = xyear.ToString();
                    }
                    _DocDate = _xyear + "-" + splitdd[1] + "-" + splitdd[0] + " " + DateTime.Now.ToString("HH:mm:ss", new System.Globalization.CultureInfo("en-US"));

                    string UserCode = split[9]; 
                    ApproveName1 = split[10];
                    string ApproveName2 = split[11];
                    string ApproveName3 = split[12];
                    string ApproveName4 = split[13];

                    // Built here from the clock, so it is passed without SqlText.
                    string xDate2 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", new System.Globalization.CultureInfo("en-US"));


                    // A new document starts with DocStatus '0', FlagDel 0 and approval level 1.
                    string strSQL1 = string.Format(@" insert into SCRAP_MASTER ( DocNo, DocDate, SectionNo, Section, Shop, ScrapTypeNo, ScrapType, 
                                                NGFromNo, NGFrom, DocStatus, Create_User, Create_Datetime,FlagDel,ApproveLevel,
                                                ApproveName1,ApproveName2,ApproveName3,ApproveName4) 
                                                VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','0',
                                        '{9}','{10}',0,1,'{11}','{12}','{13}','{14}')"
                                            , SqlText(xdocno), SqlText(_DocDate), SqlText(SectionNo), SqlText(Section), SqlText(Shop), SqlText(ScrapTypeNo), SqlText(ScrapType), SqlText(NGFromNo), SqlText(NGFrom), SqlText(UserCode), xDate2, SqlText(ApproveName1), SqlText(ApproveName2), SqlText(ApproveName3), SqlText(ApproveName4));

                    // Resets the same status fields, so saving an existing document sends it back
                    // to approval level 1 and clears its delete flag.
                    string strSQL2 = string.Format(@" update SCRAP_MASTER SET DocDate= '{0}',SectionNo= '{1}',Section= '{2}',
                                    Shop= '{3}',ScrapTypeNo= '{4}',ScrapType= '{5}',NGFromNo= '{6}',NGFrom= '{7}',
                                    Update_user= '{8}',Update_Datetime= '{9}',DocStatus='0',FlagDel=0,ApproveLevel=1,ApproveName1='{10}',ApproveName2='{11}',
                                    ApproveName3='{12}',ApproveName4='{13}' Where DocNo= '{14}' "
                                                     , SqlText(_DocDate), SqlText(SectionNo), SqlText(Section), SqlText(Shop), SqlText(ScrapTypeNo), SqlText(ScrapType), SqlText(NGFromNo), SqlText(NGFrom), SqlText(UserCode), xDate2, SqlText(ApproveName1), SqlText(ApproveName2), SqlText(ApproveName3), SqlText(ApproveName4), SqlText(xdocno));


                    // A non-empty reply from ExecSQLStatement is treated as an error. Text
                    // containing "duplicate" in any case means the DocNo already exists, and the
                    // code then switches to the update.
                    strResult = fc.ExecSQLStatement(strSQL1);

                    // Only a document number that came with the header is saved again; a new one
                    // taken at the same time by another save stays an error.
                    if (strResult.ToLower().IndexOf("duplicate") != -1 && split[0].Length > 0)
                    {
                       strResult = fc.ExecSQLStatement(strSQL2);
                  
                    }

                }

                catch (Exception ex)
                { strResult = ex.Message; }


                // Rows are decoded even after a header failure; the loop then stops at its first
                // pass.
                byte[] dataDecDT = Convert.FromBase64String(paradt);
                string decodeStringdt = System.Text.Encoding.UTF8.GetString(dataDecDT);

                string[] arraydt;
                arraydt = decodeStringdt.Split('^');
                string[] splitdt;
                foreach (string rowdt in arraydt)
                {
                    // The rows stop at the header's or a row's first error, which is returned.
                    if (strResult.Length > 0) break;
                    // Empty entries, such as one after a trailing '^', are skipped.
                    if (rowdt.Length > 0)
                    {
                        splitdt = rowdt.Split('|');
                        // Rows with an empty model code are skipped and add no sequence number. A
                        // row needs at least 21 fields; a shorter one throws outside any try and
                        // leaves the method, while rows already saved stay saved.
                        if (splitdt[2].Length > 0)
                        {

                            string ItemNo = splitdt[0];
                            string PartName = splitdt[1];
                            string ModelCode = splitdt[2];
                            string Drawing = splitdt[3];
                            string PartBoi = splitdt[4];
                            string PartDefect = splitdt[5];
                            string PartQty = splitdt[6];
                            // Commas are stripped as thousands separators, so "1,250.50" is stored
                            // as "1250.50".
                            string PartPricePerUnit = splitdt[7].Replace(",", "");
                            // The stored price unit number is always "1", whatever unit text field
                            // 8 carries.
                            string PartPriceUnitNo = "1";
                            
                            string PartPriceUnit = splitdt[8];
                            // Field order is not column order: the model name is field 19, and
                            // field 15 is not read.
                            string ModelName = splitdt[19];
                            string PartLine = splitdt[9];
                            string PartMachine = splitdt[10];
                            string PartShift = splitdt[11];
                            string PartPmWscdNo = splitdt[12];
                            string PartPmWscd = splitdt[13];
                            string PartRemark = splitdt[14];
                            string _updateby = splitdt[16];
                            string _PartPriceScrap = splitdt[17].Replace(",", "");
                            string PartDefectDetail = splitdt[18];
                            string _seq = splitdt[20];
                           
                            string xDate3 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", new System.Globalization.CultureInfo("en-US"));
                            // Only the exact text "0" falls back to the per-unit price; "0.00" is
                            // kept as it is.
                            if (_PartPriceScrap=="0") { _PartPriceScrap = PartPricePerUnit; }


                            string strSQLD1 = string.Format(@" insert into SCRAP_DETAIL (DocNo, ItemNo, ModelCode,ModelName, Drawing,
                                                PartName, PartBoi, PartDefect, PartQty, PartPircePerUnit, PartPriceUnit, PartLine,
                                                PartMachine, PartShift, PartPmWscdNo, PartPmWscd, PartRemark, Create_User, 
                                                Create_Datetime,PartPriceUnitNo,FlagDel,PartPriceScrap,PartDefectDetail) VALUES ('{0}','{1}','{2}','{3}','{4}',
                                                '{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}',
                                                    '{13}','{14}','{15}','{16}','{17}','{18}','{19}',0,'{20}','{21}')"
                                                , SqlText(xdocno), SqlText(ItemNo.Replace(",", "")), SqlText(ModelCode), SqlText(ModelName), SqlText(Drawing), SqlText(PartName), SqlText(PartBoi), SqlText(PartDefect),
                                                SqlText(PartQty.Replace(",", "")), SqlText(PartPricePerUnit), SqlText(PartPriceUnit), SqlText(PartLine), SqlText(PartMachine), SqlText(PartShift), SqlText(PartPmWscdNo),
                                                SqlText(PartPmWscd), SqlText(PartRemark), SqlText(_updateby), xDate3, PartPriceUnitNo, SqlText(_PartPriceScrap), SqlText(PartDefectDetail));
                            // The update matches on DocNo and ItemNo only, while DeleteRow also
                            // matches Drawing and ModelCode. Setting FlagDel back to 0 brings back
                            // a row deleted earlier.
                            string strSQLD2 = string.Format(@" update SCRAP_DETAIL SET ModelCode= '{0}',PartName= '{1}',ModelName= '{15}',Drawing= '{2}',
                                  PartBoi= '{3}',PartDefect= '{4}',PartQty='{5}',PartPircePerUnit='{6}',PartPriceUnit='{7}',PartPriceUnitNo='{8}' , PartLine='{9}',
                                    PartMachine='{10}', PartShift='{11}',PartPmWscdNo='{12}', PartPmWscd='{13}', PartRemark='{14}', Update_User='{16}', Update_Datetime='{17}',
                                        FlagDel=0,PartPriceScrap='{20}',PartDefectDetail='{21}' Where DocNo= '{18}' and ItemNo='{19}'"
                                                        , SqlText(ModelCode), SqlText(PartName), SqlText(Drawing), SqlText(PartBoi), SqlText(PartDefect), SqlText(PartQty.Replace(",", "")), SqlText(PartPricePerUnit.Replace(",", "")), SqlText(PartPriceUnit), PartPriceUnitNo,
                                                         SqlText(PartLine), SqlText(PartMachine), SqlText(PartShift), SqlText(PartPmWscdNo), SqlText(PartPmWscd), SqlText(PartRemark), SqlText(ModelName),
                                                          SqlText(_updateby), xDate3, SqlText(xdocno), SqlText(ItemNo.Replace(",", "")), SqlText(_PartPriceScrap), SqlText(PartDefectDetail));

                            
                            // On success the row's sequence field is appended with a trailing '|',
                            // so the client learns which rows were stored; rows 1 and 3 give
                            // "1|3|".
                            strResult = fc.ExecSQLStatement(strSQLD1);
                            if (strResult.ToLower().IndexOf("duplicate") != -1)
                            {
                                strResult = fc.ExecSQLStatement(strSQLD2);
                            }
                            if (strResult.Length == 0)
                            { SavedSeq =SavedSeq+ _seq + "|"; }
                        }
                     }
                }
            }

            // Sent only when sendemail is exactly "Y" and the header and every row saved,
            // addressed to the first approver name.
            if (sendemail=="Y" && strResult.Length == 0)
            {

                clsControlUI.sendemail("1", "Scrap document waiting for approval.", ApproveName1);
            }

         
             // On success the reply is "001235|1|3|", or "001235|" when every row was skipped.
             if (strResult.Length==0)
            {
                strResult = xdocno + "|" + SavedSeq;
            }

            return strResult;
        }

        /// <summary>
        /// Looks up one defect code and its item text through the FcSqlDBMaster connection.
        /// </summary>
        [WebMethod]
        public static string getDefact(string defactno)
        {
            DataSet ds;
            using (FcSqlDBMaster.Function tmpfc = new FcSqlDBMaster.Function())
            {
                string strSql = string.Empty;
                strSql = string.Format(" select ERR_CODE,DFECT_ITEM from NSTDWH.dbo.EVTEDOR_Defect_Master Where ERR_CODE='{0}' ", SqlText(defactno));

                ds = tmpfc.SQL_DataSet(strSql);
            }

            return ds.GetXml();
        }


        /// <summary>
        /// Marks rows deleted by setting FlagDel to 1 instead of removing them. The returned text
        /// is ExecSQLStatement's reply, with empty meaning success as in SaveScrapRow.
        /// </summary>
        [WebMethod]
        public static string DeleteRow(string docno, string itemno, string drawing, string modelcode)
        {
            string strResult = string.Empty;
            using (FcSql.Function fc = new FcSql.Function())
            {
                string strSQL = string.Format(@"update SCRAP_DETAIL set FlagDel=1 Where DocNo='{0}' and ItemNo='{1}' and Drawing='{2}' and ModelCode='{3}' "
                    , SqlText(docno), SqlText(itemno), SqlText(drawing), SqlText(modelcode));

              strResult = fc.ExecSQLStatement(strSQL);
            }

           return strResult;
        }

        #endregion

        #region "Event"
        /// <summary>
        /// Binds only on the first request; on postbacks the dropdowns keep their items from view
        /// state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                using (FcSql.Function tmpfc = new FcSql.Function())
                {
               

                    string strSQL3 = string.Format(" Select NGFNo,NGFName  from NGF_MASTER ");
                    DataTable tb3 = tmpfc.SQL_DataTable(strSQL3);
                    DataRow row3 = tb3.NewRow();

                    // The placeholder's key is "" when the key column holds text; a numeric column
                    // rejects "", so the catch stores 0 instead.
                    try { row3[0] = ""; } catch { row3[0] = 0; }
                    row3[1] = "---Select---";

                    // Inserting at index 0 puts "---Select---" first, ahead of the rows from the
                    // query.
                    tb3.Rows.InsertAt(row3, 0);
                    ddl_ngfrom.DataSource = tb3; ddl_ngfrom.DataTextField = "NGFName"; ddl_ngfrom.DataValueField = "NGFNo";
                    ddl_ngfrom.DataBind();

                    string strSQL2 = string.Format(" Select SectionNo,SectionName  from SECTION_MASTER ");
                    DataTable tb2 = tmpfc.SQL_DataTable(strSQL2);
                    DataRow row2 = tb2.NewRow();

                    try { row2[0] = ""; } catch { row2[0] = 0; }
                    row2[1] = "---Select---";

                    tb2.Rows.InsertAt(row2, 0);
                    ddl_section.DataSource = tb2; ddl_section.DataTextField = "SectionName"; ddl_section.DataValueField = "SectionNo";
                    ddl_section.DataBind();

                    string strSQL1 = string.Format(" Select ScrapTypeNo,ScrapTypeName  from SCRAPTYPE_MASTER");
                    DataTable tb1 = tmpfc.SQL_DataTable(strSQL1);
                    DataRow row1 = tb1.NewRow();

                    try { row1[0] = ""; } catch { row1[0] = 0; }
                    row1[1] = "---Select---";

                    tb1.Rows.InsertAt(row1, 0);
                    ddl_scraptype.DataSource = tb1; ddl_scraptype.DataTextField = "ScrapTypeName"; ddl_scraptype.DataValueField = "ScrapTypeNo";
                    ddl_scraptype.DataBind();
                    

                }
            }
        }

        #endregion
    }
}
