<%@ Page Language="C#" CodeFile="TestService.aspx.cs" Inherits="TestWebService" %>
<html>
<body><form runat="server"></form></body>
</html>
