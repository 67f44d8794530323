/*
 * Serves a paged table of per-meter energy, cost and CO2, and imports machines and equipment from
 * an uploaded workbook. getlogdata joins on-peak, off-peak and holiday sums for each meter, day
 * and period, then returns one 20-row page as DataSet XML. On a postback carrying a file,
 * Page_Load saves it and _fImport reads Sheet1 through Jet OLE DB. _fImport then upserts a
 * MachineMaster row and an EquipmentList row for each spreadsheet row, and throws once at the end
 * with every error collected. SqlText doubles single quotes for values placed inside SQL string
 * literals. getlogfile builds a 16-column table layout and returns an empty string.
 */
using AjaxControlToolkit;
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Globalization;


namespace SCRAP_WEB
{
    public class frmShowData : System.Web.UI.Page
    {
        /// <summary>
        /// Virtual path mapped with Server.MapPath; Page_Load creates the folder if it does not
        /// exist.
        /// </summary>
        protected string UploadFolderPath = "~/Uploads/";

        /// <summary>
        /// ASP.NET assigns these fields from markup controls with matching IDs; no code in this
        /// class reads them.
        /// </summary>
        protected System.Web.UI.WebControls.Panel Panel1;
        protected System.Web.UI.WebControls.Label lblPageName;
        protected System.Web.UI.WebControls.ImageButton imb_RDate;
        protected System.Web.UI.WebControls.Label lbl_To2;
        protected System.Web.UI.WebControls.ImageButton imb_RDate1;
        protected System.Web.UI.WebControls.Button btnserch;
        protected System.Web.UI.WebControls.Label seqno;
        protected System.Web.UI.WebControls.Label name;
        protected System.Web.UI.WebControls.Label date;
        protected System.Web.UI.WebControls.Label time;
        protected System.Web.UI.WebControls.Label opkw;
        protected System.Web.UI.WebControls.Label opkr;
        protected System.Web.UI.WebControls.Label opkb;
        protected System.Web.UI.WebControls.Label offpkw;
        protected System.Web.UI.WebControls.Label offpkr;
        protected System.Web.UI.WebControls.Label offpkb;
        protected System.Web.UI.WebControls.Label hldw;
        protected System.Web.UI.WebControls.Label hldr;
        protected System.Web.UI.WebControls.Label hldb;
        protected System.Web.UI.WebControls.Label tmtw;
        protected System.Web.UI.WebControls.Label tmtb;
        protected System.Web.UI.WebControls.Label tmtco2;
        protected System.Web.UI.WebControls.Label txt_seqno_0;
        protected System.Web.UI.WebControls.Label txt_name_0;
        protected System.Web.UI.WebControls.Label txt_date_0;
        protected System.Web.UI.WebControls.Label txt_time_0;
        protected System.Web.UI.WebControls.Label txt_opkw_0;
        protected System.Web.UI.WebControls.Label txt_opkr_0;
        protected System.Web.UI.WebControls.Label txt_opkb_0;
        protected System.Web.UI.WebControls.Label txt_offpkw_0;
        protected System.Web.UI.WebControls.Label txt_offpkr_0;
        protected System.Web.UI.WebControls.Label txt_offpkb_0;
        protected System.Web.UI.WebControls.Label txt_hldw_0;
        protected System.Web.UI.WebControls.Label txt_hldr_0;
        protected System.Web.UI.WebControls.Label txt_hldb_0;
        protected System.Web.UI.WebControls.Label txt_tmtw_0;
        protected System.Web.UI.WebControls.Label txt_tmtb_0;
        protected System.Web.UI.WebControls.Label txt_tmtco2_0;

