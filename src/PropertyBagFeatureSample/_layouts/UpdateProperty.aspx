<%@ Page Language="C#" Inherits="PropertyBagFeatureSample.ApplicationPages.UpdateProperty" %>
<html>
<body>
    <form runat="server">
        Name: <asp:TextBox ID="propertyNameTextBox" runat="server" />
        Value: <asp:TextBox ID="propertyValueTextBox" runat="server" />
        <asp:Button ID="buttonOK" runat="server" Text="OK" OnClick="HandleOKButtonClick" />
        <asp:Button ID="buttonCancel" runat="server" Text="Cancel" OnClick="HandleCancelButtonClick" />
    </form>
</body>
</html>
