<%@ Page Title="frmExportData" Language="C#" MasterPageFile="~/Site.Master" Inherits="SCRAP_WEB.frmExportData" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
</asp:Content>
