<%@ Application Inherits="SCRAP_WEB.Global" Language="C#" %>
