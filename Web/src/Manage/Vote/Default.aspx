<%@ Page Language="C#" AutoEventWireup="false" Inherits="Web.Manage.Vote._Default" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>投票管理</title></head>
<body>
<form id="Form1" method="post" runat="server">
<h3>投票管理</h3>
<a href="index.aspx">首页</a> |
<a href="NewVote.aspx">新增投票</a> |
<a href="VoteList.aspx">投票列表</a> |
<a href="AddUser.aspx">新增用户</a> |
<a href="UserList.aspx">用户列表</a> |
<a href="AboutLB.aspx">关于</a> |
<a href="../Login/Login.aspx">登录</a>
</form>
</body>
</html>
