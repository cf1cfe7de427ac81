<%@ Page Language="C#" Inherits="PropertyBagFeatureSample.ApplicationPages.WebForm1" %>
<html>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="GridView1" runat="server" OnSelectedIndexChanged="GridView1_SelectedIndexChanged"
            OnRowUpdating="GridView1_RowUpdating" OnRowDeleting="GridView1_RowDeleting">
            <Columns>
                <asp:ButtonField CommandName="Select" Text="Select" />
                <asp:ButtonField CommandName="Update" Text="Update" />
                <asp:ButtonField CommandName="Delete" Text="Delete" />
            </Columns>
        </asp:GridView>
    </form>
</body>
</html>
