<%@ Page Language="C#" Inherits="_Default" %>
<html>
<head><title>Login</title></head>
<body>
<form runat="server">
<asp:Label ID="lblUserID" runat="server" Text="User ID" /> <input id="txtUserID" type="text" runat="server" /><br />
<asp:Label ID="lblPassword" runat="server" Text="Password" /> <input id="txtUserPW" type="password" runat="server" /><br />
<asp:Label ID="lblPeriod" runat="server" Text="Period" /> <asp:DropDownList ID="ddlPeriod" runat="server" /><br />
<asp:HiddenField ID="hidUserFP" runat="server" />
<input id="btnLogin" type="submit" value="Login" runat="server" />
<input id="btnScan" type="button" value="Scan" runat="server" />
</form>
</body>
</html>
