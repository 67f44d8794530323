<%@ Page Title="frmDashboard" Language="C#" MasterPageFile="~/Site.Master" Inherits="SCRAP_WEB.frmDashboard" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
</asp:Content>
