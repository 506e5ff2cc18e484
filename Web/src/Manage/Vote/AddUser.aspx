<%@ Page Language="C#" AutoEventWireup="false" Inherits="Web.Manage.Vote.AddUser" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>新增用户</title></head>
<body>
<form id="Form1" method="post" runat="server">
<a href="Default.aspx">投票管理</a><br>
用户名：<asp:TextBox id="UserNameTextBox" runat="server" /><br>
密　码：<asp:TextBox id="PasswordTextBox" runat="server" TextMode="Password" /><br>
权　限：<asp:DropDownList id="PowerDropDownList" runat="server">
	<asp:ListItem Value="Admin">管理员</asp:ListItem>
	<asp:ListItem Value="User">用户</asp:ListItem>
</asp:DropDownList><br>
<asp:Button id="btnSave" runat="server" Text="保存" />
</form>
</body>
</html>
