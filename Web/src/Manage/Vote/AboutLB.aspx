<%@ Page Language="C#" AutoEventWireup="false" Inherits="Web.Manage.Vote.AboutLB" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>关于</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>投票调查系统</h3>
<a href="Default.aspx">投票管理</a>
</form>
</body>
</html>
