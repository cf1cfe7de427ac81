<%@ Page Language="C#" Inherits="PropertyBagFeatureSample.ApplicationPages.PropertyBagEditor" %>
<html>
<body>
    <form runat="server">
        <asp:GridView ID="gridView1" runat="server" />
        <asp:Button ID="buttonOK" runat="server" Text="OK" OnClick="HandleOKButtonClick" />
        <asp:Button ID="buttonUpdate" runat="server" Text="Update" OnClick="HandleUpdateButtonClick" />
        <asp:Button ID="buttonDelete" runat="server" Text="Delete" OnClick="HandleDeleteButtonClick" />
    </form>
</body>
</html>
