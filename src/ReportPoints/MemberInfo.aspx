<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportPoints_MemberInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>Member Information</title>
    <script type="text/javascript">
        // Copies a date box typed as d/MM/yyyy into its hidden field as yyyy-MM-dd, which the Search button reads.
        function copyDate(box, fieldID) {
            var parts = box.value.split('/');
            document.getElementById(fieldID).value = parts.length == 3 ? parts[2] + '-' + ('0' + parts[1]).slice(-2) + '-' + ('0' + parts[0]).slice(-2) : box.value;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h2><asp:Label ID="lbHeader" runat="server" /></h2>
        <asp:Label ID="lbMessageError" runat="server" />
        <table>
            <tr><td><asp:Label ID="lbMemberInfoHead0" runat="server" /></td><td><asp:Label ID="lbMemberInfoData0" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbMemberInfoHead1" runat="server" /></td><td><asp:Label ID="lbMemberInfoData1" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbMemberInfoHead2" runat="server" /></td><td><asp:Label ID="lbMemberInfoData2" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbMemberInfoHead3" runat="server" /></td><td><asp:Label ID="lbMemberInfoData3" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbMemberInfoHead4" runat="server" /></td><td><asp:Label ID="lbMemberInfoData4" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbMemberInfoHead5" runat="server" /></td><td><asp:Label ID="lbMemberInfoData5" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbMemberInfoHead6" runat="server" /></td><td><asp:Label ID="lbMemberInfoData6" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbMemberInfoHead7" runat="server" /></td><td><asp:Label ID="lbMemberInfoData7" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbMemberInfoHead8" runat="server" /></td><td><asp:Label ID="lbMemberInfoData8" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbMemberInfoHead9" runat="server" /></td><td><asp:Label ID="lbMemberInfoData9" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbMemberInfoHead10" runat="server" /></td><td><asp:Label ID="lbMemberInfoData10" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbMemberInfoHead11" runat="server" /></td><td><asp:Label ID="lbMemberInfoData11" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbMemberInfoHead12" runat="server" /></td><td><asp:Label ID="lbMemberInfoData12" runat="server" /></td></tr>
        </table>
        <p>
            <asp:Label ID="lbSearchHead0" runat="server" />
            <asp:TextBox ID="tbStartDate" runat="server" onchange="copyDate(this, 'alt_StartDate')" />
            <span id="lbHeader_EndDate" runat="server"></span>
            <asp:TextBox ID="tbEndDate" runat="server" onchange="copyDate(this, 'alt_EndDate')" />
            <img id="imgHelp_Date" runat="server" alt="d/MM/yyyy" title="d/MM/yyyy" />
            <asp:HiddenField ID="alt_StartDate" runat="server" />
            <asp:HiddenField ID="alt_EndDate" runat="server" />
            <asp:Button ID="btnSearch0" runat="server" OnClick="btnSearch0_Click" />
        </p>
        <p><asp:Label ID="lbSearchHead2" runat="server" /> <asp:Label ID="lbPointAtdate" runat="server" /></p>
        <asp:Label ID="lbMessageErrorHistory" runat="server" />
        <div id="result1HTML" runat="server"></div>
        <div id="lbLastUpdate" runat="server"></div>
    </form>
</body>
</html>
