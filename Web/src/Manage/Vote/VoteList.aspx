<%@ Page Language="C#" AutoEventWireup="false" Inherits="Web.Manage.Vote.VoteList" %>
<%@ Register TagPrefix="stub" Namespace="Stubs" Assembly="Web" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>投票列表</title></head>
<body>
<form id="Form1" method="post" runat="server">
<a href="Default.aspx">投票管理</a> | <a href="NewVote.aspx">新增投票</a>
<stub:DataGrid id="VoteDataGrid" runat="server" DataKeyField="VoteID" AutoGenerateColumns="false" AllowPaging="true">
	<Columns>
		<asp:BoundColumn DataField="VoteID" HeaderText="编号" />
		<asp:BoundColumn DataField="Title" HeaderText="标题" />
		<asp:BoundColumn DataField="Style" HeaderText="样式" />
		<asp:BoundColumn DataField="EndDateTime" HeaderText="结束时间" />
		<asp:TemplateColumn HeaderText="查看">
			<ItemTemplate>
				<a href='VoteItems.aspx?VoteID=<%# DataBinder.Eval(Container.DataItem, "VoteID") %>'>投票项</a>
				<a href='ChartView.aspx?VoteID=<%# DataBinder.Eval(Container.DataItem, "VoteID") %>'>饼图</a>
				<a href='CallVote.aspx?VoteID=<%# DataBinder.Eval(Container.DataItem, "VoteID") %>'>预览</a>
				<a href='../../VoteSample.aspx?VoteID=<%# DataBinder.Eval(Container.DataItem, "VoteID") %>'>投票页</a>
			</ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="操作">
			<ItemTemplate>
				<asp:Button id="btnUpdate" runat="server" Text="修改" CommandName="UpdateVote" />
				<asp:Button id="btnAction" runat="server" Text="删除" CommandName="DelVote" />
			</ItemTemplate>
		</asp:TemplateColumn>
	</Columns>
</stub:DataGrid>
</form>
</body>
</html>
