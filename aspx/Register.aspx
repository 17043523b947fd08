<%@ Page Language="C#" Inherits="Register" %>
<html>
<head><title>Registration</title></head>
<body>
<form runat="server">
<h3><asp:Literal ID="ltrRegister" runat="server" Text="Registration" /></h3>
<table id="tbl" runat="server">
<tr><td><asp:Label ID="lblSerialNo" runat="server" Text="Serial No" /></td><td><asp:Label ID="txtSerialNo" runat="server" /></td></tr>
<tr><td><asp:Label ID="lblPID" runat="server" Text="PID" /></td>
<td><asp:TextBox ID="txtPID_1" runat="server" />-<asp:TextBox ID="txtPID_2" runat="server" />-<asp:TextBox ID="txtPID_3" runat="server" /></td></tr>
<tr><td><asp:Label ID="lblActivation_Key" runat="server" Text="Activation Key" /></td><td><asp:TextBox ID="txtActivation_Key" runat="server" /></td></tr>
<tr><td><asp:Label ID="lblRegisterTo" runat="server" Text="Register To" /></td><td><asp:TextBox ID="txtUser" runat="server" /></td></tr>
<tr><td><asp:Label ID="lblOrganisation" runat="server" Text="Organisation" /></td><td><asp:TextBox ID="txtOrganisation" runat="server" /></td></tr>
<tr><td><asp:Label ID="lblEmail" runat="server" Text="E-mail" /></td><td><asp:TextBox ID="txtEmail" runat="server" /></td></tr>
<tr><td><asp:LinkButton ID="btnRequest" runat="server" Text="Request Activation Key" OnClick="btnRequest_Click" /></td>
<td><asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
<asp:Button ID="btnOnline" runat="server" Text="Register Online" OnClick="btnOnline_Click" /></td></tr>
<tr><td colspan="2"><asp:Literal ID="ltrException" runat="server" /><asp:Literal ID="ltrMessage" runat="server" />
<asp:HiddenField ID="errNoRegister" runat="server" Value="The PID or activation key is wrong." />
<asp:HiddenField ID="errNoPID" runat="server" Value="Please enter the PID." />
<asp:HiddenField ID="errNoKey" runat="server" Value="Please enter the activation key." />
<asp:HiddenField ID="errEmail" runat="server" Value="Please enter your e-mail address." />
<asp:HiddenField ID="ltrKeyGranted" runat="server" Value="Your request was sent: the activation key will come by e-mail." />
<asp:HiddenField ID="ltrKeyDenied" runat="server" Value="Your request for an activation key was refused." /></td></tr>
</table>
</form>
</body>
</html>
