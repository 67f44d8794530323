/*
 * Rebuilds daily cost bars from pm_log(), then forecasts the rest of the current week from
 * readings taken seven days earlier. It also moves the LastIdLog checkpoint and returns the time
 * of that run. Every statement goes through one FcSql.Function connection. The order of steps
 * matters: the forecast starts from the newest 'sub' reading whose log_id is past log_id_last, so
 * the checkpoint may only move after the forecast. The result is the stored datetime_last in
 * "yyyy-MM-dd HH:mm:ss" form, or an empty string if no row exists or it cannot be parsed.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Web.Services;

namespace SCRAP_WEB
{
    public class frmConvertData : System.Web.UI.Page
    {

        /// <summary>
        /// A static page method, so page script can call it without a page instance; it takes no
        /// arguments.
        /// </summary>
        [WebMethod]
        public static string getsummary_data()
        {
            // Stays empty unless the last step reads back a parseable datetime_last.
            string _lastconvert = string.Empty;

            using (FcSql.Function fcsql = new FcSql.Function())
            {
                #region Query Summary
                //Delete Actual Cost Forecast Bar
                string _dels = string.Format(@"delete a from DataCostBar as  a  
                                                inner join 
                                                (select a.Date_Stamp from pm_log() as a
	                                                group by a.Date_Stamp) as b on a.Date=b.Date_Stamp
												
                                                Insert into DataCostBar
													select  a.Date_Stamp,round(sum(PowerEnergy * Rate_Bath),2) as amt,0,round(sum(PowerEnergy * Rate_Bath),2) as tmt from pm_log() as a
	                                                group by a.Date_Stamp   ");
                // One batch deletes and re-inserts the bar for each Date_Stamp that pm_log()
                // returns. The new row holds the summed PowerEnergy * Rate_Bath rounded to 2
                // places, then a 0, then the same sum again. Bars for dates absent from pm_log()
                // are left untouched.
                fcsql.ExecSQLStatement(_dels);

                //Find last time stamp in log day
                string _time_stamp = string.Empty;
                string _date_stamp = string.Empty;
                // The newest 'sub' reading after the checkpoint, ordered by date and then time,
                // descending. Its date and time decide which day, and which part of it, gets a
                // forecast.
                string _timestamp_sql = string.Format(@"select top 1 DatePart(Week,Date_Stamp) as weekno,Date_Stamp,convert(varchar(20),Time_Stamp) as Time_Stamp from PowerMeterLog WHERE (CHARINDEX('sub', Control_Type) > 0)
	                                                and log_id > (select log_id_last from LastIdLog) ORDER BY  Date_Stamp desc, Time_Stamp DESC");
                DataTable _dtStamp = fcsql.SQL_DataTable(_timestamp_sql);
                // With no reading past the checkpoint both stamps stay empty, and the length check
                // below skips the whole forecast.
                if (_dtStamp.Rows.Count > 0)
                {
                    _time_stamp = _dtStamp.Rows[0]["Time_Stamp"].ToString();
                    _date_stamp = _dtStamp.Rows[0]["Date_Stamp"].ToString();
                }

                // A last reading at 23:59:00 means the day is complete and needs no forecast. The
                // query pairs each meter's consecutive hourly readings (Time_Stamp containing
                // ':00:00') by row number and prices the energy delta at the later reading's rate.
                // A negative delta counts as 0. Example: last reading at 14:00:00 on day D. Only
                // pairs whose later reading falls between D-7 14:00:00 and D-7 23:59:00 are
                // summed, giving the cost of the rest of the same weekday a week earlier.
                if(_time_stamp != "23:59:00" && _time_stamp.Length > 0)
                {
                    //Summary Last Day
                    string _sumlastday = string.Format(@"select round(sum((case when b.PowerEnergy-a.PowerEnergy<0 then 0 else b.PowerEnergy-a.PowerEnergy end) * b.Rate_Bath),2) as amt from (select * from 
				                                    (select Row_number() over (Partition by PowerMeter_ID order by PowerMeter_ID,Date_Stamp,Time_Stamp) as numrow,  * from PowerMeterLog
				                                    Where Charindex('Sub',Control_Type)>0 and Charindex(':00:00',Time_Stamp)>0) as temp1) as a
                                                    inner join 
                                                    (select * from 
				                                    (select Row_number() over (Partition by PowerMeter_ID order by  PowerMeter_ID,Date_Stamp,Time_Stamp) as numrow,  * from PowerMeterLog
				                                    Where Charindex('Sub',Control_Type)>0 and Charindex(':00:00',Time_Stamp)>0 ) as temp2)
				                                    as b on a.numrow + 1 = b.numrow and a.PowerMeter_ID=b.PowerMeter_ID
				
                                                    Where replace(convert(varchar(10),b.date_stamp,102),'.','-')+' '+convert(varchar(20),b.Time_Stamp)  between  DateAdd(Day,-7,'{0} {1}') and  DateAdd(Day,-7,'{0} 23:59:00') ",
                                                    DateTime.Parse(_date_stamp).ToString("yyyy-MM-dd", new CultureInfo("en-US")),
                                                    _time_stamp);
                    DataTable _dtsumdays = fcsql.SQL_DataTable(_sumlastday);

                    // An aggregate query returns one row even with no matching readings; amt is
                    // then empty and the day keeps a forecast of 0.
                    if (_dtsumdays.Rows.Count > 0 && _dtsumdays.Rows[0]["amt"].ToString().Length > 0)
                    { 
                        //Update forecast to last day
                        string _upd_forward = string.Format(@"update DataCostBar set cost_forecast={0},cost_amt=cost_actual + {0} Where Date='{1}'",
                                                            _dtsumdays.Rows[0]["amt"].ToString(),
                                                            DateTime.Parse(_date_stamp).ToString("yyyy-MM-dd", new CultureInfo("en-US")));
                        // Example: cost_actual 120.50 with a forecast of 35.25 stores
                        // cost_forecast 35.25 and cost_amt 155.75 on day D.
                        fcsql.ExecSQLStatement(_upd_forward);
                    }

                    //Find remaining days of the week
                    string _weekdays_forward = string.Format(@"select listday from listdate_of_year('{1}-01-01') where weekno in 
                                                            (select weekno from listdate_of_year('{1}-01-01') 
                                                            Where listday='{0}' ) and listday>'{0}'",
                                                            DateTime.Parse(_date_stamp).ToString("yyyy-MM-dd", new CultureInfo("en-US")),
                                                            DateTime.Parse(_date_stamp).ToString("yyyy", new CultureInfo("en-US")));
                    // listdate_of_year for D's year supplies each day's weekno. Only days after D
                    // with D's weekno are returned, so when D ends its week the loop below runs
                    // zero times.
                    DataTable _dtweekdays = fcsql.SQL_DataTable(_weekdays_forward);
                    // Each later day L in the week is forecast as a whole day, from L-7 00:00:00
                    // to L-7 23:59:00.
                    foreach (DataRow _dr in _dtweekdays.Rows)
                    {
                        //Summary Day
                        string _sumday = string.Format(@"select round(sum((case when b.PowerEnergy-a.PowerEnergy<0 then 0 else b.PowerEnergy-a.PowerEnergy end) * b.Rate_Bath),2) as amt from (select * from 
				                                    (select Row_number() over (Partition by PowerMeter_ID order by PowerMeter_ID,Date_Stamp,Time_Stamp) as numrow,  * from PowerMeterLog
				                                    Where Charindex('Sub',Control_Type)>0 and Charindex(':00:00',Time_Stamp)>0) as temp1) as a
                                                    inner join 
                                                    (select * from 
				                                    (select Row_number() over (Partition by PowerMeter_ID order by  PowerMeter_ID,Date_Stamp,Time_Stamp) as numrow,  * from PowerMeterLog
				                                    Where Charindex('Sub',Control_Type)>0 and Charindex(':00:00',Time_Stamp)>0 ) as temp2)
				                                    as b on a.numrow + 1 = b.numrow and a.PowerMeter_ID=b.PowerMeter_ID
				
                                                    Where replace(convert(varchar(10),b.date_stamp,102),'.','-')+' '+convert(varchar(20),b.Time_Stamp)  between  DateAdd(Day,-7,'{0} 00:00:00') and  DateAdd(Day,-7,'{0} 23:59:00') ",
                                                    DateTime.Parse(_dr["listday"].ToString()).ToString("yyyy-MM-dd", new CultureInfo("en-US")));
                                                    
                        DataTable _dtsumday = fcsql.SQL_DataTable(_sumday);

                        if (_dtsumday.Rows.Count > 0)
                        {
                            //Delete Forecast Day
                            string _dels_day = string.Format(@"delete from  DataCostBar Where Date='{0}' and cost_actual=0" ,
                                                                DateTime.Parse(_dr["listday"].ToString()).ToString("yyyy-MM-dd", new CultureInfo("en-US")));
                            // Only a forecast-only row for L (cost_actual 0) is removed, so a
                            // rerun replaces the forecast instead of stacking it, and a day that
                            // already has actual cost keeps its row.
                            fcsql.ExecSQLStatement(_dels_day);

                            //Insert Forecast Day
                            string _ins_forward = string.Format(@"insert into DataCostBar select '{0} 00:00:00.000', 0, cost_actual as tmt,cost_actual as amt from DataCostBar Where Date between  DateAdd(Day,-7,'{0} 00:00:00') and  DateAdd(Day,-7,'{0} 23:59:00')  ",
                                                            DateTime.Parse(_dr["listday"].ToString()).ToString("yyyy-MM-dd", new CultureInfo("en-US")));
                            // Copies the bar dated seven days before L, with 0 as actual and that
                            // day's cost_actual in both other columns. If no bar exists for L-7,
                            // nothing is inserted for L.
                            fcsql.ExecSQLStatement(_ins_forward);
                        }
                    }
                }
                #endregion

                #region Update Data Monitor
                // max(log_id) is NULL when no rows are newer; the checkpoint then stays where it is.
                string _datesql = string.Format("update LastIdLog SET log_id_last = coalesce(num, log_id_last) from (select max(log_id) as num from PowerMeterLog"
                                            + "	 Where log_id > (select log_id_last from LastIdLog)) as temp");
                // Runs only after the forecast. Moving the checkpoint first would leave the
                // timestamp query above with no newer rows.
                fcsql.ExecSQLStatement(_datesql);

                // Records the server's local time of this run in a fixed en-US format.
                _datesql = string.Format("update  LastIdLog SET datetime_last='{0}' ",
                                             DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", new CultureInfo("en-US")));
                fcsql.ExecSQLStatement(_datesql);
                #endregion

                #region Select Last Convert
                string _lastdatetime = string.Format("select datetime_last from LastIdLog ");
                DataTable _tabData = fcsql.SQL_DataTable(_lastdatetime);
                if (_tabData.Rows.Count > 0)
                {
                    try
                    {
                        // A value that fails to parse is swallowed, and the method returns an
                        // empty string.
                        _lastconvert = DateTime.Parse(_tabData.Rows[0]["datetime_last"].ToString()).ToString("yyyy-MM-dd HH:mm:ss", new CultureInfo("en-US"));
                    }
                    catch { }
                }
                fcsql.closeconnection();
                #endregion
            }
            return _lastconvert;
        }

        /// <summary>
        /// Empty; the page's work is done through the static method above.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
