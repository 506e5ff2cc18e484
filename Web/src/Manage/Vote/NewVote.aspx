<%@ Page Language="C#" AutoEventWireup="false" Inherits="Web.Manage.Vote.NewVote" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>投票</title></head>
<body>
<form id="Form1" method="post" runat="server">
<a href="Default.aspx">投票管理</a> | <a href="VoteList.aspx">投票列表</a><br>
标题：<asp:TextBox id="TitleTextBox" runat="server" /><br>
样式：<asp:RadioButton id="Radio" runat="server" GroupName="Style" Text="单选" Checked="true" />
<asp:RadioButton id="CheckBox" runat="server" GroupName="Style" Text="多选" /><br>
<asp:CheckBox id="IsLimitCheckBox" runat="server" Text="每个IP只能投一次" /><br>
结束时间：<asp:TextBox id="txtEndDateTime" runat="server" /><br>
<asp:Button id="btnSave" runat="server" Text="保存" />
</form>
</body>
</html>
