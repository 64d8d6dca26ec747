/*
 * Shows one member's details and reward-point history on a page. Page_Load reads KeyID and DisDate
 * from the query string, opens a MySQL connection through objDB and loads display formats with
 * getProperty. On first load it calls DetectCondition, which fills the member labels through
 * GenerateDataMember and then builds the history table HTML through
 * GenerateDataPointHistory_Point. That order matters: GenerateDataMember sets langCode and nf and
 * stores ViewState["TotalPoint"], and the history builder reads all three. A search postback
 * parses the hidden date fields and runs DetectCondition again, and Page_Unload closes the shared
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using POSMySQL;
using POSMySQL.POSControl;
using MySql.Data.MySqlClient;
using System.Text;
using System.Resources;
using System.Security.Cryptography;
using System.Globalization;

using pRoMiSeProgramProperty;
using POSDBSQLFront;
/// <summary>
/// Implements IRequiresSessionState so Session["LangID"] can be read and written. Every label and
/// header choice on the page depends on that value.
/// </summary>
public class ReportPoints_MemberInfo : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected HtmlHead Head1;
    protected Label lbMessageError;
    protected Label lbMessageErrorHistory;
    protected Label lbHeader;
    /// <summary>
    /// The lbMemberInfoHeadN/lbMemberInfoDataN pairs (N = 0..12) are looked up by name with
    /// FindControl, using the index of the memberInfo arrays. The 13 pairs must line up with those
    /// 13-entry arrays, or the cast yields null and setting Text throws.
    /// </summary>
    protected Label lbMemberInfoHead0;
    protected Label lbMemberInfoData0;
    protected Label lbMemberInfoHead1;
    protected Label lbMemberInfoData1;
    protected Label lbMemberInfoHead2;
    protected Label lbMemberInfoData2;
    protected Label lbMemberInfoHead3;
    protected Label lbMemberInfoData3;
    protected Label lbMemberInfoHead4;
    protected Label lbMemberInfoData4;
    protected Label lbMemberInfoHead5;
    protected Label lbMemberInfoData5;
    protected Label lbMemberInfoHead6;
    protected Label lbMemberInfoData6;
    protected Label lbMemberInfoHead7;
    protected Label lbMemberInfoData7;
    protected Label lbMemberInfoHead8;
    protected Label lbMemberInfoData8;
    protected Label lbMemberInfoHead9;
    protected Label lbMemberInfoData9;
    protected Label lbMemberInfoHead10;
    protected Label lbMemberInfoData10;
    protected Label lbMemberInfoHead11;
    protected Label lbMemberInfoData11;
    protected Label lbMemberInfoHead12;
    protected Label lbMemberInfoData12;
    /// <summary>
    /// lbSearchHead0 and lbSearchHead2 get their text from pointHistory_txt entries 0 and 2 through
    /// FindControl.
    /// </summary>
    protected Label lbSearchHead0;
    protected TextBox tbStartDate;
    protected HtmlGenericControl lbHeader_EndDate;
    protected TextBox tbEndDate;
    protected HtmlImage imgHelp_Date;
    /// <summary>
    /// Both hidden fields hold dates as "year-month-day" strings. Page_Load fills them from
    /// DateFrom/DateTo, and btnSearch0_Click reads them back on postback.
    /// </summary>
    protected HiddenField alt_StartDate;
    protected HiddenField alt_EndDate;
    protected Button btnSearch0;
    protected Label lbSearchHead2;
    protected Label lbPointAtdate;
    /// <summary>
    /// Receives the whole point-history table as raw HTML built in GenerateDataPointHistory_Point.
    /// </summary>
    protected HtmlGenericControl result1HTML;
    protected HtmlGenericControl lbLastUpdate;
    protected HtmlForm form1;

    /// <summary>
    /// Exposes the request's profile typed as DefaultProfile by casting Context.Profile.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    /// <summary>
    /// Exposes the running application object cast to ASP.GlobalParam.
    /// </summary>
    protected new ASP.GlobalParam ApplicationInstance
    {
        get { return (ASP.GlobalParam)Context.ApplicationInstance; }
    }

    /// <summary>
    /// Replaced in Page_Load by the connection from EstablishConnection. If that call throws, this
    /// unopened instance is what the queries and Page_Unload receive.
    /// </summary>
    MySqlConnection objCon = new MySqlConnection();
    CDBUtil objDB = new CDBUtil();
    /// <summary>
    /// disDate "0" means no date filter and "1" means filter by the DateFrom/DateTo range. keyID
    /// stays "0" unless KeyID parses as a long, and it is concatenated into every SQL string as the
    /// member id.
    /// </summary>
    public string disDate = "0", keyID = "0";
    /// <summary>
    /// Filled by getProperty on every request. pageHeadOrBranch "0" versus "1" selects which
    /// history column is filtered by date and which table columns are rendered.
    /// </summary>
    public string pageHeadOrBranch = "", formatQty = "", formatCurrency = "", formatDate = "", formatShortDate = "", formatFullDateTime = "", currencyName = "";

    /// <summary>
    /// The Thai, English and query arrays are parallel. Entry i gives the header text and the
    /// source column for label pair i, so their order must stay identical.
    /// </summary>
    string[] memberInfo_th = new string[] { "หมายเลขสมาชิก", "กลุ่มสมาชิก", "วันที่สมัคร", "วันหมดอายุ", "ชื่อ - สกุล", "เพศ", "วันเกิด", "อีเมล์", "หมายเลขโทรศัพท์", "มือถือ", "ที่อยู่", "ยอดแต้มสะสมปัจจุบัน" , "สถานะสมาชิก" };
    string[] memberInfo_en = new string[] { "Member Code", "Member Group", "Registered Date", "Expire Date", "Member Name", "Gender", "Birth Date", "E-mail", "Tel.", "Mobile No.", "Address", "Current Point", "Member Status" };
    /// <summary>
    /// Each name must match a column or alias produced by SqlCommandDataMember. MemberName,
    /// MemberAddr and MemberActivated are aliases built in that query.
    /// </summary>
    string[] memberInfo_query = new string[] { "MemberCode", "MemberGroupName", "InputDate", "MemberExpiration", "MemberName", "MemberGender", "MemberBirthDay", "MemberEmail", "MemberTelephone", "MemberMobile", "MemberAddr", "TotalPoint", "MemberActivated" };

    /// <summary>
    /// Entry 1 ("to") is skipped when labels are filled. Entries 0 and 2 go to lbSearchHead0 and
    /// lbSearchHead2.
    /// </summary>
    string[] pointHistory_txt_th = new string[] { "วันที่  : ", "ถึง", "ยอดแต้มสะสม : " };
    string[] pointHistory_txt_en = new string[] { "Date  : ", "to", "Total Point : " };
    /// <summary>
    /// Entry i is written to the button named btnSearch{i}, so one entry maps to btnSearch0.
    /// </summary>
    string[] pointHistory_btn_th = new string[] { "ค้นหา" };
    string[] pointHistory_btn_en = new string[] { "Search" };
    /// <summary>
    /// Eight headers parallel to pointHistory_tbhPoint_query. When pageHeadOrBranch is not "0", any
    /// header equal to a checkhq entry is left out.
    /// </summary>
    string[] pointHistory_tbhPoint_th = new string[] { "หมายเลขเอกสาร", "ร้าน", "วันที่บันทึก", "ประเภทคะแนน", "หมายเหตุ", "ราคาทั้งหมดต่อบิล", "คะแนนที่ได้", "คะแนนรวม" };
    string[] pointHistory_tbhPoint_en = new string[] { "Document No.", "Shop", "Insert Date", "Point Type", "Remark", "Amount", "Point", "Total Point" };
    /// <summary>
    /// Of these two entries, only the second matches a header in the arrays above (the last one). A
    /// non-"0" page therefore shows seven headers instead of eight, in step with the data loop that
    /// skips PresentPoint.
    /// </summary>
    string[] pointHistory_tbhPoint_checkhq_th = new string[] { "วันที่เข้า HQ", "คะแนนรวม" };
    string[] pointHistory_tbhPoint_checkhq_en = new string[] { "Insert to HQ Date", "Total Point" };
    /// <summary>
    /// PresentPoint is an alias computed in SQL, but its cell shows the running AccPoint value
    /// instead. ProductLevelName fills the Shop column, and Description comes from the point-type
    /// table.
    /// </summary>
    string[] pointHistory_tbhPoint_query = new string[] { "ReceiptNumber", "ProductLevelName", "HistoryDateTime", "Description", "Reason", "ReceiptPrice", "TotalPoint", "PresentPoint" };

    /// <summary>
    /// Index 0 is shown for a stored gender of 1 and index 1 for a stored gender of 2.
    /// </summary>
    string[] gender_th = new string[] { "ชาย", "หญิง" };
    string[] gender_en = new string[] { "Male", "Female" };

    /// <summary>
    /// Index 0 is used when Activated is 0, and index 1 for any other non-null value. The status
    /// text is English in both languages.
    /// </summary>
    string[] memberStatus = new string[] { "Not Active", "Active" };

    /// <summary>
    /// English is at index 0 and Thai at index 1, unlike the th/en array pairs above.
    /// </summary>
    string[] notFound = new string[] { "Not found.", "ไม่พบข้อมูล" };

    /// <summary>
    /// Wording placed around the date range appended to lbPointAtdate when a date filter is active.
    /// </summary>
    string[] pointAtDate_en = new string[] { "Summary point at", "to" };
    string[] pointAtDate_th = new string[] { "ยอดรวมแต้ม ณ วันที่", "ถึง" };

    /// <summary>
    /// Header of the extra leading column shown when the old-member-code program property is on.
    /// </summary>
    string strDisplayOldMemberCode_en = "Member Code";
    string strDisplayOldMemberCode_th = "รหัสสมาชิก";

    /// <summary>
    /// langCode is set by GenerateDataMember and used as the culture for history date cells. nf
    /// holds the not-found text in the current language.
    /// </summary>
    public string langCode, nf;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Defaults to Thai so every language switch below has a value on a first visit.
        if (Session["LangID"] == null)
        {
            Session["LangID"] = 2; // Thai
        }
        // DisDate is read only when KeyID is present. Without KeyID both fields keep their
        // defaults of "0".
        if (!string.IsNullOrEmpty(Request.QueryString["KeyID"]))
        {
            if (Request.QueryString["KeyID"] != "" || Request.QueryString["KeyID"] != null)
            {
                long parsedKeyID;
                // TryParse rejects non-numeric input, for example "12a", and keyID stays "0".
                // Re-formatting the parsed number normalizes input, so "007" becomes "7" before it
                // reaches SQL.
                if (long.TryParse(Request.QueryString["KeyID"], out parsedKeyID))
                    keyID = parsedKeyID.ToString();
            }

            // Copied as given. Only "0" and "1" lead to DetectCondition on first load; any other
            // value renders neither member data nor history.
            if (Request.QueryString["DisDate"] != "" && Request.QueryString["DisDate"] != null)
                disDate = Request.QueryString["DisDate"];
        }

        // A failed connection is reported in the error label, and the page keeps going.
        // getProperty then falls into its catch and uses the default formats.
        try
        {
            objCon = objDB.EstablishConnection();
        }
        catch (Exception ex)
        {
            lbMessageError.Text += " - Server connection error : " + ex.ToString() + "<br>";
        }

        // Runs on every request, postbacks included, so btnSearch0_Click already has the formats
        // and pageHeadOrBranch when it renders.
        getProperty();
        // On postback nothing is rendered here. The search click handler regenerates both the
        // member section and the history.
        if (!IsPostBack)
        {
            lbLastUpdate.InnerText = "Last Update : 2019/04/29 GMT+7";

            // Sets the separator text shown between the two date boxes.
            if (Convert.ToInt32(Session["LangID"]) == 2) // Thai
            {
                lbHeader_EndDate.InnerText = " ถึง ";
            }
            else
            {
                lbHeader_EndDate.InnerText = " To ";
            }
            // These stay at DateTime.MinValue when there is no filter or when parsing fails, and
            // they are passed on as they are.
            DateTime dStart = new DateTime();
            DateTime dEnd = new DateTime();

            // With no date filter, the whole date search area is hidden and disabled,
            // lbPointAtdate included. The history query then gets no date clause, so dStart and
            // dEnd are ignored.
            if (disDate == "0")
            {
                imgHelp_Date.Visible = false;
                tbStartDate.Enabled = false;
                tbEndDate.Enabled = false;
                btnSearch0.Enabled = false;

                lbSearchHead0.Visible = false;
                lbHeader_EndDate.Visible = false;
                tbStartDate.Visible = false;
                tbEndDate.Visible = false;
                btnSearch0.Visible = false;
                lbSearchHead2.Visible = false;
                lbPointAtdate.Visible = false;
                DetectCondition(Convert.ToInt32(disDate), dStart, dEnd);
            }
            else if (disDate == "1")
            {
                // Copies the query-string range into the hidden fields. The parse below reads
                // them, and on later postbacks the button handler reads them too.
                if (Request.QueryString["DateFrom"] != null || Request.QueryString["DateFrom"] != "" || !string.IsNullOrEmpty(Request.QueryString["DateFrom"]))
                {
                    alt_StartDate.Value = Request.QueryString["DateFrom"];
                }
                if (Request.QueryString["DateTo"] != null || Request.QueryString["DateTo"] != "" || !string.IsNullOrEmpty(Request.QueryString["DateTo"]))
                {
                    alt_EndDate.Value = Request.QueryString["DateTo"];
                }

                try
                {
                    // Expects year-month-day separated by '-'. The start becomes midnight and the
                    // end becomes 23:59:59, so every record on the end day falls inside the range.
                    String[] dateBreakDown = alt_StartDate.Value.Split(new Char[] { '-' });
                    dStart = new DateTime(Convert.ToInt32(dateBreakDown[0]), Convert.ToInt32(dateBreakDown[1]), Convert.ToInt32(dateBreakDown[2]), 0, 0, 0);

                    dateBreakDown = alt_EndDate.Value.Split(new Char[] { '-' });
                    dEnd = new DateTime(Convert.ToInt32(dateBreakDown[0]), Convert.ToInt32(dateBreakDown[1]), Convert.ToInt32(dateBreakDown[2]), 23, 59, 59);
                }
                catch (Exception ex)
                {
                    // A malformed date such as "2024/1/2" throws here. The message is shown and
                    // the query still runs with the MinValue defaults.
                    lbMessageError.Text += "Parse datetime error : " + ex.Message + "<br>";
                }
                DetectCondition(Convert.ToInt32(disDate), dStart, dEnd);
            }
        }
    }

    /// <summary>
    /// Reads only the first row of the property table. The three date formats are fixed in every
    /// branch, and currencyName is set only when a row exists. The full date-time format in the row
    /// branch starts with two spaces, which then appear in rendered history date cells.
    /// </summary>
    public void getProperty()
    {
        try
        {
            DataTable dtProperty = objDB.List("SELECT * FROM property;", objCon);
            if (dtProperty.Rows.Count > 0)
            {
                pageHeadOrBranch = dtProperty.Rows[0]["HeadOrBranch"].ToString();
                formatQty = dtProperty.Rows[0]["QtyFormat"].ToString();
                formatCurrency = dtProperty.Rows[0]["CurrencyFormat"].ToString();
                formatShortDate = "d/MM/yyyy";
                formatDate = "d MMMM yyyy";
                formatFullDateTime = "  d/MM/yyyy HH:mm:ss";
                currencyName = dtProperty.Rows[0]["CurrencyName"].ToString();
            }
            else
            {
                // With no property row or a failed query, the defaults are used. pageHeadOrBranch
                // "1" means history is filtered on HistoryDateTime and the running-total column is
                // hidden.
                pageHeadOrBranch = "1";
                formatQty = "#,##0";
                formatCurrency = "#,##0.00";
                formatShortDate = "d/MM/yyyy";
                formatDate = "d MMMM yyyy";
                formatFullDateTime = "d/MM/yyyy HH:mm:ss";
            }
        }
        catch (Exception)
        {
            pageHeadOrBranch = "1";
            formatQty = "#,##0";
            formatCurrency = "#,##0.00";
            formatShortDate = "d/MM/yyyy";
            formatDate = "d MMMM yyyy";
            formatFullDateTime = "d/MM/yyyy HH:mm:ss";
        }
    }

    /// <summary>
    /// Builds the single-member query whose column names match memberInfo_query.
    /// </summary>
    private string SqlCommandDataMember()
    {
        // The LEFT JOINs keep the member row even without a group, a point summary or a province.
        // Those columns then arrive as DBNull, which GenerateDataMember shows as "0.00", "-" or "
        // - ". Province names are joined for the current LangID only.
        string sqlCommandStr = "SELECT t1.MemberID, t1.MemberCode, t1.MemberBirthDay, t1.MemberGender, t1.MemberEmail, t1.InputDate, t1.MemberExpiration, t1.MemberTelephone, t1.MemberMobile, concat(concat(trim(MemberFirstName),'  '),trim(MemberLastName)) MemberName , t2.MemberGroupName, t3.TotalPoint, t4.ProvinceName, concat(concat(t1.MemberAddress1,' ',t1.MemberAddress2,' ',t4.ProvinceName,' ',t1.MemberCity,' ',t1.MemberZipCode)) AS MemberAddr,  t1.Activated as MemberActivated  "
                               + "FROM members t1 "
                               + "LEFT JOIN membergroup t2 ON t1.MemberGroupID=t2.MemberGroupID AND t2.Deleted=0 "
                               + "LEFT JOIN rewardpointsummary t3 ON t1.MemberID=t3.MemberID "
                               + "LEFT OUTER JOIN provinces t4 ON t1.MemberProvince=t4.ProvinceID AND t4.LangID=" + Convert.ToInt32(Session["LangID"]) + " ";
        // A non-empty keyID restricts the result to that member. GenerateDataMember reads only the
        // first row.
        if (keyID != "")
        {
            sqlCommandStr += "Where t1.MemberID=" + keyID;
        }
        else
        {
            sqlCommandStr += "Where t1.Deleted = 0 AND t1.Activated=1";
        }

        return sqlCommandStr + ";";
    }

    /// <summary>
    /// Lists every history row of the member except point type 99, with shop name and point-type
    /// description joined in. The range is added only when conditionDate is 1.
    /// </summary>
    private string SqlCommandPointHistory_Point(int conditionDate, DateTime start, DateTime end)
    {
        string sqlCommandStr = "SELECT t1.ReceiptNumber, t2.ProductLevelName, HistoryDateTime, InsertAtHQDateTime, " +
        "t3.Description, ReceiptPrice, TotalPointPrice, PreviousPoint, TotalPoint, Reason, t1.StaffID, t1.TransactionID, t1.ComputerID, t1.ShopID, t1.PointType, " +
        "(PreviousPoint+TotalPoint) AS PresentPoint, m.MemberCode, m.MemberFirstName, m.MemberLastName " +
        " FROM rewardpointhistory t1" +
        " INNER JOIN Members m ON t1.MemberID = m.MemberID " +
        " LEFT JOIN ProductLevel t2 on t1.ShopID = t2.Productlevelid" +
        " LEFT JOIN rewardpointtype t3 ON t1.PointType = t3.PointTypeID" +
        " WHERE t1.MemberID = " + keyID + " AND t1.PointType <> 99";

        if (conditionDate == 1)
        {
            // Formatting with an explicit en-US culture keeps the SQL literal in Gregorian digits
            // whatever the thread culture is.
            string strStartDate = start.ToString("yyyy-MM-dd HH:mm:ss", new CultureInfo("en-US"));
            string strEndDate = end.ToString("yyyy-MM-dd HH:mm:ss", new CultureInfo("en-US"));
            // pageHeadOrBranch "0" filters on the time the row reached HQ, and every other value
            // filters on HistoryDateTime.
            if (pageHeadOrBranch == "0")
            {
                sqlCommandStr += " AND InsertAtHQDateTime BETWEEN {d '" + strStartDate + "'} AND {d '" + strEndDate + "'}";
            }
            else
            {
                sqlCommandStr += " AND HistoryDateTime BETWEEN {d '" + strStartDate + "'} AND {d '" + strEndDate + "'}";
            }


        }
        // Newest first. The running total in GenerateDataPointHistory_Point relies on this order,
        // because it starts from a known total and subtracts each newer row's points on the way
        // down.
        sqlCommandStr += " ORDER BY InsertAtHQDateTime DESC, HistoryDateTime DESC, PointDate DESC";

        return sqlCommandStr + ";";
    }

    /// <summary>
    /// Returns the member's summed TotalPoint over history rows whose PointDate falls in the range.
    /// The GROUP BY is on a single MemberID, so there is at most one row. Because the WHERE tests
    /// rh.PointDate, a member with no history in the range gets no row at all.
    /// </summary>
    private string SqlCommandPointSummaryBetweenDate(string memberId, DateTime start, DateTime end)
    {
        string sqlCommandStr = "SELECT SUM(rh.TotalPoint) AS 'TotalPoint' " +
                                "FROM members m " + 
                                "INNER JOIN membergroup mg " + 
                                "ON m.MemberGroupID = mg.MemberGroupID " + 
                                "LEFT OUTER JOIN rewardpointhistory rh " +
                                "ON m.MemberID=rh.MemberID " +
                                "WHERE rh.PointDate BETWEEN '" + start.ToString("yyyy-MM-dd HH:mm:ss", new CultureInfo("en-US")) +
                                                        "' AND '" + end.ToString("yyyy-MM-dd HH:mm:ss", new CultureInfo("en-US")) +
                                                        "' AND '" + start.ToString("yyyy-MM-dd HH:mm:ss", new CultureInfo("en-US")) +
                                                        "' AND '" + end.ToString("yyyy-MM-dd HH:mm:ss", new CultureInfo("en-US")) +
                                                        "' AND m.MemberID = " + memberId +
                              " group by m.MemberID , m.MemberGroupID , m.MemberCode , m.MemberFirstName , m.MemberLastName ORDER BY TotalPoint DESC";
        return sqlCommandStr + ";";
    }

    /// <summary>
    /// Sets the language-specific headers, search label and button text, then fills the data labels
    /// from the member query. The default case repeats English. Each case also sets langCode, nf
    /// and the gender table that the rest of the page uses.
    /// </summary>
    private void GenerateDataMember()
    {
        Label lbH;
        int loopHeader;
        string[] gender;
        switch (Convert.ToInt32(Session["LangID"]))
        {
            case 1: // English
                lbHeader.Text = "Member Infomation";
                loopHeader = memberInfo_en.Length;
                nf = notFound[0];
                gender = gender_en;

                for (int i = 0; i < memberInfo_en.Length; i++)
                {
                    // Label names are built from the loop index, for example i = 3 gives
                    // "lbMemberInfoHead3". A missing control makes the cast yield null, and the
                    // assignment throws outside the try below.
                    lbH = (Label)this.FindControl("lbMemberInfoHead" + i.ToString());
                    lbH.Text = memberInfo_en[i];
                }
                for (int i = 0; i < pointHistory_txt_en.Length; i++)
                {
                    // Index 1 has no label field here. The end-date separator is written to
                    // lbHeader_EndDate in Page_Load instead.
                    if (i != 1)
                    {
                        lbH = (Label)this.FindControl("lbSearchHead" + i.ToString());
                        lbH.Text = pointHistory_txt_en[i];
                    }
                }
                for (int i = 0; i < pointHistory_btn_en.Length; i++)
                {
                    Button btnH = (Button)this.FindControl("btnSearch" + i.ToString());
                    btnH.Text = pointHistory_btn_en[i];
                }
                langCode = "en-US";
                break;
            case 2: // Thai
                lbHeader.Text = "ข้อมูลสมาชิก";
                loopHeader = memberInfo_th.Length;
                nf = notFound[1];
                gender = gender_th;

                for (int i = 0; i < memberInfo_th.Length; i++)
                {
                    lbH = (Label)this.FindControl("lbMemberInfoHead" + i.ToString());
                    lbH.Text = memberInfo_th[i];
                }
                for (int i = 0; i < pointHistory_txt_th.Length; i++)
                {
                    if (i != 1)
                    {
                        lbH = (Label)this.FindControl("lbSearchHead" + i.ToString());
                        lbH.Text = pointHistory_txt_th[i];
                    }
                }
                for (int i = 0; i < pointHistory_btn_th.Length; i++)
                {
                    Button btnH = (Button)this.FindControl("btnSearch" + i.ToString());
                    btnH.Text = pointHistory_btn_th[i];
                }
                langCode = "th-TH";
                break;
            default:
                lbHeader.Text = "Member Infomation";
                loopHeader = memberInfo_en.Length;
                nf = notFound[0];
                gender = gender_en;

                for (int i = 0; i < memberInfo_en.Length; i++)
                {
                    lbH = (Label)this.FindControl("lbMemberInfoHead" + i.ToString());
                    lbH.Text = memberInfo_en[i];
                }
                for (int i = 0; i < pointHistory_txt_en.Length; i++)
                {
                    if (i != 1)
                    {
                        lbH = (Label)this.FindControl("lbSearchHead" + i.ToString());
                        lbH.Text = pointHistory_txt_en[i];
                    }
                }
                for (int i = 0; i < pointHistory_btn_en.Length; i++)
                {
                    Button btnH = (Button)this.FindControl("btnSearch" + i.ToString());
                    btnH.Text = pointHistory_btn_en[i];
                }
                langCode = "en-US";
                break;
        }

        try
        {
            // Only Rows[0] is used, even if the query returned more rows.
            DataTable dtMemberInfo = objDB.List(SqlCommandDataMember(), objCon);
            if (dtMemberInfo.Rows.Count > 0)
            {
                for (int i = 0; i < memberInfo_query.Length; i++)
                {
                    lbH = (Label)this.FindControl("lbMemberInfoData" + i.ToString());
                    // A gender of 1 or 2 picks the localized word. Any other non-null value leaves
                    // the label text as it was. A null gender fails this test and ends up as " - "
                    // in the DBNull branch further down.
                    if (memberInfo_query[i] == "MemberGender" && dtMemberInfo.Rows[0][memberInfo_query[i]] != DBNull.Value)
                    {
                        if (Convert.ToInt32(dtMemberInfo.Rows[0][memberInfo_query[i]]) == 1)
                        {
                            lbH.Text = gender[0];
                        }
                        else if (Convert.ToInt32(dtMemberInfo.Rows[0][memberInfo_query[i]]) == 2)
                        {
                            lbH.Text = gender[1];
                        }
                    }
                    else if (memberInfo_query[i] == "TotalPoint")
                    {
                        // A null total shows "0.00". Otherwise formatCurrency is applied, so
                        // 1234.5 with "#,##0.00" renders as "1,234.50".
                        if (dtMemberInfo.Rows[0][memberInfo_query[i]] == DBNull.Value)
                        {
                            lbH.Text = "0.00";
                        }
                        else
                        {
                            lbH.Text = Convert.ToDouble(dtMemberInfo.Rows[0][memberInfo_query[i]]).ToString(formatCurrency);
                        }
                        // Saved as a double (0 when null). The history builder reads it as the
                        // starting running total when disDate is "0".
                        this.ViewState["TotalPoint"] = dtMemberInfo.Rows[0][memberInfo_query[i]] == DBNull.Value ? 0d : Convert.ToDouble(dtMemberInfo.Rows[0][memberInfo_query[i]]);

                    }
                    else if (memberInfo_query[i] == "MemberActivated")
                    {
                        // Null shows "-", 0 shows "Not Active", and any other number shows
                        // "Active".
                        if (dtMemberInfo.Rows[0][memberInfo_query[i]] == DBNull.Value)
                        {
                            lbH.Text = "-";
                        }
                        else if (Convert.ToInt32(dtMemberInfo.Rows[0][memberInfo_query[i]]) == 0)
                        {
                            lbH.Text = memberStatus[0];
                        }
                        else
                        {
                            lbH.Text = memberStatus[1];
                        }
                    }
                    else if (dtMemberInfo.Rows[0][memberInfo_query[i]].GetType() == typeof(DateTime))
                    {
                        lbH.Text = Convert.ToDateTime(dtMemberInfo.Rows[0][memberInfo_query[i]]).ToString(formatShortDate);
                    }
                    else if (dtMemberInfo.Rows[0][memberInfo_query[i]] == DBNull.Value || dtMemberInfo.Rows[0][memberInfo_query[i]].ToString() == "")
                    {
                        lbH.Text = " - ";
                    }
                    else
                    {
                        // All remaining text is HTML-encoded before it goes into the label.
                        lbH.Text = HtmlText(dtMemberInfo.Rows[0][memberInfo_query[i]]);
                    }
                }
            }
            else
            {
                // With no matching member, every data label gets nf followed by "__". That tells
                // this case apart from the exception path, which shows nf alone.
                for (int i = 0; i < loopHeader; i++)
                {
                    lbH = (Label)this.FindControl("lbMemberInfoData" + i.ToString());
                    lbH.Text = nf+"__";
                }
            }
        }
        catch (Exception ex)
        {
            // On failure each data label shows nf. The error label is overwritten, not appended,
            // with the full exception text.
            for (int i = 0; i < loopHeader; i++)
            {
                lbH = (Label)this.FindControl("lbMemberInfoData" + i.ToString());
                lbH.Text = nf; lbMessageError.Text = "<br> Member Detail Error : " + ex.ToString();
            }
        }
    }
    /// <summary>
    /// Member data must come first, because it sets langCode, nf and ViewState["TotalPoint"], which
    /// the history builder reads.
    /// </summary>
    private void DetectCondition(int disDateCondition, DateTime startdate, DateTime endDate)
    {
        GenerateDataMember();
        GenerateDataPointHistory_Point(disDateCondition, startdate, endDate);
    }
    /// <summary>
    /// Builds the history table as an HTML string. The headers depend on language, on the program
    /// property and on pageHeadOrBranch. Rows show each record plus a running point balance walked
    /// back from a starting total.
    /// </summary>
    private void GenerateDataPointHistory_Point(int disDateQuery, DateTime startdate, DateTime endDate)
    {
        bool DisplayOldMemberCodeFlag;
        DataTable dt;
        string stTxtPointAt = "";
        string stTxtTo = "";
        #region ตรวจสอบว่าใช้งาน ProgramProperty [PROPERTY_CANUSEOLDMEMBERCODE] เป็น ใช้งาน
        // When this program property is 1, the member-code change history is loaded into dt, and
        // each row gets a leading cell with the code in use at that row's time.
        if (ProgramPropertyFunction.GetProgramPropertyValueInDB(objDB, objCon, 9, 1, 7, 0) == 1)
        {
            DisplayOldMemberCodeFlag = true;
            dt = POSManageTransactionHistory.ListChangeMemberCodeHistoryForMember(objDB, objCon, keyID);
           
        }
        else
        {
            DisplayOldMemberCodeFlag = false;
            dt = new DataTable();
        }
        #endregion
        StringBuilder strQuery = new StringBuilder();
        strQuery.Append("<table cellpadding=\"4\" cellspacing=\"0\" class=\"report\" border=\"1\" style=\"border-collapse: collapse;\" ><tr>");
        // Only LangID 1 and 2 are handled. Any other value produces a header row with no cells and
        // leaves the date-range wording empty.
        switch (Convert.ToInt32(Session["LangID"]))
        {
            case 1: // English

                #region Set head table pointHistory
                if (DisplayOldMemberCodeFlag)
                {
                    strQuery.Append("<th>" + strDisplayOldMemberCode_en + "</th>");
                }
                for (int i = 0; i < pointHistory_tbhPoint_en.Length; i++)
                {
                    // For "0" all eight headers are written. Otherwise headers equal to either
                    // checkhq entry are dropped, which removes only the last one with the arrays
                    // above.
                    if (pageHeadOrBranch == "0")
                    {
                        strQuery.Append("<th>" + pointHistory_tbhPoint_en[i] + "</th>");
                    }
                    else
                    {
                        if (!pointHistory_tbhPoint_en[i].Equals(pointHistory_tbhPoint_checkhq_en[0]))
                        {
                            if (!pointHistory_tbhPoint_en[i].Equals(pointHistory_tbhPoint_checkhq_en[1]))
                            {
                                strQuery.Append("<th>" + pointHistory_tbhPoint_en[i] + "</th>");
                            }
                        }
                    }
                }
                #endregion
                 #region Set At Date lable
                 stTxtPointAt = pointAtDate_en[0];
                 stTxtTo = pointAtDate_en[1];
                 #endregion
                 break;
            case 2: // Thai
                #region Set head table pointHistory
                if (DisplayOldMemberCodeFlag)
                {
                    strQuery.Append("<th>" + strDisplayOldMemberCode_th + "</th>");
                }
                for (int i = 0; i < pointHistory_tbhPoint_th.Length; i++)
                {
                    if (pageHeadOrBranch == "0")
                    {
                        strQuery.Append("<th>" + pointHistory_tbhPoint_th[i] + "</th>");
                    }
                    else
                    {
                        if (!pointHistory_tbhPoint_th[i].Equals(pointHistory_tbhPoint_checkhq_th[0]))
                        {
                            if (!pointHistory_tbhPoint_th[i].Equals(pointHistory_tbhPoint_checkhq_th[1]))
                            {
                                strQuery.Append("<th>" + pointHistory_tbhPoint_th[i] + "</th>");
                            }
                        }
                    }
                }
                #endregion
                #region Set At Date lable
                stTxtPointAt = pointAtDate_th[0];
                stTxtTo = pointAtDate_th[1];
                #endregion
                break;
        }
        strQuery.Append("</tr>");

        try
        {
            // Any exception from the query or from row rendering lands in the catch at the end,
            // which replaces the rows with a single not-found row.
            DataTable dtPointHistory = objDB.List(SqlCommandPointHistory_Point(disDateQuery, startdate, endDate), objCon);
            if (dtPointHistory.Rows.Count > 0)
            {
               
                #region Set data table pointHistory

                // AccPoint is the balance shown for each row. Example: a starting total of 100 and
                // rows newest-first with points 30, 20 and 50 show 100, then 70 (100-30), then 50
                // (70-20).
                double AccPoint = 0d;
                double tmpTotalPoint=0d;
                for (int i = 0; i < dtPointHistory.Rows.Count; i++)
                {
                    if (i == 0)
                    {
                        // This branches on the disDate field, not on the disDateQuery parameter.
                        // Both come from the same field in every shown caller.
                        if (disDate == "0")
                        {
                            AccPoint = Convert.ToDouble(this.ViewState["TotalPoint"]);
                            lbPointAtdate.Text = AccPoint.ToString(formatCurrency);
                        }// init accPoint
                        else if (disDate == "1")
                        {
                            //คะแนนรวมตามเวลาที่กำหนด 
                            DataTable dtPointInPeriod = objDB.List(SqlCommandPointSummaryBetweenDate(keyID, startdate, endDate), objCon);
                            if (dtPointInPeriod.Rows.Count > 0)
                            {
                                // Shows the period sum formatted as currency, followed by the
                                // range in formatDate, for example "150.00 (Summary point at 1
                                // March ... to 31 March ...)".
                                lbPointAtdate.Text = Convert.ToDouble(dtPointInPeriod.Rows[0]["TotalPoint"]).ToString(formatCurrency)
                                                        + " (" + stTxtPointAt + " " + startdate.ToString(formatDate) + " "
                                                        + stTxtTo + " " + endDate.ToString(formatDate) + ")";
                            }
                            else
                            {
                                lbPointAtdate.Text = nf;
                            }
                            //initial for accPoint
                            AccPoint = dtPointInPeriod.Rows.Count > 0 ? Convert.ToDouble(dtPointInPeriod.Rows[0]["TotalPoint"]) : 0d;
                        }
                    }
                    if (i != 0)
                    {
                        // A null TotalPoint on the previous row counts as 0, so the balance
                        // carries over unchanged.
                        if (dtPointHistory.Rows[i - 1]["TotalPoint"] != DBNull.Value)
                            tmpTotalPoint = Convert.ToDouble(dtPointHistory.Rows[i - 1]["TotalPoint"]);
                        else
                            tmpTotalPoint = 0d;

                        AccPoint = AccPoint - tmpTotalPoint;
                    }//Set accPoint for row >=2

                    strQuery.Append("<tr>");
                    // The member code for the row is resolved from the change-history table by the
                    // row's HistoryDateTime. The value passes through string and back to DateTime
                    // using the thread culture.
                    if(DisplayOldMemberCodeFlag)
                    {
                        string stMemberCode = POSDBSQLFront.POSManageTransactionHistory.GetMemberCodeUseAtPaidTimeFromChangeMemberCodeHistory(Convert.ToInt32(keyID), dtPointHistory.Rows[i]["MemberCode"].ToString(), dt, Convert.ToDateTime(dtPointHistory.Rows[i]["HistoryDateTime"].ToString()));
                        strQuery.Append("<td>" + HtmlText(stMemberCode) + "</td>");
                    }
                    for (int j = 0; j < pointHistory_tbhPoint_query.Length; j++)
                    {
                        // pageHeadOrBranch "0" renders all eight data cells, including the running
                        // balance.
                        if (pageHeadOrBranch == "0")
                        {
                            #region Set data table pointHistory in side-branch
                            // Receipt numbers become links by point type. Types 1 and 2 open
                            // BillDetails in an 800x600 window, types 3 and 4 open
                            // MemberPointDetail at 700x500, and other types show plain text. The
                            // onclick returns false, so the popup replaces normal navigation when
                            // script runs.
                            if (pointHistory_tbhPoint_query[j] == "ReceiptNumber")
                            {
                                if (Convert.ToInt32(dtPointHistory.Rows[i]["PointType"]) == 1 || Convert.ToInt32(dtPointHistory.Rows[i]["PointType"]) == 2)
                                {
                                    strQuery.Append("<td><a href=\"../Reports/BillDetails.aspx?TransactionID=" + UrlParam(dtPointHistory.Rows[i]["TransactionID"]) + "&ComputerID=" + UrlParam(dtPointHistory.Rows[i]["ComputerID"]) + "&ShopID=" + UrlParam(dtPointHistory.Rows[i]["ShopID"]) + "\" " +
                                                    "onclick=\"window.open('../Reports/BillDetails.aspx?TransactionID=" + UrlParam(dtPointHistory.Rows[i]["TransactionID"]) + "&ComputerID=" + UrlParam(dtPointHistory.Rows[i]["ComputerID"]) + "&ShopID=" + UrlParam(dtPointHistory.Rows[i]["ShopID"]) + "', '_blank', 'scrollbars=yes,resizable=no,height=600,width=800,status=yes,menubar=no,location=yes'); return false;\">" + HtmlText(dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]]) + "</a></td>");
                                }
                                else if (Convert.ToInt32(dtPointHistory.Rows[i]["PointType"]) == 3 || Convert.ToInt32(dtPointHistory.Rows[i]["PointType"]) == 4)
                                {
                                    strQuery.Append("<td><a href=\"../ReportPoints/MemberPointDetail.aspx?TransactionID=" + UrlParam(dtPointHistory.Rows[i]["TransactionID"]) + "&ComputerID=" + UrlParam(dtPointHistory.Rows[i]["ComputerID"]) + "&ShopID=" + UrlParam(dtPointHistory.Rows[i]["ShopID"]) + "\" " +
                                                    "onclick=\"window.open('../ReportPoints/MemberPointDetail.aspx?TransactionID=" + UrlParam(dtPointHistory.Rows[i]["TransactionID"]) + "&ComputerID=" + UrlParam(dtPointHistory.Rows[i]["ComputerID"]) + "&ShopID=" + UrlParam(dtPointHistory.Rows[i]["ShopID"]) + "', '_blank', 'scrollbars=yes,resizable=no,height=500,width=700,status=yes,menubar=no,location=yes'); return false;\">" + HtmlText(dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]]) + "</a></td>");
                                }
                                else
                                {
                                    strQuery.Append("<td>" + HtmlText(dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]]) + "</td>");
                                }
                            }
                            else if (pointHistory_tbhPoint_query[j] == "PresentPoint")
                            {
                                // Uses the running AccPoint, not the SQL PresentPoint value.
                                strQuery.Append("<td align=\"right\">" + AccPoint.ToString(formatCurrency) + "</td>");
                            }
                            else if (dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]].GetType() == System.Type.GetType("System.Int32"))
                            {
                                strQuery.Append("<td align=\"center\">" + Convert.ToInt32(dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]]).ToString(formatQty) + "</td>");
                            }
                            else if (dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]].GetType() == System.Type.GetType("System.Double") || dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]].GetType() == System.Type.GetType("System.Decimal"))
                            {
                                strQuery.Append("<td align=\"right\">" + Convert.ToDouble(dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]]).ToString(formatCurrency) + "</td>");
                            }
                            else if (dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]].GetType() == System.Type.GetType("System.DateTime"))
                            {
                                // Uses the langCode culture. A th-TH culture formats with its
                                // default Thai Buddhist calendar, so years differ from the en-US
                                // output.
                                strQuery.Append("<td>" + Convert.ToDateTime(dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]]).ToString(formatFullDateTime, new CultureInfo(langCode)) + "</td>");
                            }
                            else
                            {
                                strQuery.Append("<td>" + HtmlText(dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]]) + "</td>");
                            }
                            #endregion
                        }
                        else if (pageHeadOrBranch == "1")
                        {
                            #region Set data table pointHistory in HQ-branch

                            if (pointHistory_tbhPoint_query[j] == "ReceiptNumber")
                            {
                                if (Convert.ToInt32(dtPointHistory.Rows[i]["PointType"]) == 1 || Convert.ToInt32(dtPointHistory.Rows[i]["PointType"]) == 2)
                                {
                                    strQuery.Append("<td><a href=\"../Reports/BillDetails.aspx?TransactionID=" + UrlParam(dtPointHistory.Rows[i]["TransactionID"]) + "&ComputerID=" + UrlParam(dtPointHistory.Rows[i]["ComputerID"]) + "&ShopID=" + UrlParam(dtPointHistory.Rows[i]["ShopID"]) + "\" " +
                                                    "onclick=\"window.open('../Reports/BillDetails.aspx?TransactionID=" + UrlParam(dtPointHistory.Rows[i]["TransactionID"]) + "&ComputerID=" + UrlParam(dtPointHistory.Rows[i]["ComputerID"]) + "&ShopID=" + UrlParam(dtPointHistory.Rows[i]["ShopID"]) + "', '_blank', 'scrollbars=yes,resizable=no,height=600,width=800,status=yes,menubar=no,location=yes'); return false;\">" + HtmlText(dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]]) + "</a></td>");
                                }
                                else if (Convert.ToInt32(dtPointHistory.Rows[i]["PointType"]) == 3 || Convert.ToInt32(dtPointHistory.Rows[i]["PointType"]) == 4) {
                                    strQuery.Append("<td><a href=\"../ReportPoints/MemberPointDetail.aspx?TransactionID=" + UrlParam(dtPointHistory.Rows[i]["TransactionID"]) + "&ComputerID=" + UrlParam(dtPointHistory.Rows[i]["ComputerID"]) + "&ShopID=" + UrlParam(dtPointHistory.Rows[i]["ShopID"]) + "\" " +
                                                    "onclick=\"window.open('../ReportPoints/MemberPointDetail.aspx?TransactionID=" + UrlParam(dtPointHistory.Rows[i]["TransactionID"]) + "&ComputerID=" + UrlParam(dtPointHistory.Rows[i]["ComputerID"]) + "&ShopID=" + UrlParam(dtPointHistory.Rows[i]["ShopID"]) + "', '_blank', 'scrollbars=yes,resizable=no,height=500,width=700,status=yes,menubar=no,location=yes'); return false;\">" + HtmlText(dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]]) + "</a></td>");
                                }
                                else
                                {
                                    strQuery.Append("<td>" + HtmlText(dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]]) + "</td>");
                                }
                            }
                            else if (pointHistory_tbhPoint_query[j] == "PresentPoint" || pointHistory_tbhPoint_query[j] == "InsertAtHQDateTime")
                            {

                            }
                            else if (dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]].GetType() == System.Type.GetType("System.Int32"))
                            {
                                strQuery.Append("<td align=\"center\">" + Convert.ToInt32(dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]]).ToString(formatQty) + "</td>");
                            }
                            else if (dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]].GetType() == System.Type.GetType("System.Double") || dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]].GetType() == System.Type.GetType("System.Decimal"))
                            {
                                strQuery.Append("<td align=\"right\">" + Convert.ToDouble(dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]]).ToString(formatCurrency) + "</td>");
                            }
                            else if (dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]].GetType() == System.Type.GetType("System.DateTime"))
                            {
                                strQuery.Append("<td>" + Convert.ToDateTime(dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]]).ToString(formatFullDateTime, new CultureInfo(langCode)) + "</td>");
                            }
                            else
                            {
                                strQuery.Append("<td>" + HtmlText(dtPointHistory.Rows[i][pointHistory_tbhPoint_query[j]]) + "</td>");
                            }

                            #endregion
                        }
                    }
                    strQuery.Append("</tr>");
                }
                #endregion
            }
            else
            {
                // An empty result gets one row spanning the eight query columns, and the point
                // label is reset to "0.00".
                strQuery.Append("<tr><td align=\"center\" colspan=\"" + pointHistory_tbhPoint_query.Length + "\">" + nf + "</td></tr>");
                lbPointAtdate.Text = "0.00";
            }
        }
        catch (Exception ex)
        {
            // Only the exception message is shown here, unlike the full exception text in the
            // member section.
            strQuery.Append("<tr><td align=\"center\" colspan=\"" + pointHistory_tbhPoint_query.Length + "\">" + nf + "</td></tr>");
            lbMessageErrorHistory.Text = "<br> Member Point History Error : " + ex.Message;
        }
        strQuery.Append("</table>");
        // Cell values have already passed through HtmlText or UrlParam. Headers come from the
        // fixed arrays in this class.
        result1HTML.InnerHtml = strQuery.ToString();
    }

    /// <summary>
    /// Converts to string and HTML-encodes. A null or DBNull value becomes an empty string.
    /// </summary>
    private static string HtmlText(object value)
    {
        return HttpUtility.HtmlEncode(Convert.ToString(value));
    }

    /// <summary>
    /// Percent-escapes the value for a query string, then encodes it for an HTML attribute. For
    /// example "12 3" becomes "12%203", and "a&amp;b" becomes "a%26b".
    /// </summary>
    private static string UrlParam(object value)
    {
        return HttpUtility.HtmlAttributeEncode(Uri.EscapeDataString(Convert.ToString(value)));
    }

    /// <summary>
    /// Closes the connection shared by every query of this request, whether or not the page
    /// rendered successfully.
    /// </summary>
    protected void Page_Unload(object sender, EventArgs e)
    {
        objCon.Close();
    }

    /// <summary>
    /// Runs after Page_Load on postback, so formats are loaded and disDate has been read again from
    /// the URL. Because Page_Load renders nothing on postback, this handler redraws the member
    /// section and the history for the posted range.
    /// </summary>
    protected void btnSearch0_Click(object sender, EventArgs e)
    {
        DateTime dStart = new DateTime();
        DateTime dEnd = new DateTime();

        try
        {
            // Same parsing as Page_Load, but the values come from the hidden fields as posted back
            // by the browser.
            String[] dateBreakDown = alt_StartDate.Value.Split(new Char[] { '-' });
            dStart = new DateTime(Convert.ToInt32(dateBreakDown[0]), Convert.ToInt32(dateBreakDown[1]), Convert.ToInt32(dateBreakDown[2]), 0, 0, 0);

            dateBreakDown = alt_EndDate.Value.Split(new Char[] { '-' });
            dEnd = new DateTime(Convert.ToInt32(dateBreakDown[0]), Convert.ToInt32(dateBreakDown[1]), Convert.ToInt32(dateBreakDown[2]), 23, 59, 59);
            
        }
        catch (Exception ex)
        {
            // A parse failure is reported, and the search still runs with MinValue dates.
            lbMessageError.Text += "Parse datetime error : " + ex.Message + "<br>";
        }
        DetectCondition(Convert.ToInt32(disDate), dStart, dEnd);

    }
}
