<%@ Page Title="frmConvertData" Language="C#" MasterPageFile="~/Site.Master" Inherits="SCRAP_WEB.frmConvertData" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
</asp:Content>