        /// <summary>
        /// Doubles every single quote so the value stays inside a '...' literal, e.g. O'Neil
        /// becomes O''Neil. Null stays null, which string.Format writes as nothing.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        [WebMethod]
        public static string getlogdata(string currentpage,string startdate, string enddate,string yearprocess)
        {
            int _rowpage = 20;
            DataSet _ds;
            // A blank startdate replaces all three inputs. The range runs from January 1 of the
            // current year at 00:00:00 to tomorrow at 23:59:00, and yearprocess becomes the
            // current year. Any enddate or yearprocess sent is ignored in that case.
            if (startdate.Trim().Length == 0)
            {
                startdate = DateTime.Now.ToString("yyyy-01-01 00:00:00", new CultureInfo("en-US"));
                enddate = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd 23:59:00", new CultureInfo("en-US"));
                yearprocess = DateTime.Parse(startdate).Year.ToString();
            }

            int _page;
            // A non-numeric page leaves _page at 0. The filter then asks for RowNum -19 to 0 and
            // returns no rows. Example: page 3 with 20 rows per page gives RowNum 41 to 60.
            int.TryParse(currentpage, out _page);

            using (FcSql.Function fcsql = new FcSql.Function())
            {
                string _sql = string.Empty;
                // Crosses every meter with every listed day and every PeriodTime row, then
                // left-joins the three period sums over startdate..enddate. Rows with no energy in
                // any of the three are dropped. periodtime comes from the first non-null of a, b,
                // c. A missing rate shows as 0. Prices appear raw and rounded to 2 places. Each
                // CO2 part treats null as 0, and totalCo2 adds the three parts. Rows are numbered
                // newest day first, then period descending, then meter ID, before the page slice.
                _sql = string.Format(@"select *,convert(varchar(10),listday,102) as strdate from (select  ROW_NUMBER() OVER (order by listday desc,case when a.periodtime is NULL then case when b.periodtime is NULL then c.periodtime else b.periodtime end else a.periodtime end desc, mt.PowerMeter_ID)  as RowNum, mt.*,dayitem.*,case when a.periodtime is NULL then case when b.periodtime is NULL then c.periodtime else b.periodtime end else a.periodtime end as periodtime,
                                    a.PowerEnergy as onpeakvalue ,case when a.Rate_Bath is null then 0 else a.Rate_Bath end as onpeakunit,a.PowerEnergy * a.Rate_Bath as onpeakprice,round(a.PowerEnergy * a.Rate_Bath,2) as onpeakprice2,
                                    b.PowerEnergy as offpeakvalue ,case when b.Rate_Bath is null then 0 else b.Rate_Bath end as offpeakunit,b.PowerEnergy * b.Rate_Bath as offpeakprice,round(b.PowerEnergy * b.Rate_Bath,2) as offpeakprice2,
                                    c.PowerEnergy as holidayvalue ,case when c.Rate_Bath is null then 0 else c.Rate_Bath end as holidayunit,c.PowerEnergy * c.Rate_Bath as holidayprice,round(c.PowerEnergy * c.Rate_Bath,2) as holidayprice2,
                                    case when a.PowerEnergy * a.Rate_Co2 is NULL then 0 else  a.PowerEnergy * a.Rate_Co2 end as Co2Price1 ,
                                    case when b.PowerEnergy * b.Rate_Co2 is NULL then 0 else  b.PowerEnergy * b.Rate_Co2 end as Co2Price2,
                                    case when c.PowerEnergy * c.Rate_Co2 is NULL then 0 else  c.PowerEnergy * c.Rate_Co2 end as Co2Price3,
                                    case when a.PowerEnergy * a.Rate_Co2 is NULL then 0 else  a.PowerEnergy * a.Rate_Co2 end 
                                    + case when b.PowerEnergy * b.Rate_Co2 is NULL then 0 else  b.PowerEnergy * b.Rate_Co2 end 
                                    + case when c.PowerEnergy * c.Rate_Co2 is NULL then 0 else  c.PowerEnergy * c.Rate_Co2 end as totalCo2
                                    from PowerMeters as mt cross join listdate_of_year('{4}') as dayitem cross join PeriodTime as pt
                                    left outer join 
                                    powersum_normal('{2}','{3}',1,1) as a on mt.PowerMeter_ID = a.PowerMeter_ID and dayitem.listday=a.Date_Stamp and pt.periodtime=a.periodtime
                                    left outer join
                                    powersum_normal('{2}','{3}',2,1) as b on mt.PowerMeter_ID = b.PowerMeter_ID and dayitem.listday=b.Date_Stamp and pt.periodtime=b.periodtime
                                    left outer join
                                    powersum_holiday('{2}','{3}',1,2)  as c on mt.PowerMeter_ID = c.PowerMeter_ID
		                                    and dayitem.listday=c.Date_Stamp and pt.periodtime=c.periodtime 
		
		
		
	                                    Where a.PowerEnergy is NOT NULL
	                                    or b.PowerEnergy is NOT NULL or c.PowerEnergy is NOT NULL
	
                                    ) as temp WHERE RowNum BETWEEN ({0} - 1) * {1} + 1 AND {0} * {1}  ",
                                    _page,_rowpage,SqlText(startdate),SqlText(enddate),SqlText(yearprocess));
                _ds = fcsql.SQL_DataSet(_sql);
                fcsql.closeconnection();
            }
            // Returns the DataSet serialized as XML text for the client to parse.
            return _ds.GetXml();
        }

