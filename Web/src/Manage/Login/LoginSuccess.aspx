<%@ Page Language="C#" AutoEventWireup="false" Inherits="Web.Manage.Login.LoginSuccess" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>登录成功</title></head>
<body>
<form id="Form1" method="post" runat="server">

</form>
</body>
</html>
