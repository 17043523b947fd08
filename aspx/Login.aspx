<%@ Page Language="C#" Inherits="Login" %>
<html>
<head><title>Login</title></head>
<body>
<form runat="server">
<asp:Label ID="lblUserID" runat="server" Text="User ID" /> <asp:TextBox ID="txtUserID" runat="server" /><br />
<asp:Label ID="lblPassword" runat="server" Text="Password" /> <asp:TextBox ID="txtUserPW" TextMode="Password" runat="server" /><br />
<asp:HiddenField ID="hidUserFP" runat="server" />
<asp:Button ID="btnLogin" runat="server" Text="Login" OnClick="btnLogin_Click" />
<asp:LinkButton ID="btnFirst" runat="server" Text="First Time Login" OnClick="btnFirst_Click" />
<asp:Button ID="btnDisk" runat="server" Text="Disk" OnClick="btnDisk_Click" />
<asp:Button ID="btnCPU" runat="server" Text="CPU" OnClick="btnCPU_Click" />
</form>
</body>
</html>
