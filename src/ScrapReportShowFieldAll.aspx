<%@ Page Title="ScrapReportShowFieldAll" Language="C#" MasterPageFile="~/Site.Master" Inherits="SCRAP_WEB.ScrapReportShowFieldAll" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
</asp:Content>
