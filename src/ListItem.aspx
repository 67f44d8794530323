<%@ Page Title="ListItem" Language="C#" MasterPageFile="~/Site.Master" Inherits="SCRAP_WEB.ListItem" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:DropDownList ID="ddl_section" runat="server" />
</asp:Content>
