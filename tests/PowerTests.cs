/*
 * Checks the power-meter pages through their page methods, against a database that the constructor
 * empties. Readings inserts hourly sub-meter rows with SQL. Convert runs the conversion that fills
 * DataCostBar and moves the checkpoint in LastIdLog, and Bars and Checkpoint read those two
 * results back. The ShowData and Summary tests read the same inserted rows through the log and
 * summary page methods and parse the XML they return with Rows.
 */
using static SCRAP_WEB.Tests.Site;

namespace SCRAP_WEB.Tests;

// Power meters: cost bars with forecast, meter log, monthly summary.
public class PowerTests
{
    public PowerTests()
    {
        // Each test starts with no readings, no bars and a checkpoint of 0, so the conversion
        // covers every row the test inserts.
        Exec("delete from PowerMeterLog; delete from DataCostBar; update LastIdLog set log_id_last = 0");
    }

    // Hourly readings of the sub-meters 2 and 3 from the first day's 00:00 up to 'until':
    // each hour meter m uses m kWh at 4 baht (20 baht an hour for both), on-peak 09:00 to 22:00,
    // Sundays are holidays.
    static void Readings(string firstDay, string until, string time = null) => Exec($@"
        insert into PowerMeterLog (PowerMeter_ID, Date_Stamp, Time_Stamp, PowerEnergy, Control_Type, Rate_Bath, Rate_Co2, TariffType, DayType)
        select m, t::date, coalesce({(time == null ? "null" : $"'{time}'")}, to_char(t, 'HH24:MI:SS')), extract(epoch from t) / 3600 * m, 'Sub_Main1', 4, 0.5,
            case when extract(hour from t) between 9 and 22 then 1 else 2 end, case when extract(dow from t) = 0 then 2 else 1 end
        from generate_series(2, 3) m, generate_series(timestamp '{firstDay}', timestamp '{until}', interval '1 hour') t
        order by t, m");

    /// <summary>
    /// Runs the conversion with no arguments; the first test expects its answer to begin with
    /// today's date as yyyy-MM-dd.
    /// </summary>
    static string Convert() => Call("FrmConvertData", "getsummary_data", new { });

    /// <summary>
    /// Lists every bar by day as MM-DD=actual/forecast/amount, so one string comparison checks all
    /// the bars and their order.
    /// </summary>
    static string Bars() => (string)Scalar(
        "select string_agg(to_char(Date, 'MM-DD') || '=' || cost_actual || '/' || cost_forecast || '/' || cost_amt, ' ' order by Date) from DataCostBar");

    static object Checkpoint() => Scalar("select log_id_last from LastIdLog");

    [Fact]
    public void ConvertData_BuildsDailyBarsAndForecastsFromTheWeekBefore_AndMovesTheCheckpoint()
    {
        // The readings run from 05-03 00:00 to 05-10 14:00 at 20 baht an hour. The 460 of 05-03 is
        // 23 hours and each full day is 480. 05-10 has 300 actual and a 200 forecast, 500 in all.
        // 05-11 has no reading and gets the week-before 480 as forecast only.
        Readings("2024-05-03", "2024-05-10 14:00");

        Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), Convert()[..10]);

