<%@ Page Language="C#" AutoEventWireup="false" Inherits="Web.ChartSample" %>
<%@ Register TagPrefix="dcwc" Namespace="Dundas.Charting.WebControl" Assembly="DundasWebChart" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>投票结果</title></head>
<body>
<form id="Form1" method="post" runat="server">
<dcwc:Chart id="LBVoteChart" runat="server" />
</form>
</body>
</html>
