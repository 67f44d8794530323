<%@ Page Title="ApproveList" Language="C#" MasterPageFile="~/Site.Master" Inherits="SCRAP_WEB.ApproveList" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:DropDownList ID="ddl_section" runat="server" />
</asp:Content>
