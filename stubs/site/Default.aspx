<%@ Page Language="C#" MasterPageFile="~/layout.Master" AutoEventWireup="false" Inherits="mojoPortal.Web.HomePage" %>
<%-- Stand-in for the mojoPortal host: the page that shows the modules of a page. --%>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<asp:PlaceHolder ID="phModules" runat="server" />
<p><asp:Button ID="btnDeleteSite" runat="server" Text="Delete site" /></p>
</asp:Content>
