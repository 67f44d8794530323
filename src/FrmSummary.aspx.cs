/*
 * Returns monthly per-meter energy and cost split into day, night and holiday, for one group of
 * meters whose Control_Type contains Sub_Main. Also returns a meter list filtered by a Sub_Main
 * suffix and binds a box dropdown on first load. Both web methods return DataSet XML.
 * SqlNumberList cleans the year list before it goes into an IN clause.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Globalization;

namespace SCRAP_WEB
{
    public class frmSummary : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Panel Panel1;
        protected System.Web.UI.WebControls.Label lblPageName;
        protected System.Web.UI.WebControls.ImageButton imb_RDate;
        protected System.Web.UI.WebControls.Label lbl_To2;
        protected System.Web.UI.WebControls.ImageButton imb_RDate1;
        protected System.Web.UI.WebControls.Button btnserch;
        protected System.Web.UI.WebControls.DropDownList ddlmain;
        protected System.Web.UI.WebControls.Label seqno_month0;
        protected System.Web.UI.WebControls.Label name_month0;
        protected System.Web.UI.WebControls.Label month_month0;
        protected System.Web.UI.WebControls.Label daykwh_month0;
        protected System.Web.UI.WebControls.Label daybaht_month0;
        protected System.Web.UI.WebControls.Label nightkwh_month0;
        protected System.Web.UI.WebControls.Label nightbaht_month0;
        protected System.Web.UI.WebControls.Label holidaykwh_month0;
        protected System.Web.UI.WebControls.Label holidaybaht_month0;
        protected System.Web.UI.WebControls.Label allkwh_month0;
        protected System.Web.UI.WebControls.Label allbaht_month0;
        protected System.Web.UI.WebControls.Label txt_seqno_month0_0;
        protected System.Web.UI.WebControls.Label txt_name_month0_0;
        protected System.Web.UI.WebControls.Label txt_daykwh_month0_0;
        protected System.Web.UI.WebControls.Label txt_daybaht_month0_0;
        protected System.Web.UI.WebControls.Label txt_nightkwh_month0_0;
        protected System.Web.UI.WebControls.Label txt_nightbaht_month0_0;
        protected System.Web.UI.WebControls.Label txt_holidaykwh_month0_0;
        protected System.Web.UI.WebControls.Label txt_holidaybaht_month0_0;
        protected System.Web.UI.WebControls.Label txt_allkwh_month0_0;
        protected System.Web.UI.WebControls.Label txt_allbaht_month0_0;

        /// <summary>
        /// Keeps only the comma-separated parts that parse as int, trimmed, so the IN list holds
        /// nothing but numbers. Example: "2023, x ,2024" becomes "2023,2024".
        /// </summary>
        private static string SqlNumberList(string value)
        {
            return string.Join(",", value.Split(',')
                                         .Select(s => s.Trim())
                                         .Where(s => { int n; return int.TryParse(s, out n); }));
        }

        [WebMethod]
        public static string getsummary_data(string startdate, string enddate,string month, string year, string groupid)
        {
            DataSet _ds;
            // Overwrites the enddate argument with midnight one month after startdate; a start on
            // the 1st gives the 1st of the next month.
            enddate = DateTime.Parse(startdate).AddMonths(1).ToString("yyyy-MM-dd 00:00:00", new CultureInfo("en-US"));
            
            // With no year given, it uses the years of startdate and enddate. A December start
            // yields two years, e.g. "Y,Y+1"; otherwise the same year appears twice.
            if (year.Length == 0)
            {
                year = DateTime.Parse(startdate).Year.ToString() + 
                    "," + DateTime.Parse(enddate).Year.ToString();
            }

            int _month;
            // Non-numeric month or groupid becomes 0, and that 0 is still applied as a filter
            // value.
            int.TryParse(month, out _month);
            int _groupid;
            int.TryParse(groupid, out _groupid);

            using (FcSql.Function fcsql = new FcSql.Function())
            {
                string _sql = string.Empty;
                // Meters in the group with Sub_Main in Control_Type are left-joined to the three
                // summaries: normal with (1,1), normal with (1,2), and holiday with 2. Null sums
                // become 0, and AllKwh and AllBaht add the three parts. sum_month and sum_year
                // come from the first non-null summary, so a meter with none is filtered out by
                // the month/year test. The outer join back to PowerMeters keeps every meter, with
                // null totals where nothing matched.
                _sql = string.Format(" select * from PowerMeters as pm left outer join "
                                    + "(select *,daykwh+nightkwh+holidaykwh as AllKwh,daybaht+nightbaht+holidaybaht as AllBaht from "
                                    + "(select case when a.sum_month is null then case when b.sum_month is null then c.sum_month else b.sum_month end else a.sum_month end as sum_month,"
                                    + "case when a.sum_year is null then case when b.sum_year is null then c.sum_year else b.sum_year end else a.sum_year end as sum_year, "
                                    + " mt.PowerMeter_ID,mt.PowerMeter_Name,case when a.sum_PowerEnergy is null then 0 else a.sum_PowerEnergy end as daykwh,"
                                    + "case when a.sum_Bath is null then 0 else a.sum_Bath end as daybaht,"
                                    + "case when b.sum_PowerEnergy is null then 0 else b.sum_PowerEnergy end as nightkwh,"
                                    + "case when b.sum_Bath is null then 0 else b.sum_Bath end as nightbaht,"
                                    + "case when c.sum_PowerEnergy is null then 0 else c.sum_PowerEnergy end as holidaykwh,"
                                    + "case when c.sum_Bath is null then 0 else c.sum_Bath end as holidaybaht from "
                                    + "PowerMeters as mt left outer join "
                                    + " powersummary_normal('{0}','{1}',1,1) "
                                    + "	as a on mt.PowerMeter_ID=a.PowerMeter_ID "
                                    + "left outer join "
                                    + " powersummary_normal('{0}','{1}',1,2) "
                                    + "	as b on mt.PowerMeter_ID=b.PowerMeter_ID "
                                    + "left outer join "
                                    + " powersummary_holiday('{0}','{1}',2) "
                                    + "	as c on mt.PowerMeter_ID=c.PowerMeter_ID "
                                    + " Where mt.Group_ID={4} and charindex('Sub_Main',mt.Control_Type)>0 "
                                    + ") as temp "
                                    + " Where sum_month={2} and sum_year in ({3})"
                                    + ") as tmp_log "
                                    + " on  pm.PowerMeter_ID=tmp_log.PowerMeter_ID",
                                     DateTime.Parse(startdate).ToString("yyyy-MM-dd HH:mm:ss", new CultureInfo("en-US")),DateTime.Parse(enddate).ToString("yyyy-MM-dd HH:mm:ss", new CultureInfo("en-US")),
                                     _month, SqlNumberList(year),_groupid);
                _ds = fcsql.SQL_DataSet(_sql);
                fcsql.closeconnection();
            }
            return _ds.GetXml();
        }

        [WebMethod]
        public static string getitem_master(string type)
        {
            DataSet _ds;
            using (FcSql.Function fcsql = new FcSql.Function())
            {
                string _sql = string.Empty;
                _sql = string.Format(" select PowerMeter_ID,PowerMeter_Name from PowerMeters " 
                                    + " Where Charindex('Sub_Main{0}',Control_type)>0 order by PowerMeter_ID ",
                                    type == null ? null : type.Replace("'", "''"));
                _ds = fcsql.SQL_DataSet(_sql);
                fcsql.closeconnection();
            }
            return _ds.GetXml();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The box list is queried and bound only on the first request, not on postbacks.
            if (!IsPostBack)
            {

                using (FcSql.Function fcsql = new FcSql.Function())
                {
                    string _sql = string.Format(" select boxname,boxcode,boxmaincode from PowerBoxItem Where BoxType=1 ");
                    DataTable _dt = fcsql.SQL_DataTable(_sql);

                    // Shows boxname and posts boxmaincode as the selected value; boxcode is not
                    // bound.
                    ddlmain.DataSource = _dt;
                    ddlmain.DataTextField = "boxname";
                    ddlmain.DataValueField = "boxmaincode";
                    ddlmain.DataBind();

                    fcsql.closeconnection();
                }
            }
        }
    }
}
