<%@ Page Title="frmRegisterUser" Language="C#" MasterPageFile="~/Site.Master" Inherits="SCRAP_WEB.frmRegisterUser" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
</asp:Content>
