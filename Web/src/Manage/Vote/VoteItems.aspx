<%@ Page Language="C#" AutoEventWireup="false" Inherits="Web.Manage.Vote.VoteItems" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>投票项</title></head>
<body>
<form id="Form1" method="post" runat="server">
<a href="Default.aspx">投票管理</a> | <a href="VoteList.aspx">投票列表</a><br>
投票：<asp:Label id="TitleLabel" runat="server" />
编号：<asp:Label id="VoteIDLabel" runat="server" />
总票数：<asp:Label id="TotalCountLabel" runat="server" />
<asp:Panel id="BodyPanel" runat="server">
<asp:DataList id="VoteItemsDataList" runat="server">
	<ItemTemplate>
		<%# DataBinder.Eval(Container.DataItem, "VoteItemContent") %>
		（<%# DataBinder.Eval(Container.DataItem, "Count") %>票）
		<asp:Button id="btnAction" runat="server" Text="删除" CommandName="DelItem" CausesValidation="false" />
	</ItemTemplate>
</asp:DataList>
</asp:Panel>
投票项：<asp:TextBox id="ItemTextBox" runat="server" />
<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="ItemTextBox" ErrorMessage="请输入投票项内容">*</asp:RequiredFieldValidator>
<asp:Button id="btnSave" runat="server" Text="新增" />
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
</form>
</body>
</html>
