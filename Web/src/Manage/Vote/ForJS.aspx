<%@ Page Language="C#" AutoEventWireup="false" Inherits="Web.Manage.Vote.ForJS" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>ForJS</title></head>
<body>
<form id="Form1" method="post" runat="server">

</form>
</body>
</html>
