/*
 * Tests the member-info report page end to end. Each test resets the property settings and writes
 * a member with a fixed three-row point history straight into MySQL. It then fetches the page over
 * HTTP, or posts its search form, and reads the member labels and history table out of the HTML
 * with regular expressions. The expected strings include the page's Thai labels, so they are
 * compared as UTF-8.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;
using Xunit;

// Runs against the page as start.sh serves it, on rows that each test inserts. One class: the tests share the property tables.
public class MemberInfoPageTests
{
    const string Url = "http://127.0.0.1:8080/ReportPoints/MemberInfo.aspx";
    const string Db = "Server=127.0.0.1;Port=3306;Database=pos;Uid=pos;Pwd=pos;CharSet=utf8mb4;SslMode=None";

    static void Sql(string sql, params object[] values)
    {
        using (MySqlConnection con = new MySqlConnection(Db))
        {
            con.Open();
            MySqlCommand cmd = new MySqlCommand(sql, con);
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            cmd.ExecuteNonQuery();
        }
    }

    // HeadOrBranch null leaves the property table empty; programProperty 1 turns the member-code column on.
    static void Setup(string headOrBranch, int programProperty = 0)
    {
        // Both tables are cleared first so that settings from an earlier test can't carry over.
        Sql("DELETE FROM property; DELETE FROM programpropertyvalue;");
        if (headOrBranch != null)
            Sql("INSERT INTO property VALUES (@p0, '#,##0', '#,##0.00', 'Baht');", headOrBranch);
        // The program property row is written even when its value is 0, so the page always finds a
        // stored setting.
        Sql("INSERT INTO programpropertyvalue VALUES (9, 1, 7, 0, @p0);", programProperty);
    }

    // A member with a group, a province, an address and three history rows of point types 1, 3 and 5 in Jan, Feb and Mar 2020.
    static void AddMember(int id)
    {
        // The shared lookup rows use REPLACE so repeated calls don't collide, and the deletes are
        // limited to this member so a rerun starts from the same state. The points 100, -20 and 70
        // add up to 150, the summary value.
        Sql("REPLACE INTO membergroup VALUES (90, 'Gold', 0); REPLACE INTO provinces VALUES (90, 2, 'Bangkok'); REPLACE INTO productlevel VALUES (90, 'Siam');" +
            "REPLACE INTO rewardpointtype VALUES (1, 'Sale'), (3, 'Redeem'), (5, 'Adjust');" +
            "DELETE FROM members WHERE MemberID=@p0; DELETE FROM rewardpointsummary WHERE MemberID=@p0; DELETE FROM rewardpointhistory WHERE MemberID=@p0; DELETE FROM changemembercodehistory WHERE MemberID=@p0;" +
            "INSERT INTO members VALUES (@p0, @p1, 90, 'Somsri', 'Jaidee', 2, '1990-03-04', 'somsri@example.com', '021234567', '0812345678', '12 Soi 3', 'Sukhumvit', 90, 'Watthana', '10110', '2019-01-05 10:00:00', '2025-01-05', 1, 0);" +
            "INSERT INTO rewardpointsummary VALUES (@p0, 150);" +
            "INSERT INTO rewardpointhistory VALUES (1, 1, 90, @p0, 'R-1', 1, '2020-01-10 09:00:00', '2020-01-10 09:05:00', '2020-01-10 09:00:00', 1000, 1000, 0, 100, 'sale', 7)," +
            " (2, 1, 90, @p0, 'R-2', 3, '2020-02-10 09:00:00', '2020-02-10 09:05:00', '2020-02-10 09:00:00', 0, 0, 100, -20, 'redeem', 7)," +
            " (3, 1, 90, @p0, 'R-3', 5, '2020-03-10 09:00:00', '2020-03-10 09:05:00', '2020-03-10 09:00:00', 0, 0, 80, 70, 'adjust', 7);", id, "M" + id);
    }

    static WebClient Client()
    {
        // UTF-8 decoding keeps the Thai text intact for comparison.
        return new WebClient { Encoding = Encoding.UTF8 };
    }

    static string Get(string query)
    {
        return Client().DownloadString(Url + query);
    }

    static string Field(string page, int i)
    {
        // Returns the text of label lbMemberInfoData{i}, or an empty string where the label isn't
        // found.
        return Regex.Match(page, "id=\"lbMemberInfoData" + i + "\">([^<]*)<").Groups[1].Value;
    }

    // The history rows' cells, newest row first, links left out.
    static string[] Rows(string page)
    {
        string table = Regex.Match(page, "<div id=\"result1HTML\">(.*?)</div>", RegexOptions.Singleline).Groups[1].Value;
        // Anchors are removed first so link text reads like plain cell text.
        MatchCollection rows = Regex.Matches(Regex.Replace(table, "</?a[^>]*>", ""), "<tr>(.*?)</tr>");
        string[] cells = new string[rows.Count];
        for (int i = 0; i < rows.Count; i++)
            cells[i] = Regex.Replace(rows[i].Groups[1].Value, "<[^>]*>", "|").Replace("||", "|").Trim('|');
        return cells;
    }

    [Fact]
    public void WholeHistory_ShowsMemberDetailsAndRunningTotal()
    {
        Setup("0");
        AddMember(201);
        string page = Get("?KeyID=201&DisDate=0");

        // Labels 0 to 12 in page order. Dates read d/MM/yyyy, and the name shows two spaces
        // between its parts.
        Assert.Equal(new[] { "M201", "Gold", "5/01/2019", "5/01/2025", "Somsri  Jaidee", "หญิง", "4/03/1990", "somsri@example.com", "021234567", "0812345678", "12 Soi 3 Sukhumvit Bangkok Watthana 10110", "150.00", "Active" },
            new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }.Select(i => Field(page, i)).ToArray());
        string[] rows = Rows(page);
        // Row 0 is the header, followed by the three history rows.
        Assert.Equal(4, rows.Length);
        Assert.EndsWith("คะแนนรวม", rows[0]);
        Assert.StartsWith("R-3|Siam|", rows[1]);
        // Newest first, each total is the running sum up to that row: 100, then 100-20=80, then
        // 80+70=150.
        Assert.EndsWith("|Adjust|adjust|0.00|70.00|150.00", rows[1]);
        Assert.EndsWith("|Redeem|redeem|0.00|-20.00|80.00", rows[2]);
        Assert.EndsWith("|Sale|sale|1,000.00|100.00|100.00", rows[3]);
        Assert.Contains("<a href=\"../Reports/BillDetails.aspx?TransactionID=1&ComputerID=1&ShopID=90\"", page);
        Assert.Contains("<a href=\"../ReportPoints/MemberPointDetail.aspx?TransactionID=2&ComputerID=1&ShopID=90\"", page);
        Assert.Contains("<td>R-3</td>", page);

        // No gender stored, and a row without points: the details stay and the running total passes over that row.
        Sql("UPDATE members SET MemberGender=NULL WHERE MemberID=201; UPDATE rewardpointhistory SET TotalPoint=NULL WHERE MemberID=201 AND TransactionID=3;");
        page = Get("?KeyID=201&DisDate=0");
        // A missing gender shows as " - " while the other details remain.
        Assert.Equal(new[] { "M201", " - " }, new[] { Field(page, 0), Field(page, 5) });
        // With no points on transaction 3, the Redeem row's total reads 150 instead of 80.
        Assert.EndsWith("|Redeem|redeem|0.00|-20.00|150.00", Rows(page)[2]);
    }

    [Theory]
    [InlineData("1")]
    [InlineData(null)]
    public void RunningTotalColumn_IsOff_ForHQOrWithoutProperty(string headOrBranch)
    {
        Setup(headOrBranch);
        AddMember(202);
        string[] rows = Rows(Get("?KeyID=202&DisDate=0"));

        Assert.DoesNotContain("คะแนนรวม", rows[0]);
        // The row ends at the points column, with no total after it.
        Assert.EndsWith("|Adjust|adjust|0.00|70.00", rows[1]);
    }

    [Fact]
    public void UnknownKeyID_ShowsNotFound()
    {
        Setup("0");
        string page = Get("?KeyID=999999&DisDate=0");

        // All 13 labels show the not-found marker followed by two underscores.
        for (int i = 0; i < 13; i++)
            Assert.Equal("ไม่พบข้อมูล__", Field(page, i));
        // The history table holds a single not-found row after its header.
        Assert.Equal("ไม่พบข้อมูล", Rows(page)[1]);
    }

    [Fact]
    public void KeyIDWithoutDisDate_ShowsWholeHistory()
    {
        Setup("1");
        AddMember(203);
        string page = Get("?KeyID=203");

        Assert.Equal(4, Rows(page).Length);
        // Without DisDate no search button is rendered.
        Assert.DoesNotContain("id=\"btnSearch0\"", page);
    }

    [Fact]
    public void MemberCodeColumn_ShowsCodeHeldAtEachRow_WhenProgramPropertyIsOn()
    {
        // A value of 1 turns the member-code column on.
        Setup("1", 1);
        AddMember(204);
        Sql("INSERT INTO changemembercodehistory VALUES (204, 'OLD-204', 'M204', '2020-02-15 00:00:00');");
        string[] rows = Rows(Get("?KeyID=204&DisDate=0"));

        Assert.StartsWith("รหัสสมาชิก|", rows[0]);
        // The change on 2020-02-15 falls after R-1 and R-2, so those rows show OLD-204, while R-3
        // shows the current code.
        Assert.StartsWith("M204|R-3|", rows[1]);
        Assert.StartsWith("OLD-204|R-2|", rows[2]);
        Assert.StartsWith("OLD-204|R-1|", rows[3]);
    }

    [Fact]
    public void DateRangeLink_ShowsThePeriodWithItsSumAndCountDown()
    {
        Setup("0");
        AddMember(205);
        string page = Get("?KeyID=205&DisDate=1&DateFrom=2020-02-01&DateTo=2020-03-10");

        // The range holds only R-2 and R-3, so the period sum is -20+70=50.
        Assert.Contains("50.00 (ยอดรวมแต้ม ณ วันที่ 1 February 2020 ถึง 10 March 2020)", page);
        string[] rows = Rows(page);
        Assert.Equal(3, rows.Length);
        // Within the range the totals count down from that sum: 50 on R-3, then -20 on R-2.
        Assert.EndsWith("|70.00|50.00", rows[1]);
        Assert.EndsWith("|-20.00|-20.00", rows[2]);

        // A member outside any group has no period sum: the history is still shown.
        Sql("UPDATE members SET MemberGroupID=0 WHERE MemberID=205;");
        page = Get("?KeyID=205&DisDate=1&DateFrom=2020-02-01&DateTo=2020-03-10");
        Assert.Contains("id=\"lbPointAtdate\">ไม่พบข้อมูล<", page);
        Assert.Equal(3, Rows(page).Length);
    }

    [Fact]
    public void BadDate_ShowsParseErrorAndThePage()
    {
        Setup("0");
        AddMember(206);
        // Month 13 can't be parsed, but the member data is still expected on the page.
        string page = Get("?KeyID=206&DisDate=1&DateFrom=2019-13-45&DateTo=2020-03-10");

        Assert.Contains("Parse datetime error", page);
        Assert.Equal("M206", Field(page, 0));
    }

    [Fact]
    public void SearchButton_ShowsTheRangeTypedIn()
    {
        Setup("1");
        AddMember(207);
        string query = "?KeyID=207&DisDate=1&DateFrom=2020-01-01&DateTo=2020-03-31";
        string page = Get(query);
        NameValueCollection form = new NameValueCollection();
        foreach (string name in new[] { "__VIEWSTATE", "__EVENTVALIDATION" })
            form[name] = Regex.Match(page, "id=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value;
        form["tbStartDate"] = "1/01/2020";
        form["tbEndDate"] = "10/02/2020";
        // The alt_ fields carry ISO dates beside the displayed d/MM/yyyy ones.
        form["alt_StartDate"] = "2020-01-01";
        form["alt_EndDate"] = "2020-02-10";
        form["btnSearch0"] = "ค้นหา";
        page = Encoding.UTF8.GetString(Client().UploadValues(Url + query, form));

        // The posted range, not the wider one in the query string, decides the result: R-1 and R-2
        // give 100-20=80.
        Assert.Contains("80.00 (ยอดรวมแต้ม ณ วันที่ 1 January 2020 ถึง 10 February 2020)", page);
        string[] rows = Rows(page);
        Assert.Equal(3, rows.Length);
        Assert.StartsWith("R-2|", rows[1]);
        Assert.StartsWith("R-1|", rows[2]);
    }
}
