<%@ Page Title="frmShowData" Language="C#" MasterPageFile="~/Site.Master" Inherits="SCRAP_WEB.frmShowData" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:FileUpload ID="fileexcel" runat="server" />
    <asp:Button ID="btnimport" runat="server" Text="Import" />
</asp:Content>
