/*
 * Drives the scrap-document pages through their page methods and checks the results in the
 * database and in the directory the site mails into. Save sends a Base64 header and Base64 detail
 * rows to _RecordData, Approve records one level's decision, and Status and Waiting read the list
 * pages back. The constructor empties the document, detail and approval tables and the mailbox, so
 * each test counts only its own documents and mails. Numbering, list counts and mail order all
 * rely on that empty start.
 */
using System.Net;
using static SCRAP_WEB.Tests.Site;

namespace SCRAP_WEB.Tests;

// Scrap documents: record, list, approve in four levels, mail each approver.
public class ScrapTests
{
    /// <summary>
    /// One approver mail address per approval level; Header sends them in this order and Approve
    /// picks one by level.
    /// </summary>
    static readonly string[] Approvers = { "leader@localhost", "supervisor@localhost", "manager@localhost", "plant@localhost" };

    public ScrapTests()
    {
        Exec("delete from SCRAP_DETAIL; delete from APPROVE_LOG; delete from SCRAP_MASTER");
        ClearMail();
    }

    /// <summary>
    /// A single pipe-separated line, encoded Base64: the document number (empty for a new
    /// document), codes with their names, the date as dd/MM/yyyy, the creator and the four
    /// approvers.
    /// </summary>
    static string Header(string docno, string date = "13/12/2569", string section = "Assembly") =>
        B64($"{docno}|S01|{section}|Shop A|T01|NG Part|N01|Process|{date}|user1|{string.Join('|', Approvers)}");

    /// <summary>
    /// One detail row of pipe-separated fields, with seq first and the model code third; Save's
    /// callers join several rows with '^'.
    /// </summary>
    static string Row(int seq, string model) =>
        $"{seq}|Part {seq}|{model}|DRW-{seq}|Y|D01|5|1,250.50|Baht/Pcs|L1|M1|A|1|Press|rem||user1|0|Scratch|Model {seq}|{seq}";

    /// <summary>
    /// On success the answer is the document number followed by each saved row's number, each one
    /// ending in '|'.
    /// </summary>
    static string Save(string docno, string rows, string sendemail = "N", string date = "13/12/2569", string section = "Assembly") =>
        Call("_RecordData", "SaveScrapRow", new { parahd = Header(docno, date, section), paradt = B64(rows), sendemail });

    /// <summary>
    /// Records one level's decision as that level's approver; status Y approves and N rejects.
    /// </summary>
    static string Approve(string docno, int level, string status = "Y", string remark = "ok") =>
        Call("Approve", "SaveApprove", new { section = "Assembly", docno, userid = "u" + level, username = Approvers[level - 1], dept = "D100", level = level.ToString(), approvestatus = status, remark, scraptype = "NG Part" });

    /// <summary>
    /// filterstring is added to the list's query condition, so it begins with ' and'.
    /// </summary>
    static string Status(string docno) =>
        Rows(Call("ListItem", "getData", new { currentpage = "1", filterstring = $" and DocNo='{docno}'" })).Single().Element("DocStatus").Value;

    /// <summary>
    /// Counts the documents waiting for the approver with this id.
    /// </summary>
    static int Waiting(string approveId) =>
        Rows(Call("ApproveList", "getDataApprove", new { currentpage = "1", filterstring = "", userid = approveId })).Count;

    [Fact]
    public void RecordData_OpensWithItsThreeListsFromTheDatabase()
    {
        string html = Get("_RecordData.aspx");
        Assert.Equal(new[] { "---Select---", "Assembly", "Machining" }, Options(html, "ddl_section"));
        Assert.Equal(new[] { "---Select---", "NG Part", "Obsolete" }, Options(html, "ddl_scraptype"));
        Assert.Equal(new[] { "---Select---", "Process", "Supplier" }, Options(html, "ddl_ngfrom"));
    }

