-- Inline table-valued functions read by frmConvertData, frmShowData and frmSummary.

-- Every hourly reading (a time ending ':00:00') with the energy used since the meter's previous
-- hourly reading (0 where the meter's count went back).
CREATE FUNCTION pm_hourly()
RETURNS TABLE AS RETURN (
    select b.log_id, b.PowerMeter_ID, b.Control_Type, b.Date_Stamp, left(b.Time_Stamp, 5) as periodtime,
        case when b.PowerEnergy - a.PowerEnergy < 0 then 0 else b.PowerEnergy - a.PowerEnergy end as PowerEnergy,
        b.Rate_Bath, b.Rate_Co2, b.TariffType, b.DayType
    from (select Row_number() over (Partition by PowerMeter_ID order by Date_Stamp, Time_Stamp) as numrow, *
            from PowerMeterLog Where Charindex(':00:00', Time_Stamp) > 0) as a
    inner join (select Row_number() over (Partition by PowerMeter_ID order by Date_Stamp, Time_Stamp) as numrow, *
            from PowerMeterLog Where Charindex(':00:00', Time_Stamp) > 0) as b
        on a.numrow + 1 = b.numrow and a.PowerMeter_ID = b.PowerMeter_ID
)
GO
-- Sub-meter hourly energy of every day that has a reading newer than the checkpoint.
CREATE FUNCTION pm_log()
RETURNS TABLE AS RETURN (
    select h.Date_Stamp, h.PowerEnergy, h.Rate_Bath from pm_hourly() as h
    Where Charindex('Sub', h.Control_Type) > 0
        and h.Date_Stamp in (select Date_Stamp from PowerMeterLog Where log_id > (select log_id_last from LastIdLog))
)
GO
-- Every day of the year of @d ('yyyy-01-01' or 'yyyy') with its week number.
CREATE FUNCTION listdate_of_year(@d varchar(10))
RETURNS TABLE AS RETURN (
    select listday, DatePart(Week, listday) as weekno from
        (select DateAdd(Day, n.n, convert(datetime, left(@d, 4) + '-01-01')) as listday
         from (select a.v + b.v * 10 + c.v * 100 as n
               from (values (0), (1), (2), (3), (4), (5), (6), (7), (8), (9)) as a(v)
               cross join (values (0), (1), (2), (3), (4), (5), (6), (7), (8), (9)) as b(v)
               cross join (values (0), (1), (2), (3)) as c(v)) as n) as days
    Where DatePart(Year, listday) = convert(int, left(@d, 4))
)
GO
-- Hourly energy per meter, day and hour of normal days in one tariff.
CREATE FUNCTION powersum_normal(@start varchar(20), @end varchar(20), @tariff int, @daykind int)
RETURNS TABLE AS RETURN (
    select PowerMeter_ID, Date_Stamp, periodtime, PowerEnergy, Rate_Bath, Rate_Co2 from pm_hourly() as h
    Where Date_Stamp >= convert(date, @start) and Date_Stamp <= convert(date, @end)
        and TariffType = @tariff and DayType = @daykind
)
GO
-- Hourly energy per meter, day and hour of holidays, whatever the hour's tariff.
CREATE FUNCTION powersum_holiday(@start varchar(20), @end varchar(20), @tariff int, @daykind int)
RETURNS TABLE AS RETURN (
    select PowerMeter_ID, Date_Stamp, periodtime, PowerEnergy, Rate_Bath, Rate_Co2 from pm_hourly() as h
    Where Date_Stamp >= convert(date, @start) and Date_Stamp <= convert(date, @end)
        and DayType = @daykind
)
GO
-- Energy and cost per meter and month in [@start, @end) of normal days in one tariff.
CREATE FUNCTION powersummary_normal(@start varchar(20), @end varchar(20), @daykind int, @tariff int)
RETURNS TABLE AS RETURN (
    select PowerMeter_ID, DatePart(Month, Date_Stamp) as sum_month, DatePart(Year, Date_Stamp) as sum_year,
        sum(PowerEnergy) as sum_PowerEnergy, sum(PowerEnergy * Rate_Bath) as sum_Bath
    from pm_hourly() as h
    Where Date_Stamp >= convert(date, @start) and Date_Stamp < convert(date, @end)
        and DayType = @daykind and TariffType = @tariff
    group by PowerMeter_ID, DatePart(Month, Date_Stamp), DatePart(Year, Date_Stamp)
)
GO
-- Energy and cost per meter and month in [@start, @end) of holidays.
CREATE FUNCTION powersummary_holiday(@start varchar(20), @end varchar(20), @daykind int)
RETURNS TABLE AS RETURN (
    select PowerMeter_ID, DatePart(Month, Date_Stamp) as sum_month, DatePart(Year, Date_Stamp) as sum_year,
        sum(PowerEnergy) as sum_PowerEnergy, sum(PowerEnergy * Rate_Bath) as sum_Bath
    from pm_hourly() as h
    Where Date_Stamp >= convert(date, @start) and Date_Stamp < convert(date, @end)
        and DayType = @daykind
    group by PowerMeter_ID, DatePart(Month, Date_Stamp), DatePart(Year, Date_Stamp)
)
