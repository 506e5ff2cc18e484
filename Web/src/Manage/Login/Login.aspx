<%@ Page Language="C#" AutoEventWireup="false" Inherits="Web.Manage.Login.Login" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>登录</title></head>
<body>
<form id="Form1" method="post" runat="server">
用户名：<asp:TextBox id="UserNameTextBox" runat="server" /><br>
密　码：<asp:TextBox id="PasswordTextBox" runat="server" TextMode="Password" /><br>
<asp:ImageButton id="ImageButton1" runat="server" AlternateText="登录" />
</form>
</body>
</html>
