<%@ Page Language="C#" AutoEventWireup="false" Inherits="Web.VoteSample" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>投票</title></head>
<body>
<form id="Form1" method="post" runat="server">
<asp:RadioButtonList id="MyRadioButtonList" runat="server" />
<asp:CheckBoxList id="MyCheckBoxList" runat="server" />
<asp:Button id="btnVote" runat="server" Text="投票" />
<asp:Button id="btnView" runat="server" Text="查看结果" />
</form>
</body>
</html>
