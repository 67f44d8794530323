-- SCRAP_WEB's main database (connection string ConnectionString) and the other systems'
-- tables it reads (PM, NSTDWH, HTCMP, BRILATIX). T-SQL for SQL Server; batches split by GO.
CREATE TABLE SCRAP_MASTER (
    DocNo varchar(10) NOT NULL PRIMARY KEY,
    DocDate datetime NULL,
    SectionNo varchar(10) NULL,
    Section nvarchar(50) NULL,
    Shop nvarchar(50) NULL,
    ScrapTypeNo varchar(10) NULL,
    ScrapType nvarchar(50) NULL,
    NGFromNo varchar(10) NULL,
    NGFrom nvarchar(50) NULL,
    DocStatus int NULL,
    Create_User varchar(50) NULL,
    Create_Datetime datetime NULL,
    Update_User varchar(50) NULL,
    Update_Datetime datetime NULL,
    FlagDel int NULL,
    ApproveStatus varchar(1) NULL,
    ApproveRemark nvarchar(200) NULL,
    ApproveID varchar(50) NULL,
    ApproveLevel int NULL,
    ApproveName1 nvarchar(100) NULL,
    ApproveName2 nvarchar(100) NULL,
    ApproveName3 nvarchar(100) NULL,
    ApproveName4 nvarchar(100) NULL
)
GO
CREATE TABLE SCRAP_DETAIL (
    DocNo varchar(10) NOT NULL,
    ItemNo int NOT NULL,
    ModelCode varchar(50) NULL,
    ModelName nvarchar(100) NULL,
    PartName nvarchar(100) NULL,
    Drawing varchar(50) NULL,
    PartBoi varchar(10) NULL,
    PartDefect varchar(50) NULL,
    PartDefectDetail nvarchar(200) NULL,
    PartQty float NULL,
    PartPircePerUnit decimal(18, 2) NULL,
    PartPriceScrap decimal(18, 2) NULL,
    PartPriceUnitNo varchar(10) NULL,
    PartPriceUnit nvarchar(50) NULL,
    PartLine varchar(50) NULL,
    PartMachine varchar(50) NULL,
    PartShift varchar(10) NULL,
    PartPmWscdNo varchar(10) NULL,
    PartPmWscd nvarchar(100) NULL,
    PartRemark nvarchar(200) NULL,
    Create_User varchar(50) NULL,
    Create_Datetime datetime NULL,
    Update_User varchar(50) NULL,
    Update_Datetime datetime NULL,
    FlagDel int NULL,
    PRIMARY KEY (DocNo, ItemNo)
)
GO
CREATE TABLE APPROVE_LOG (
    ApproveLogID varchar(50) NULL,
    DocNo varchar(10) NOT NULL,
    ApproveName nvarchar(100) NULL,
    ApprovePosition nvarchar(100) NULL,
    ApproveLevel int NOT NULL,
    ApproveStatus varchar(1) NULL,
    ApproveDateTime datetime NULL,
    Remark nvarchar(200) NULL,
    Create_User varchar(50) NULL,
    Create_Datetime datetime NULL,
    Update_User varchar(50) NULL,
    Update_Datetime datetime NULL,
    UNIQUE (DocNo, ApproveLevel)
)
GO
CREATE TABLE APPROVE_MASTER (
    ApproveID varchar(50) NOT NULL,
    ApproveName nvarchar(100) NULL,
    ApprovePosition nvarchar(100) NULL,
    ApproveLevel int NULL,
    Section nvarchar(50) NULL,
    ScrapType nvarchar(50) NULL,
    Update_User varchar(50) NULL,
    Update_Datetime datetime NULL
)
GO
CREATE TABLE APPROVE_MASTER_LEVEL4 (
    ApproveID varchar(50) NOT NULL,
    ApproveName nvarchar(100) NULL,
    ApprovePosition nvarchar(100) NULL,
    ApproveLevel int NULL,
    ScrapType nvarchar(50) NULL
)
GO
CREATE TABLE SECTION_MASTER (SectionNo varchar(10) NOT NULL PRIMARY KEY, SectionName nvarchar(50) NULL, ShopName nvarchar(50) NULL)
GO
CREATE TABLE SCRAPTYPE_MASTER (ScrapTypeNo varchar(10) NOT NULL PRIMARY KEY, ScrapTypeName nvarchar(50) NULL)
GO
CREATE TABLE NGF_MASTER (NGFNo varchar(10) NOT NULL PRIMARY KEY, NGFName nvarchar(50) NULL)
GO
CREATE TABLE PRICEUNIT_MASTER (PriceUnitNo varchar(10) NOT NULL PRIMARY KEY, PriceUnitName nvarchar(50) NULL)
GO
CREATE TABLE MachineMaster (
    machineid varchar(50) NOT NULL PRIMARY KEY,
    machinename nvarchar(100) NULL,
    flagdel int NULL,
    create_user varchar(50) NULL,
    create_datetime datetime NULL,
    update_user varchar(50) NULL,
    update_datetime datetime NULL,
    machine_piz varchar(50) NULL
)
GO
CREATE TABLE EquipmentList (
    equid varchar(50) NOT NULL PRIMARY KEY,
    partnumber varchar(50) NULL,
    linegroupid varchar(50) NULL,
    machineid varchar(50) NULL,
    flagdel int NULL,
    create_user varchar(50) NULL,
    create_datetime datetime NULL,
    Update_User varchar(50) NULL,
    Update_Datetime datetime NULL
)
GO
CREATE TABLE PowerMeters (PowerMeter_ID int NOT NULL PRIMARY KEY, PowerMeter_Name nvarchar(100) NULL, Control_Type varchar(50) NULL, Group_ID int NULL)
GO
-- PowerEnergy: the meter's cumulative kWh. TariffType: 1 on-peak, 2 off-peak. DayType: 1 normal, 2 holiday.
CREATE TABLE PowerMeterLog (
    log_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    PowerMeter_ID int NOT NULL,
    Date_Stamp date NOT NULL,
    Time_Stamp varchar(8) NOT NULL,
    PowerEnergy decimal(18, 4) NULL,
    Control_Type varchar(50) NULL,
    Rate_Bath decimal(18, 4) NULL,
    Rate_Co2 decimal(18, 4) NULL,
    TariffType int NULL,
    DayType int NULL
)
GO
CREATE TABLE PeriodTime (periodtime varchar(5) NOT NULL PRIMARY KEY)
GO
CREATE TABLE PowerBoxItem (boxname nvarchar(100) NULL, boxcode varchar(20) NULL, boxmaincode varchar(20) NULL, BoxType int NULL)
GO
CREATE TABLE DataCostBar (Date datetime NULL, cost_actual decimal(18, 2) NULL, cost_forecast decimal(18, 2) NULL, cost_amt decimal(18, 2) NULL)
GO
CREATE TABLE LastIdLog (log_id_last int NULL, datetime_last datetime NULL)
GO
CREATE DATABASE PM
GO
CREATE TABLE PM.dbo.ITEM_MASTER (ITEM_NO varchar(30) NOT NULL PRIMARY KEY, ITEM_DESC nvarchar(50) NULL)
GO
CREATE TABLE PM.dbo.WORKSHOP_MASTER (WS_CD varchar(10) NOT NULL PRIMARY KEY, WS_DESC nvarchar(50) NULL)
GO
CREATE TABLE PM.dbo.STD_PRICE_MASTER (ITEM_NO varchar(30) NOT NULL, STD_PRC decimal(18, 4) NULL, BEG_EFF_DATE datetime NULL, END_EFF_DATE datetime NULL)
GO
CREATE DATABASE NSTDWH
GO
CREATE TABLE NSTDWH.dbo.EVTEDOR_Defect_Master (ERR_CODE varchar(20) NOT NULL PRIMARY KEY, DFECT_ITEM nvarchar(100) NULL)
GO
CREATE DATABASE HTCMP
GO
CREATE TABLE HTCMP.dbo.NST_USER (id varchar(50) NOT NULL PRIMARY KEY, dept_id varchar(50) NULL)
GO
CREATE DATABASE BRILATIX
GO
CREATE TABLE BRILATIX.dbo.NST_USER (id varchar(50) NOT NULL PRIMARY KEY, dept_id varchar(50) NULL)
