<%@ Page Language="C#" AutoEventWireup="false" Inherits="Web.Manage.Vote.UserList" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>用户列表</title></head>
<body>
<form id="Form1" method="post" runat="server">
<a href="Default.aspx">投票管理</a> | <a href="AddUser.aspx">新增用户</a>
<asp:Panel id="BodyPanel" runat="server">
<asp:DataList id="UserDataList" runat="server">
	<ItemTemplate>
		<%# DataBinder.Eval(Container.DataItem, "UserName") %>
		(<%# DataBinder.Eval(Container.DataItem, "Power") %>)
		<%# DataBinder.Eval(Container.DataItem, "CreateDateTime") %>
		<asp:Button id="btnAction" runat="server" Text="删除" CommandName="DelUser" />
	</ItemTemplate>
</asp:DataList>
</asp:Panel>
</form>
</body>
</html>
