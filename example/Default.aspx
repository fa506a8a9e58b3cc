<%@ Page Language="C#" %>
<%@ Register TagPrefix="s" Namespace="SytaRo" Assembly="SytaRo" %>
<html>
<body>
    <form runat="server">
        <h2><%= Part.Title %></h2>
        <s:SytaRo ID="Part" runat="server" />
    </form>
</body>
</html>
