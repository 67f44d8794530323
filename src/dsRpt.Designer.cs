namespace SCRAP_WEB {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("dsRpt")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class dsRpt : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class dsScrapShowAllFieldDataTable : global::System.Data.TypedTableBase<dsScrapShowAllFieldRow> {
            
            private global::System.Data.DataColumn columnDocNo;
            
            private global::System.Data.DataColumn columnDocDate;
            
            private global::System.Data.DataColumn columnSectionNo;
            
            private global::System.Data.DataColumn columnSection;
            
            private global::System.Data.DataColumn columnShop;
            
            private global::System.Data.DataColumn columnScrapTypeNo;
            
            private global::System.Data.DataColumn columnScrapType;
            
            private global::System.Data.DataColumn columnNGFromNo;
            
            private global::System.Data.DataColumn columnNGFrom;
            
            private global::System.Data.DataColumn columnDocStatus;
            
            private global::System.Data.DataColumn columnCreate_User;
            
            private global::System.Data.DataColumn columnCreate_Datetime;
            
            private global::System.Data.DataColumn columnUpdate_User;
            
            private global::System.Data.DataColumn columnUpdate_Datetime;
            
            private global::System.Data.DataColumn columnFlagDel;
            
            private global::System.Data.DataColumn columnApproveStatus;
            
            private global::System.Data.DataColumn columnApproveRemark;
            
            private global::System.Data.DataColumn columnApproveID;
            
            private global::System.Data.DataColumn columnApproveLevel;
            
            private global::System.Data.DataColumn columnApproveName1;
            
            private global::System.Data.DataColumn columnApproveName2;
            
            private global::System.Data.DataColumn columnApproveName3;
            
            private global::System.Data.DataColumn columnApproveName4;
            
            private global::System.Data.DataColumn columnDocNo1;
            
            private global::System.Data.DataColumn columnItemNo;
            
            private global::System.Data.DataColumn columnModelCode;
            
            private global::System.Data.DataColumn columnModelName;
            
            private global::System.Data.DataColumn columnPartName;
            
            private global::System.Data.DataColumn columnDrawing;
            
            private global::System.Data.DataColumn columnPartBoi;
            
            private global::System.Data.DataColumn columnPartDefect;
            
            private global::System.Data.DataColumn columnPartDefectDetail;
            
            private global::System.Data.DataColumn columnPartQty;
            
            private global::System.Data.DataColumn columnPartPircePerUnit;
            
            private global::System.Data.DataColumn columnPartPriceScrap;
            
            private global::System.Data.DataColumn columnPartPriceUnitNo;
            
            private global::System.Data.DataColumn columnPartPriceUnit;
            
            private global::System.Data.DataColumn columnPartLine;
            
            private global::System.Data.DataColumn columnPartMachine;
            
            private global::System.Data.DataColumn columnPartShift;
            
            private global::System.Data.DataColumn columnPartPmWscdNo;
            
            private global::System.Data.DataColumn columnPartPmWscd;
            
            private global::System.Data.DataColumn columnPartRemark;
            
            private global::System.Data.DataColumn columnCreate_User2;
            
            private global::System.Data.DataColumn columnCreate_Datetime2;
            
            private global::System.Data.DataColumn columnUpdate_User2;
            
            private global::System.Data.DataColumn columnUpdate_Datetime2;
            
            private global::System.Data.DataColumn columnFlagDel2;
            
            private global::System.Data.DataColumn columnApproveLogID;
            
            private global::System.Data.DataColumn columnDocNo2;
            
            private global::System.Data.DataColumn columnApproveName;
            
            private global::System.Data.DataColumn columnApprovePosition;
            
            private global::System.Data.DataColumn columnApproveLevel1;
            
            private global::System.Data.DataColumn columnApproveStatus1;
            
            private global::System.Data.DataColumn columnApproveDateTime;
            
            private global::System.Data.DataColumn columnRemark;
            
            private global::System.Data.DataColumn columnCreate_User3;
            
            private global::System.Data.DataColumn columnCreate_Datetime3;
            
            private global::System.Data.DataColumn columnUpdate_User3;
            
            private global::System.Data.DataColumn columnUpdate_Datetime3;
            
            private global::System.Data.DataColumn columnCreate_Datetime1;
            
            private global::System.Data.DataColumn columnCreate_User1;
            
            private global::System.Data.DataColumn columnUpdate_Datetime1;
            
            private global::System.Data.DataColumn columnUpdate_User1;
            
            private global::System.Data.DataColumn columnFlagDel1;
            
            private global::System.Data.DataColumn columnApproveName5;
            
            private global::System.Data.DataColumn columnITEM_NO;
            
            private global::System.Data.DataColumn columnITEM_DESC;
            
            private global::System.Data.DataColumn columnITEM_DESC2;
            
            private global::System.Data.DataColumn columnDRAWING_NO;
            
            private global::System.Data.DataColumn columnCATG_CD;
            
            private global::System.Data.DataColumn columnSPEC_DESC;
            
            private global::System.Data.DataColumn columnREMARKS;
            
            private global::System.Data.DataColumn columnPO_STOP_FLAG;
            
            private global::System.Data.DataColumn columnLLC;
            
            private global::System.Data.DataColumn columnITEM_TYPE;
            
            private global::System.Data.DataColumn columnSCH_ID;
            
            private global::System.Data.DataColumn columnPO_TYPE;
            
            private global::System.Data.DataColumn columnITEM_UMSR;
            
            private global::System.Data.DataColumn columnREORDER_POINT;
            
            private global::System.Data.DataColumn columnAUTO_DISB_TYPE;
            
            private global::System.Data.DataColumn columnDISB_LOT_SIZE;
            
            private global::System.Data.DataColumn columnDEMAND_ROUD_TYPE;
            
            private global::System.Data.DataColumn columnMIN_PUR_QTY;
            
            private global::System.Data.DataColumn columnPUR_LOT_SIZE;
            
            private global::System.Data.DataColumn columnDEMAND_PERIOD;
            
            private global::System.Data.DataColumn columnPUR_BATCH_FLAG;
            
            private global::System.Data.DataColumn columnPUR_PERIOD;
            
            private global::System.Data.DataColumn columnPUR_BATCH_PARA;
            
            private global::System.Data.DataColumn columnPUR_BATCH_COND;
            
            private global::System.Data.DataColumn columnSAFETY_STOCK_TYPE;
            
            private global::System.Data.DataColumn columnSAFETY_STOCK;
            
            private global::System.Data.DataColumn columnSAFETY_STOCK_DAYS;
            
            private global::System.Data.DataColumn columnSAFETY_STOCK_RATIO;
            
            private global::System.Data.DataColumn columnSS_CALC_CONDTN;
            
            private global::System.Data.DataColumn columnSS_INV_CONDTN;
            
            private global::System.Data.DataColumn columnITEM_ADDN_ORDER_RATIO;
            
            private global::System.Data.DataColumn columnITEM_ADDN_RCV_RATIO;
            
            private global::System.Data.DataColumn columnPLANT_LT;
            
            private global::System.Data.DataColumn columnBACKWD_ALLOWANCE_DAYS;
            
            private global::System.Data.DataColumn columnORDER_CONTROL_FLAG;
            
            private global::System.Data.DataColumn columnDISB_WHS;
            
            private global::System.Data.DataColumn columnBOND_DISB_WHS;
            
            private global::System.Data.DataColumn columnBOND_TYPE;
            
            private global::System.Data.DataColumn columnLOCATION;
            
            private global::System.Data.DataColumn columnSUPPLY_TYPE;
            
            private global::System.Data.DataColumn columnSUPPLIED_TYPE;
            
            private global::System.Data.DataColumn columnLOT_CNTL_FLAG;
            
            private global::System.Data.DataColumn columnITEM_ABC_CD;
            
            private global::System.Data.DataColumn columnEXP_DATE;
            
            private global::System.Data.DataColumn columnNEG_BAL_FLAG;
            
            private global::System.Data.DataColumn columnWIP_TYPE;
            
            private global::System.Data.DataColumn columnPLAN_DAILY_DIV_PATTERN;
            
            private global::System.Data.DataColumn columnPLAN_DAILY_DIV_TYPE;
            
            private global::System.Data.DataColumn columnPLAN_MONTH_MAX_LOTS;
            
            private global::System.Data.DataColumn columnITEM_IMAGE;
            
            private global::System.Data.DataColumn columnASSY_IMAGE;
            
            private global::System.Data.DataColumn columnDATA_CHAR1;
            
            private global::System.Data.DataColumn columnDATA_CHAR2;
            
            private global::System.Data.DataColumn columnDATA_CHAR3;
            
            private global::System.Data.DataColumn columnDATA_CHAR4;
            
            private global::System.Data.DataColumn columnDATA_CHAR5;
            
            private global::System.Data.DataColumn columnDATA_CHAR6;
            
            private global::System.Data.DataColumn columnDATA_CHAR7;
            
            private global::System.Data.DataColumn columnDATA_CHAR8;
            
            private global::System.Data.DataColumn columnDATA_CHAR9;
            
            private global::System.Data.DataColumn columnDATA_CHAR10;
            
            private global::System.Data.DataColumn columnDATA_NUM1;
            
            private global::System.Data.DataColumn columnDATA_NUM2;
            
            private global::System.Data.DataColumn columnDATA_NUM3;
            
            private global::System.Data.DataColumn columnDATA_NUM4;
            
            private global::System.Data.DataColumn columnDATA_NUM5;
            
            private global::System.Data.DataColumn columnDATA_NUM6;
            
            private global::System.Data.DataColumn columnDATA_NUM7;
            
            private global::System.Data.DataColumn columnDATA_NUM8;
            
            private global::System.Data.DataColumn columnDATA_NUM9;
            
            private global::System.Data.DataColumn columnDATA_NUM10;
            
            private global::System.Data.DataColumn columnDATA_FLAG1;
            
            private global::System.Data.DataColumn columnDATA_FLAG2;
            
            private global::System.Data.DataColumn columnDATA_FLAG3;
            
            private global::System.Data.DataColumn columnDATA_FLAG4;
            
            private global::System.Data.DataColumn columnDATA_FLAG5;
            
            private global::System.Data.DataColumn columnDATA_FLAG6;
            
            private global::System.Data.DataColumn columnDATA_FLAG7;
            
            private global::System.Data.DataColumn columnDATA_FLAG8;
            
            private global::System.Data.DataColumn columnDATA_FLAG9;
            
            private global::System.Data.DataColumn columnDATA_FLAG10;
            
            private global::System.Data.DataColumn columnENTRY_DATE;
            
            private global::System.Data.DataColumn columnCHG_DATE;
            
            private global::System.Data.DataColumn columnCHG_PGM;
            
            private global::System.Data.DataColumn columnCHG_USERID;
            
            private global::System.Data.DataColumn columnUPDATE_CNTR;
            
            private global::System.Data.DataColumn columnCATG_CD1;
            
            private global::System.Data.DataColumn columnCATG_NAME;
            
            private global::System.Data.DataColumn columnRATE;
            
            private global::System.Data.DataColumn columnRATE1;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
            internal void InitVars() {
                this.columnDocNo = base.Columns["DocNo"];
                this.columnDocDate = base.Columns["DocDate"];
                this.columnSectionNo = base.Columns["SectionNo"];
                this.columnSection = base.Columns["Section"];
                this.columnShop = base.Columns["Shop"];
                this.columnScrapTypeNo = base.Columns["ScrapTypeNo"];
                this.columnScrapType = base.Columns["ScrapType"];
                this.columnNGFromNo = base.Columns["NGFromNo"];
                this.columnNGFrom = base.Columns["NGFrom"];
                this.columnDocStatus = base.Columns["DocStatus"];
                this.columnCreate_User = base.Columns["Create_User"];
                this.columnCreate_Datetime = base.Columns["Create_Datetime"];
                this.columnUpdate_User = base.Columns["Update_User"];
                this.columnUpdate_Datetime = base.Columns["Update_Datetime"];
                this.columnFlagDel = base.Columns["FlagDel"];
                this.columnApproveStatus = base.Columns["ApproveStatus"];
                this.columnApproveRemark = base.Columns["ApproveRemark"];
                this.columnApproveID = base.Columns["ApproveID"];
                this.columnApproveLevel = base.Columns["ApproveLevel"];
                this.columnApproveName1 = base.Columns["ApproveName1"];
                this.columnApproveName2 = base.Columns["ApproveName2"];
                this.columnApproveName3 = base.Columns["ApproveName3"];
                this.columnApproveName4 = base.Columns["ApproveName4"];
                this.columnDocNo1 = base.Columns["DocNo1"];
                this.columnItemNo = base.Columns["ItemNo"];
                this.columnModelCode = base.Columns["ModelCode"];
                this.columnModelName = base.Columns["ModelName"];
                this.columnPartName = base.Columns["PartName"];
                this.columnDrawing = base.Columns["Drawing"];
                this.columnPartBoi = base.Columns["PartBoi"];
                this.columnPartDefect = base.Columns["PartDefect"];
                this.columnPartDefectDetail = base.Columns["PartDefectDetail"];
                this.columnPartQty = base.Columns["PartQty"];
                this.columnPartPircePerUnit = base.Columns["PartPircePerUnit"];
                this.columnPartPriceScrap = base.Columns["PartPriceScrap"];
                this.columnPartPriceUnitNo = base.Columns["PartPriceUnitNo"];
                this.columnPartPriceUnit = base.Columns["PartPriceUnit"];
                this.columnPartLine = base.Columns["PartLine"];
                this.columnPartMachine = base.Columns["PartMachine"];
                this.columnPartShift = base.Columns["PartShift"];
                this.columnPartPmWscdNo = base.Columns["PartPmWscdNo"];
                this.columnPartPmWscd = base.Columns["PartPmWscd"];
                this.columnPartRemark = base.Columns["PartRemark"];
                this.columnCreate_User2 = base.Columns["Create_User2"];
                this.columnCreate_Datetime2 = base.Columns["Create_Datetime2"];
                this.columnUpdate_User2 = base.Columns["Update_User2"];
                this.columnUpdate_Datetime2 = base.Columns["Update_Datetime2"];
                this.columnFlagDel2 = base.Columns["FlagDel2"];
                this.columnApproveLogID = base.Columns["ApproveLogID"];
                this.columnDocNo2 = base.Columns["DocNo2"];
                this.columnApproveName = base.Columns["ApproveName"];
                this.columnApprovePosition = base.Columns["ApprovePosition"];
                this.columnApproveLevel1 = base.Columns["ApproveLevel1"];
                this.columnApproveStatus1 = base.Columns["ApproveStatus1"];
                this.columnApproveDateTime = base.Columns["ApproveDateTime"];
                this.columnRemark = base.Columns["Remark"];
                this.columnCreate_User3 = base.Columns["Create_User3"];
                this.columnCreate_Datetime3 = base.Columns["Create_Datetime3"];
                this.columnUpdate_User3 = base.Columns["Update_User3"];
                this.columnUpdate_Datetime3 = base.Columns["Update_Datetime3"];
                this.columnCreate_Datetime1 = base.Columns["Create_Datetime1"];
                this.columnCreate_User1 = base.Columns["Create_User1"];
                this.columnUpdate_Datetime1 = base.Columns["Update_Datetime1"];
                this.columnUpdate_User1 = base.Columns["Update_User1"];
                this.columnFlagDel1 = base.Columns["FlagDel1"];
                this.columnApproveName5 = base.Columns["ApproveName5"];
                this.columnITEM_NO = base.Columns["ITEM_NO"];
                this.columnITEM_DESC = base.Columns["ITEM_DESC"];
                this.columnITEM_DESC2 = base.Columns["ITEM_DESC2"];
                this.columnDRAWING_NO = base.Columns["DRAWING_NO"];
                this.columnCATG_CD = base.Columns["CATG_CD"];
                this.columnSPEC_DESC = base.Columns["SPEC_DESC"];
                this.columnREMARKS = base.Columns["REMARKS"];
                this.columnPO_STOP_FLAG = base.Columns["PO_STOP_FLAG"];
                this.columnLLC = base.Columns["LLC"];
                this.columnITEM_TYPE = base.Columns["ITEM_TYPE"];
                this.columnSCH_ID = base.Columns["SCH_ID"];
                this.columnPO_TYPE = base.Columns["PO_TYPE"];
                this.columnITEM_UMSR = base.Columns["ITEM_UMSR"];
                this.columnREORDER_POINT = base.Columns["REORDER_POINT"];
                this.columnAUTO_DISB_TYPE = base.Columns["AUTO_DISB_TYPE"];
                this.columnDISB_LOT_SIZE = base.Columns["DISB_LOT_SIZE"];
                this.columnDEMAND_ROUD_TYPE = base.Columns["DEMAND_ROUD_TYPE"];
                this.columnMIN_PUR_QTY = base.Columns["MIN_PUR_QTY"];
                this.columnPUR_LOT_SIZE = base.Columns["PUR_LOT_SIZE"];
                this.columnDEMAND_PERIOD = base.Columns["DEMAND_PERIOD"];
                this.columnPUR_BATCH_FLAG = base.Columns["PUR_BATCH_FLAG"];
                this.columnPUR_PERIOD = base.Columns["PUR_PERIOD"];
                this.columnPUR_BATCH_PARA = base.Columns["PUR_BATCH_PARA"];
                this.columnPUR_BATCH_COND = base.Columns["PUR_BATCH_COND"];
                this.columnSAFETY_STOCK_TYPE = base.Columns["SAFETY_STOCK_TYPE"];
                this.columnSAFETY_STOCK = base.Columns["SAFETY_STOCK"];
                this.columnSAFETY_STOCK_DAYS = base.Columns["SAFETY_STOCK_DAYS"];
                this.columnSAFETY_STOCK_RATIO = base.Columns["SAFETY_STOCK_RATIO"];
                this.columnSS_CALC_CONDTN = base.Columns["SS_CALC_CONDTN"];
                this.columnSS_INV_CONDTN = base.Columns["SS_INV_CONDTN"];
                this.columnITEM_ADDN_ORDER_RATIO = base.Columns["ITEM_ADDN_ORDER_RATIO"];
                this.columnITEM_ADDN_RCV_RATIO = base.Columns["ITEM_ADDN_RCV_RATIO"];
                this.columnPLANT_LT = base.Columns["PLANT_LT"];
                this.columnBACKWD_ALLOWANCE_DAYS = base.Columns["BACKWD_ALLOWANCE_DAYS"];
                this.columnORDER_CONTROL_FLAG = base.Columns["ORDER_CONTROL_FLAG"];
                this.columnDISB_WHS = base.Columns["DISB_WHS"];
                this.columnBOND_DISB_WHS = base.Columns["BOND_DISB_WHS"];
                this.columnBOND_TYPE = base.Columns["BOND_TYPE"];
                this.columnLOCATION = base.Columns["LOCATION"];
                this.columnSUPPLY_TYPE = base.Columns["SUPPLY_TYPE"];
                this.columnSUPPLIED_TYPE = base.Columns["SUPPLIED_TYPE"];
                this.columnLOT_CNTL_FLAG = base.Columns["LOT_CNTL_FLAG"];
                this.columnITEM_ABC_CD = base.Columns["ITEM_ABC_CD"];
                this.columnEXP_DATE = base.Columns["EXP_DATE"];
                this.columnNEG_BAL_FLAG = base.Columns["NEG_BAL_FLAG"];
                this.columnWIP_TYPE = base.Columns["WIP_TYPE"];
                this.columnPLAN_DAILY_DIV_PATTERN = base.Columns["PLAN_DAILY_DIV_PATTERN"];
                this.columnPLAN_DAILY_DIV_TYPE = base.Columns["PLAN_DAILY_DIV_TYPE"];
                this.columnPLAN_MONTH_MAX_LOTS = base.Columns["PLAN_MONTH_MAX_LOTS"];
                this.columnITEM_IMAGE = base.Columns["ITEM_IMAGE"];
                this.columnASSY_IMAGE = base.Columns["ASSY_IMAGE"];
                this.columnDATA_CHAR1 = base.Columns["DATA_CHAR1"];
                this.columnDATA_CHAR2 = base.Columns["DATA_CHAR2"];
                this.columnDATA_CHAR3 = base.Columns["DATA_CHAR3"];
                this.columnDATA_CHAR4 = base.Columns["DATA_CHAR4"];
                this.columnDATA_CHAR5 = base.Columns["DATA_CHAR5"];
                this.columnDATA_CHAR6 = base.Columns["DATA_CHAR6"];
                this.columnDATA_CHAR7 = base.Columns["DATA_CHAR7"];
                this.columnDATA_CHAR8 = base.Columns["DATA_CHAR8"];
                this.columnDATA_CHAR9 = base.Columns["DATA_CHAR9"];
                this.columnDATA_CHAR10 = base.Columns["DATA_CHAR10"];
                this.columnDATA_NUM1 = base.Columns["DATA_NUM1"];
                this.columnDATA_NUM2 = base.Columns["DATA_NUM2"];
                this.columnDATA_NUM3 = base.Columns["DATA_NUM3"];
                this.columnDATA_NUM4 = base.Columns["DATA_NUM4"];
                this.columnDATA_NUM5 = base.Columns["DATA_NUM5"];
                this.columnDATA_NUM6 = base.Columns["DATA_NUM6"];
                this.columnDATA_NUM7 = base.Columns["DATA_NUM7"];
                this.columnDATA_NUM8 = base.Columns["DATA_NUM8"];
                this.columnDATA_NUM9 = base.Columns["DATA_NUM9"];
                this.columnDATA_NUM10 = base.Columns["DATA_NUM10"];
                this.columnDATA_FLAG1 = base.Columns["DATA_FLAG1"];
                this.columnDATA_FLAG2 = base.Columns["DATA_FLAG2"];
                this.columnDATA_FLAG3 = base.Columns["DATA_FLAG3"];
                this.columnDATA_FLAG4 = base.Columns["DATA_FLAG4"];
                this.columnDATA_FLAG5 = base.Columns["DATA_FLAG5"];
                this.columnDATA_FLAG6 = base.Columns["DATA_FLAG6"];
                this.columnDATA_FLAG7 = base.Columns["DATA_FLAG7"];
                this.columnDATA_FLAG8 = base.Columns["DATA_FLAG8"];
                this.columnDATA_FLAG9 = base.Columns["DATA_FLAG9"];
                this.columnDATA_FLAG10 = base.Columns["DATA_FLAG10"];
                this.columnENTRY_DATE = base.Columns["ENTRY_DATE"];
                this.columnCHG_DATE = base.Columns["CHG_DATE"];
                this.columnCHG_PGM = base.Columns["CHG_PGM"];
                this.columnCHG_USERID = base.Columns["CHG_USERID"];
                this.columnUPDATE_CNTR = base.Columns["UPDATE_CNTR"];
                this.columnCATG_CD1 = base.Columns["CATG_CD1"];
                this.columnCATG_NAME = base.Columns["CATG_NAME"];
                this.columnRATE = base.Columns["RATE"];
                this.columnRATE1 = base.Columns["RATE1"];
            }
        }
    }
}