        /// <summary>
        /// The 16 columns are No (int), then Name, Date, Time and on-peak, off-peak, holiday and
        /// total figures, all strings. No rows are added, and the method returns an empty string
        /// regardless.
        /// </summary>
        [WebMethod]
        public static string getlogfile()
        {

            DataTable dtCsv = new DataTable();
            dtCsv.Columns.AddRange(new DataColumn[] { new DataColumn("No"
                , typeof(int)), new DataColumn("Name", typeof(string)),
                                                    new DataColumn("Date", typeof(string))
                , new DataColumn("Time", typeof(string)),
                 new DataColumn("OnPeak_KWh", typeof(string)), new DataColumn("OnPeak_Rate_Unit", typeof(string)),
                 new DataColumn("OnPeak_Price", typeof(string)), new DataColumn("OffPeak_KWh", typeof(string)),
                 new DataColumn("OffPeak_Rate_Unit", typeof(string)), new DataColumn("OffPeak_Price", typeof(string)),
                 new DataColumn("Holidays_KWh", typeof(string)), new DataColumn("Holidays_Rate_Unit", typeof(string)),
                 new DataColumn("Holidays_Price", typeof(string)),new DataColumn("Total_KWh", typeof(string)),
                 new DataColumn("Total_Price", typeof(string)), new DataColumn("Total_CO2", typeof(string))});

            return "";
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The posted workbook is saved under UploadFolderPath and imported.
            if (IsPostBack && Request.Files.Count > 0 && Request.Files[0].ContentLength > 0)
            {
                string _folder = Server.MapPath(UploadFolderPath);
                Directory.CreateDirectory(_folder);
                // Path.GetFileName drops any client-side directory part of the posted name. A
                // later upload with the same name is saved over the earlier file.
                string _path = Path.Combine(_folder, Path.GetFileName(Request.Files[0].FileName));
                Request.Files[0].SaveAs(_path);
                // Any InvalidOperationException from the import propagates out of Page_Load.
                _fImport(_path);
            }
        }

