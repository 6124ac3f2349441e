<%@ Page Language="C#" AutoEventWireup="true" CodeFile="addRedeemManagementOption.aspx.cs" Inherits="Redeem_addRedeemManagementOption" %>

<!DOCTYPE html>
<html>
<head>
    <title>Redeem Management Option</title>
    <script type="text/javascript">
        function validatedata() {
            if (document.querySelectorAll("#chkListProduct input:checked").length == 0) {
                alert("Please select at least one product.");
                return false;
            }
            return true;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lbBackMainPage" runat="server" />
        <h2><asp:Label ID="lbHeader" runat="server" /></h2>
        <asp:Panel ID="type1" runat="server">
            <h3>Product Department</h3>
            <asp:CheckBoxList ID="cblProDept" runat="server" />
            Product Code <asp:TextBox ID="txtMaterialCode" runat="server" />
            <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
            <asp:Panel ID="panelProduct" runat="server">
                <h3>Products</h3>
                <asp:CheckBoxList ID="chkListProduct" runat="server" />
            </asp:Panel>
        </asp:Panel>
        <asp:Panel ID="type2" runat="server">
            <asp:DropDownList ID="ddListVoucher" runat="server" />
        </asp:Panel>
        <asp:Button ID="btnAddData" runat="server" Text="Save" OnClick="btnAddData_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </form>
</body>
</html>