        Assert.Equal("05-03=460.00/0.00/460.00 05-04=480.00/0.00/480.00 05-05=480.00/0.00/480.00 05-06=480.00/0.00/480.00 "
            + "05-07=480.00/0.00/480.00 05-08=480.00/0.00/480.00 05-09=480.00/0.00/480.00 05-10=300.00/200.00/500.00 05-11=0.00/480.00/480.00", Bars());
        Assert.Equal(Scalar("select max(log_id) from PowerMeterLog"), Checkpoint());
    }

    [Fact]
    public void ConvertData_NoNewReadingsKeepsTheCheckpoint_AndTheNextReadingReplacesItsDaysBar()
    {
        Readings("2024-05-03", "2024-05-10 14:00");
        Convert();
        object checkpoint = Checkpoint();
        string bars = Bars();

        // A second run with nothing new must change neither the checkpoint nor any bar.
        Convert();
        Assert.Equal(checkpoint, Checkpoint());
        Assert.Equal(bars, Bars());

        // One more hour on 05-10 moves 20 baht from forecast to actual: 300/200 becomes 320/180,
        // the total stays 500, and a 05-11 bar still follows.
        Readings("2024-05-10 15:00", "2024-05-10 15:00");
        Convert();
        Assert.Contains("05-10=320.00/180.00/500.00 05-11", Bars());
        Assert.Equal(Scalar("select max(log_id) from PowerMeterLog"), Checkpoint());
    }

    [Fact]
    public void ConvertData_ADayWhoseLastReadingIs2359GetsNoForecast()
    {
        Readings("2024-05-03", "2024-05-10 14:00");
        // A second 14:00 reading for each meter is stamped 23:59:00. With it, 05-10 keeps its 300
        // actual with no forecast, and no 05-11 bar follows.
        Readings("2024-05-10 14:00", "2024-05-10 14:00", "23:59:00");

        Convert();

        Assert.EndsWith("05-10=300.00/0.00/300.00", Bars());
    }

    /// <summary>
    /// Asks the log page for one page of May 2024; startdate can be overridden, and an empty one is
    /// tested further down.
    /// </summary>
    static List<System.Xml.Linq.XElement> Log(string currentpage, string startdate = "2024-05-01 00:00:00") =>
        Rows(Call("FrmShowData", "getlogdata", new { currentpage, startdate, enddate = "2024-05-31 23:59:00", yearprocess = "2024" }));

    [Fact]
    public void ShowData_GivesOnePageOfTheMeterLogNewestFirst()
    {
        // 28 hours from 05-04 20:00 to 05-05 23:00, for two meters. The newest row, meter 2 at
        // 05-05 23:00, comes first. Sunday is a holiday: meter 2's 2 kWh at 4 baht is 8 baht, and
        // at the 0.5 CO2 rate it is 1.
        Readings("2024-05-04 20:00", "2024-05-05 23:00");

        var page = Log("1");

        Assert.Equal(20, page.Count);
        var first = page[0];
        Assert.Equal(new[] { "1", "2", "2024.05.05", "23:00" }, new[] { "RowNum", "PowerMeter_ID", "strdate", "periodtime" }.Select(n => first.Element(n).Value));
        Assert.Equal(2m, decimal.Parse(first.Element("holidayvalue").Value));
        Assert.Equal(8m, decimal.Parse(first.Element("holidayprice2").Value));
        Assert.Equal(1m, decimal.Parse(first.Element("totalCo2").Value));
        // Saturday 22:00 is on-peak, since the case in Readings takes hours 9 to 22 inclusive; its
        // row may lie on any of the first three pages.
        var saturday = page.Concat(Log("2")).Concat(Log("3")).First(r => r.Element("strdate").Value == "2024.05.04" && r.Element("periodtime").Value == "22:00");
        Assert.Equal(8m, decimal.Parse(saturday.Element("onpeakprice2").Value));
        Assert.Equal("", Call("FrmShowData", "getlogfile", new { }));
    }

    [Fact]
    public void ShowData_PagesByTwenty_AnUnparsablePageGivesNone_NoStartMeansThisYear()
    {
        Readings("2024-05-04 00:00", "2024-05-04 23:00");
        // Today's two hours lie outside May 2024, so only the empty start date reaches them.
        Readings(DateTime.Today.ToString("yyyy-MM-dd"), DateTime.Today.ToString("yyyy-MM-dd 01:00"));

        // Page 2 numbers its rows 21 to 40, so RowNum counts across pages.
        Assert.Equal(Enumerable.Range(21, 20).Select(n => n.ToString()), Log("2").Select(r => r.Element("RowNum").Value));
        Assert.Equal(6, Log("3").Count);
        // A page number that doesn't parse gives an empty list, not an error.
        Assert.Empty(Log("x"));
        var thisYear = Log("1", "");
        Assert.Equal(DateTime.Today.ToString("yyyy.MM.dd"), thisYear[0].Element("strdate").Value);
    }

    static System.Xml.Linq.XElement Meter(string xml, string id) =>
        Rows(xml).Single(r => r.Element("PowerMeter_ID").Value == id);

    [Fact]
    public void Summary_OpensWithBoxes_SumsOneMonthPerMeter_AndListsSubMainMeters()
    {
        // The main-meter box opens with its one group before any reading exists.
        Assert.Equal(new[] { "Building 1" }, Options(Get("FrmSummary.aspx"), "ddlmain"));
        Readings("2024-05-03", "2024-05-10 14:00");

        string xml = Call("FrmSummary", "getsummary_data", new { startdate = "2024-05-01", enddate = "", month = "5", year = "", groupid = "1" });

        var line = Meter(xml, "2");
        // Meter 2 uses 2 kWh an hour over the 182 hours from 05-03 00:00 to 05-10 14:00, 364 kWh
        // in all. Of these, 48 fall on Sunday 05-05, 180 in the on-peak hours 9 to 22 of the other
        // days, and 136 in the remaining hours. Every kWh costs 4 baht.
        Assert.Equal(new[] { 180m, 720m, 136m, 544m, 48m, 192m, 364m, 1456m },
            new[] { "daykwh", "daybaht", "nightkwh", "nightbaht", "holidaykwh", "holidaybaht", "AllKwh", "AllBaht" }.Select(n => decimal.Parse(line.Element(n).Value)));
        // Meter 1 has no readings, so its row carries no AllKwh element.
        Assert.Null(Meter(xml, "1").Element("AllKwh"));
        Assert.Equal(new[] { "2", "3" }, Rows(Call("FrmSummary", "getitem_master", new { type = "1" })).Select(r => r.Element("PowerMeter_ID").Value));
    }

    [Fact]
    public void Summary_WindowIsOneMonthFromTheStart_AndADecemberStartCountsTheNextYear()
    {
        Readings("2025-01-05 00:00", "2025-01-05 03:00");
        Readings("2025-01-16 00:00", "2025-01-16 01:00");

        // The window runs one month from 2024-12-15. The 01-05 readings count: 3 hourly steps, 6
        // kWh for meter 2. Those of 01-16 don't, and month 1 after a December start is taken in
        // 2025.
        string xml = Call("FrmSummary", "getsummary_data", new { startdate = "2024-12-15", enddate = "2025-01-31", month = "1", year = "", groupid = "1" });

        Assert.Equal(6m, decimal.Parse(Meter(xml, "2").Element("AllKwh").Value));
    }
}