    [Fact]
    public void SaveScrapRow_NumbersFromSettingsThenMaxPlusOne_SkipsRowsWithoutModel_MailsApprover1()
    {
        // With an empty number the first document gets 000001. Row 2 has no model code and is left
        // out of both the answer and SCRAP_DETAIL. sendemail Y mails approver 1 only.
        Assert.Equal("000001|1|3|", Save("", Row(1, "P-100") + "^" + Row(2, "") + "^" + Row(3, "P-300"), "Y"));
        // After the rename to 000041, the next document gets 000042, one more than the highest
        // number.
        Exec("update SCRAP_MASTER set DocNo = '000041' where DocNo = '000001'");
        Assert.Equal("000042|1|", Save("", Row(1, "P-100"), date: "01/02/2024"));

        Assert.Equal(2L, Scalar("select count(*) from SCRAP_DETAIL where DocNo = '000001'"));
        // The year 2569 in 13/12/2569 is stored as 2026, 543 less, while the 01/02/2024 date keeps
        // 2024.
        Assert.Equal(2026, Convert.ToInt32(Scalar("select extract(year from DocDate) from SCRAP_MASTER where DocNo = '000041'")));
        Assert.Equal(2024, Convert.ToInt32(Scalar("select extract(year from DocDate) from SCRAP_MASTER where DocNo = '000042'")));
        Assert.Equal(new[] { Approvers[0] }, MailsTo());
    }

    [Fact]
    public void SaveScrapRow_AShortHeaderOrAFailedRowIsReported_NotTakenAsSaved()
    {
        // A header cut off before the creator and approvers gets an answer without '|', an error
        // text rather than a document number, and no row is saved.
        string shortHeader = B64("|S01|Assembly|Shop A|T01|NG Part|N01|Process|13/12/2569");
        Assert.DoesNotContain("|", Call("_RecordData", "SaveScrapRow", new { parahd = shortHeader, paradt = B64(Row(1, "P-100")), sendemail = "N" }));
        Assert.Equal(0L, Scalar("select count(*) from SCRAP_DETAIL"));

        // A quantity of 'five' can't be stored, and the answer must name the bad value instead of
        // reporting the document saved.
        Assert.Contains("five", Save("", Row(1, "P-100").Replace("|5|", "|five|") + "^" + Row(2, "P-200")));
    }

    [Fact]
    public void SaveScrapRow_SavingTheSameDocumentAgainUpdatesIt()
    {
        string docno = Save("", Row(1, "P-100")).Split('|')[0];

        // Saving under an existing number updates in place: still one document, with the new
        // section and the new model code.
        Assert.Equal(docno + "|1|", Save(docno, Row(1, "P-999"), section: "Machining"));

        Assert.Equal(1L, Scalar("select count(*) from SCRAP_MASTER"));
        Assert.Equal("Machining", Scalar("select Section from SCRAP_MASTER"));
        Assert.Equal("P-999", Scalar("select ModelCode from SCRAP_DETAIL"));
    }

    [Fact]
    public void RecordData_LookUpsAnswerFromTheDatabases_AndDeleteRowMarksTheRow()
    {
        Assert.Equal("Bracket", Rows(Call("_RecordData", "getitemname", new { itemno = "P-100" }))[0].Element("ItemName").Value);
        Assert.Equal(2, Rows(Call("_RecordData", "getPriceUnit", new { })).Count);
        Assert.Equal(new[] { "Press", "Weld" }, Rows(Call("_RecordData", "getPMWSCD", new { })).Select(r => r.Element("PMWSCDName").Value));
        Assert.Equal("Shop A", Rows(Call("_RecordData", "getShop", new { sectionno = "S01" }))[0].Element("ShopName").Value);
        Assert.Equal(13.75m, decimal.Parse(Rows(Call("_RecordData", "getPrice", new { itemno = "P-100" }))[0].Element("STD_PRC").Value));
        Assert.Equal("Scratch", Rows(Call("_RecordData", "getDefact", new { defactno = "D01" }))[0].Element("DFECT_ITEM").Value);

        string docno = Save("", Row(1, "P-100")).Split('|')[0];
        // DeleteRow answers empty text and only sets FlagDel to 1; the row stays in SCRAP_DETAIL.
        Assert.Equal("", Call("_RecordData", "DeleteRow", new { docno, itemno = "1", drawing = "DRW-1", modelcode = "P-100" }));
        Assert.Equal(1, Scalar("select FlagDel from SCRAP_DETAIL"));
    }

