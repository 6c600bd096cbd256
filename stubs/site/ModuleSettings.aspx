<%@ Page Language="C#" MasterPageFile="~/layout.Master" AutoEventWireup="false" Inherits="mojoPortal.Web.ModuleSettingsPage" %>
<%-- Stand-in for the mojoPortal host: the module settings page. --%>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<asp:PlaceHolder ID="phSettings" runat="server" />
<p><asp:Button ID="btnSave" runat="server" Text="Save" /></p>
</asp:Content>
