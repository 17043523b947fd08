<%@ Page Language="C#" CodeFile="~/002_part/src/Default.aspx.cs" Inherits="_Default" %>
<html>
<body><form runat="server"></form></body>
</html>
