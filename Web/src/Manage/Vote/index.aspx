<%@ Page Language="C#" AutoEventWireup="false" Inherits="Web.Manage.Vote.index" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>欢迎</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>欢迎使用投票管理系统</h3>
<a href="Default.aspx">投票管理</a>
</form>
</body>
</html>
