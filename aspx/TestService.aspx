<%@ Page Language="C#" CodeFile="~/002_part/src/TestService.aspx.cs" Inherits="TestWebService" %>
<html>
<body><form runat="server"></form></body>
</html>
