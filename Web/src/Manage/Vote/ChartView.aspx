<%@ Page Language="C#" AutoEventWireup="false" Inherits="Web.Manage.Vote.ChartView" %>
<%@ Register TagPrefix="dcwc" Namespace="Dundas.Charting.WebControl" Assembly="DundasWebChart" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>投票结果</title></head>
<body>
<form id="Form1" method="post" runat="server">
<a href="Default.aspx">投票管理</a> | <a href="VoteList.aspx">投票列表</a><br>
<dcwc:Chart id="LBVoteChart" runat="server" />
</form>
</body>
</html>