    [Fact]
    public void ListItem_OpensWithSections_CountsListsAndDeletesDocuments()
    {
        Assert.Equal(new[] { "---Select---", "Assembly", "Machining" }, Options(Get("ListItem.aspx"), "ddl_section"));
        string docno = Save("", Row(1, "P-100")).Split('|')[0];

        Assert.Equal("1", Rows(Call("ListItem", "getTotalRow", new { filter = "" }))[0].Element("RowTotal").Value);
        // A new document waits for approver 1, shown by mail address after an HTML line break.
        Assert.Equal("Waiting approve by <br/>" + Approvers[0], Status(docno));
        // A filter that names an unknown column fails, and the error message names the column in
        // lower case.
        Assert.Contains("nosuchcolumn", Fails("ListItem", "getTotalRow", new { filter = " and NoSuchColumn='x'" }));

        Assert.Equal("", Call("ListItem", "DeleteRow", new { docno }));
        Assert.Empty(Rows(Call("ListItem", "getData", new { currentpage = "1", filterstring = "" })));
    }

    [Fact]
    public void ListItem_GetDataPagesTwentyRows()
    {
        // Twenty-one documents, 000001 to 000021; page 2 holds only 000021.
        for (int i = 0; i < 21; i++)
            Save("", Row(1, "P-100"));

        Assert.Equal(20, Rows(Call("ListItem", "getData", new { currentpage = "1", filterstring = "" })).Count);
        Assert.Equal("000021", Rows(Call("ListItem", "getData", new { currentpage = "2", filterstring = "" })).Single().Element("DocNo").Value);
    }

    [Fact]
    public void CheckUserSection_AnswersByTheCreatorsDepartmentAndApproval()
    {
        string docno = Save("", Row(1, "P-100")).Split('|')[0];
        string List(string deptid) => Call("ListItem", "CheckUserSection", new { deptid, docno });
        string Approval(string deptid) => Call("ApproveList", "CheckUserSection", new { deptid, docno });

        // D100 is the department that Approve also sends. Another department gets N, and admin
        // gets Y. Once level 1 has approved, the list answers A.
        Assert.Equal(new[] { "Y", "N", "Y" }, new[] { List("D100"), List("D999"), List("admin") });
        Assert.Equal(new[] { "Y", "N", "Y" }, new[] { Approval("D100"), Approval("D999"), Approval("admin") });

        Approve(docno, 1);
        Assert.Equal("A", List("D100"));
    }

    [Fact]
    public void ApproveList_OpensWithSections_ListsWhatWaitsForTheApprover_AndDeletes()
    {
        Assert.Equal(new[] { "---Select---", "Assembly", "Machining" }, Options(Get("ApproveList.aspx"), "ddl_section"));
        string docno = Save("", Row(1, "P-100")).Split('|')[0];
        // A new document waits for A1 only; after level 1 approves, it waits for A2 only.
        Assert.Equal(new[] { 1, 0 }, new[] { Waiting("A1"), Waiting("A2") });

        Approve(docno, 1);
        Assert.Equal(new[] { 0, 1 }, new[] { Waiting("A1"), Waiting("A2") });
        Assert.Equal("1", Rows(Call("ApproveList", "getTotalRow", new { filter = "" }))[0].Element("RowTotal").Value);

        Assert.Equal("", Call("ApproveList", "DeleteRow", new { docno }));
        Assert.Equal(0, Waiting("A2"));
    }

