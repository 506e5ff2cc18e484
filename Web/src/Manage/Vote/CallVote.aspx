<%@ Page Language="C#" AutoEventWireup="false" Inherits="Web.Manage.Vote.CallVote" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>投票预览</title></head>
<body>
<form id="Form1" method="post" runat="server">
<a href="Default.aspx">投票管理</a> | <a href="VoteList.aspx">投票列表</a><br>
<asp:RadioButtonList id="MyRadioButtonList" runat="server" />
<asp:CheckBoxList id="MyCheckBoxList" runat="server" />
<asp:Button id="btnVote" runat="server" Text="投票" />
<asp:Button id="btnView" runat="server" Text="查看结果" />
</form>
</body>
</html>