        private void _fImport(string _file)
        {
            string strfileName = _file;

            // Jet 4.0 with Excel 8.0 reads Excel 97-2003 workbooks. By default the first sheet row
            // is taken as column headers, so data starts on the second row.
            string connectionStr = "Provider=Microsoft.Jet.OLEDB.4.0;"
                    + "Data Source=" + strfileName + ";" + "Extended Properties='Excel 8.0;'";

            // The workbook must contain a sheet named Sheet1, or Fill throws before any row is
            // imported.
            string str = "select * from [Sheet1$]";

            DataTable dtl = new DataTable();
            using (OleDbConnection conn = new OleDbConnection(connectionStr))
            using (OleDbDataAdapter ada = new OleDbDataAdapter(str, conn))
            {
                // Fill opens and closes the connection itself; the whole sheet is loaded before
                // any database write.
                ada.Fill(dtl);
            }

            // Collects error text from every row so that one bad row does not stop the rest.
            ArrayList notegroup = new ArrayList();

            string _errmsg = string.Empty;

            string _equid = string.Empty;

            using (FcSql.Function fcsql = new FcSql.Function())
            {

                foreach (DataRow _dr in dtl.Rows)
                {
                    try
                    {
                        _equid = string.Empty;

                        // Columns are read by position: 0 line group, 2 part number, 3 machine ID,
                        // 4 machine name. Column 1 is not read. Each value has its quotes doubled
                        // before going into the SQL.
                        string _linegroup = SqlText(_dr[0].ToString());
                        string _part_no_inter = SqlText(_dr[2].ToString());
                        string _company = SqlText(_dr[4].ToString());
                        string _machine_id = SqlText(_dr[3].ToString());

                        // A missing userid cookie makes .Value throw. The catch below records that
                        // message, and the row is skipped.
                        string _create_user = SqlText(Request.Cookies["userid"].Value);

                        // machine_piz is always written as an empty string on both insert and
                        // update.
                        string _machine_pz = "";

                        // One timestamp per row serves both the insert and the fallback update.
                        string _nowdatetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", new CultureInfo("en-US"));
                        string _sql = string.Format(" insert into MachineMaster (machineid, machinename, flagdel, create_user, create_datetime,machine_piz) "
                                                    + "VALUES ('" + _machine_id + "','" + _company + "',0,'" + _create_user + "','" + _nowdatetime + "','" + _machine_pz + "')");
                        string _sql_update = string.Format(" update MachineMaster SET machinename= '" + _company + "',update_user='" + _create_user + "', "
                                                        + "update_datetime= '" + _nowdatetime + "',machine_piz='" + _machine_pz + "' Where machineid= '" + _machine_id + "' ");

                        // ExecSQLStatement returns error text; an empty string counts as success.
                        _errmsg = fcsql.ExecSQLStatement(_sql);
                        // Insert first; only a duplicate-key error message turns it into an
                        // update, so any other error leaves the row unchanged and is reported.
                        if (_errmsg.ToLower().IndexOf("duplicate") != -1)
                        {
                            _errmsg = fcsql.ExecSQLStatement(_sql_update);
                        }
                        if (_errmsg.Length > 0) notegroup.Add(_errmsg);

                        #region checkequid
                        // Equipment is matched on the machine ID, line group and part number
                        // together. A match reuses its equid.
                        string _select = string.Format("select equid,linegroupid,partnumber from EquipmentList Where machineid='{0}' and linegroupid='{1}' and partnumber='{2}' "
                                                            , _machine_id, _linegroup, _part_no_inter);
                        DataTable _dtEquid = fcsql.SQL_DataTable(_select);
                        if (_dtEquid.Rows.Count > 0)
                        {
                            _equid = _dtEquid.Rows[0]["equid"].ToString();
                        }

                        if (_equid.Length == 0)
                        {
                            string _eqid_max = "";
                            // A new equid is the largest existing one, read as a number, plus one.
                            // Example: a maximum of 41 gives 42. On an empty table the aggregate
                            // still returns one row holding NULL, which reads as "" and yields 1.
                            string _sqleq = string.Format(" select max(convert(real,equid)) as id from EquipmentList ");
                            DataTable _dtEquidR = fcsql.SQL_DataTable(_sqleq);
                            if (_dtEquidR.Rows.Count == 0)
                            {
                                _eqid_max = "1";
                            }
                            else
                            {
                                foreach (DataRow _drEq in _dtEquidR.Rows)
                                {

                                    if (_drEq[0].ToString() == "")
                                    {
                                        _eqid_max = "1";
                                    }
                                    else
                                    {
                                        int _a = (int.Parse(_drEq[0].ToString()) + 1);
                                        _eqid_max = _a.ToString();
                                    }

                                }
                            }
                            _equid = _eqid_max;

                        }
                        #endregion

                        _sql = string.Format(" insert into EquipmentList (equid, partnumber, linegroupid, machineid, flagdel, create_user, create_datetime) "
                                                    + "VALUES ('" + _equid + "','" + _part_no_inter + "','" + _linegroup + "','" + _machine_id + "',0,'" + _create_user + "','" + _nowdatetime + "')");
                        _sql_update = string.Format(" update EquipmentList SET partnumber='" + _part_no_inter + "', linegroupid= '" + _linegroup + "', "
                                                        + "machineid= '" + _machine_id + "',Update_user= '" + _create_user + "',Update_Datetime= '" + _nowdatetime + "' Where equid= '" + _equid + "' ");

                        // An existing equid collides on insert and falls back to an update, so a
                        // reimported row refreshes rather than duplicates; a new equid taken at the
                        // same time by another import stays an error.
                        _errmsg = fcsql.ExecSQLStatement(_sql);
                        if (_errmsg.ToLower().IndexOf("duplicate") != -1 && _dtEquid.Rows.Count > 0)
                        {
                            _errmsg = fcsql.ExecSQLStatement(_sql_update);
                        }
                        if (_errmsg.Length > 0) notegroup.Add(_errmsg);


                        // Connection is closed after each row; an exception on a row skips only
                        // that row and the loop continues; the errors are reported at the end.
                        fcsql.closeconnection();
                    }
                    catch (Exception ex)
                    {
                        notegroup.Add(ex.Message);
                    }
                }

            }
            if (notegroup.Count > 0)
            {
                // Thrown after all rows are processed, so rows written before an error stay
                // written. Messages are joined with "; ".
                throw new InvalidOperationException("Import errors: " + string.Join("; ", notegroup.ToArray()));
            }
        }
    }
}