    [Fact]
    public void Approve_FourLevelsMailEachApprover_ThenTheSlipCanBePrinted()
    {
        // sendemail Y mails the level-1 approver at once, and each approval then mails the next
        // level.
        string docno = Save("", Row(1, "P-100") + "^" + Row(2, "P-200"), "Y").Split('|')[0];
        Assert.Equal("Leader", Rows(Call("Approve", "GetDataHeader", new { docno }))[0].Element("ApprovePosition").Value);
        Assert.Equal(2, Rows(Call("Approve", "GetDataDetail", new { docno })).Count);

        for (int level = 1; level <= 4; level++)
        {
            // The newest mail carries the approval link, which must open the page. Its user value
            // comes after the 18 characters of 'Approve.aspx?user=' and, once URL-decoded, picks
            // out this document.
            string mail = File.ReadAllText(Directory.GetFiles("/tmp/scrap_web/mail/new").OrderBy(File.GetLastWriteTimeUtc).Last());
            string link = mail[mail.IndexOf("Approve.aspx?user=", StringComparison.Ordinal)..].Trim();
            Assert.Contains("<form", Get(link));
            string user = WebUtility.UrlDecode(link[18..]);
            Assert.StartsWith(docno + "|", Call("Approve", "GetDataForApprove", new { user }));

            Assert.Equal("", Approve(docno, level));
            // After level n, DocStatus is n and ApproveLevel is n + 1.
            Assert.Equal(level, Scalar($"select DocStatus from SCRAP_MASTER where DocNo = '{docno}'"));
            Assert.Equal(level + 1, Scalar($"select ApproveLevel from SCRAP_MASTER where DocNo = '{docno}'"));
        }

        // After the fourth level the list shows the print text, and the four mails went to the
        // approvers in level order.
        Assert.Equal("You can is print slip", Status(docno));
        Assert.Equal(Approvers, MailsTo());
        Assert.Equal(4L, Scalar("select count(*) from APPROVE_LOG"));
    }

    [Fact]
    public void Approve_ByApproverId_ASecondDecisionUpdatesTheLog_AndARejectResetsTheDocument()
    {
        string docno = Save("", Row(1, "P-100")).Split('|')[0];
        Approve(docno, 1);
        // The user value is the approver id in Base64: A2 now gets the document, while A3 gets an
        // answer that starts with an empty document number.
        Assert.StartsWith(docno + "|", Call("Approve", "GetDataForApprove", new { user = B64("A2") }));
        Assert.StartsWith("|", Call("Approve", "GetDataForApprove", new { user = B64("A3") }));

        // Two rejections at level 2 leave one log row for that level, holding the second remark.
        Approve(docno, 2, "N", "first");
        Approve(docno, 2, "N", "second");

        Assert.Equal("second", Scalar("select Remark from APPROVE_LOG where ApproveLevel = 2"));
        Assert.Equal(2L, Scalar("select count(*) from APPROVE_LOG"));
        // The rejection sets DocStatus back to 0, and the list shows approver 1's address. Only
        // the level-2 mail was sent, because the save asked for none.
        Assert.Equal(0, Scalar("select DocStatus from SCRAP_MASTER"));
        Assert.Equal("Reject by <br/>" + Approvers[0], Status(docno));
        Assert.Equal(new[] { Approvers[1] }, MailsTo());
    }

    [Fact]
    public void Approve_LookUpsAnswer_AndDeleteRowMarksTheRowByModelCode()
    {
        Assert.Equal(2, Rows(Call("Approve", "getPriceUnit", new { })).Count);
        Assert.Equal(2, Rows(Call("Approve", "getPMWSCD", new { })).Count);
        Assert.Equal("Shop A", Rows(Call("Approve", "getShop", new { sectionno = "S01" }))[0].Element("ShopName").Value);
        Assert.Equal(13.75m, decimal.Parse(Rows(Call("Approve", "getPrice", new { itemno = "P-100" }))[0].Element("STD_PRC").Value));

        string docno = Save("", Row(1, "P-100")).Split('|')[0];
        // This page's DeleteRow takes part name and model instead of drawing and model code, and
        // marks the row the same way.
        Assert.Equal("", Call("Approve", "DeleteRow", new { docno, itemno = "1", partname = "Part 1", partmodel = "P-100" }));
        Assert.Equal(1, Scalar("select FlagDel from SCRAP_DETAIL"));
    }
}
