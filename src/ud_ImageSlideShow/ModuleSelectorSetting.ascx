<%@ Control Language="C#" AutoEventWireup="false" Inherits="ud_ImageSlideShow.ModuleSelectorSetting" %>
<asp:CheckBoxList ID="ddlListModule" runat="server" />
