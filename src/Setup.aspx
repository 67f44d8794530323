<%@ Page Title="Setup" Language="C#" MasterPageFile="~/Site.Master" Inherits="SCRAP_WEB.Setup" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
</asp:Content>
