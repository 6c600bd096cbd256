<%@ Control Language="C#" AutoEventWireup="false" Inherits="ud_ImageSlideShow.NivoSliderModule" %>
<portal:ModulePanel ID="pnlContainer" runat="server" CssClass="NivoSliderModule">
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlWrapper" runat="server" CssClass="panelwrapper">
<portal:ModuleTitleControlCustom ID="Title1" runat="server" />
<portal:mojoPanel ID="MojoPanel1" runat="server" CssClass="modulecontent">
<div class="slider-wrapper theme-default"><div id="slider" class="nivoSlider">
<asp:Repeater ID="rptItems" runat="server"><ItemTemplate><asp:PlaceHolder runat="server" Visible='<%# Eval("IsShow") %>'>
<a href='<%# Eval("Link") %>' target='<%# Eval("LinkTarget") %>'><img src='<%# ImageSiteRoot + "/" + System.Configuration.ConfigurationManager.AppSettings["ImageSlideShowFolder"] + Eval("Url") %>' alt='<%# Eval("Name") %>' /></a>
</asp:PlaceHolder></ItemTemplate></asp:Repeater>
</div></div>
</portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</portal:ModulePanel>
