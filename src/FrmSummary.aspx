<%@ Page Title="frmSummary" Language="C#" MasterPageFile="~/Site.Master" Inherits="SCRAP_WEB.frmSummary" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:DropDownList ID="ddlmain" runat="server" />
</asp:Content>
