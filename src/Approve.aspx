<%@ Page Title="Approve" Language="C#" MasterPageFile="~/Site.Master" Inherits="SCRAP_WEB.Approve" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
</asp:Content>
