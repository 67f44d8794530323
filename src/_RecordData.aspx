<%@ Page Title="_RecordData" Language="C#" MasterPageFile="~/Site.Master" Inherits="SCRAP_WEB._RecordData" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:DropDownList ID="ddl_section" runat="server" />
    <asp:DropDownList ID="ddl_scraptype" runat="server" />
    <asp:DropDownList ID="ddl_ngfrom" runat="server" />
</asp:Content>
