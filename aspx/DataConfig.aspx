<%@ Page Language="C#" CodeFile="DataConfig.aspx.cs" Inherits="DataConfig" %>
<html>
<head><title>Data Source</title></head>
<body>
<form runat="server">
Data folder: <asp:TextBox ID="txtDataSource" runat="server" Columns="60" />
<asp:Button ID="btnSubmit" runat="server" Text="Save" OnClick="btnSubmit_Click" /><br />
<asp:Literal ID="ltrException" runat="server" />
<asp:HiddenField ID="errNoData" runat="server" Value="That folder holds no data (ft.exe, dt.exe or ip.exe)." />
</form>
</body>
</html>
