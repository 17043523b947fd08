<%@ Page Language="C#" Inherits="Logout" %>
<html>
<head><title>Logout</title></head>
<body><asp:Literal ID="ltrLogout" runat="server" Text="Logging out" /></body>
</html>
