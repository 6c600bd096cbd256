<%@ Control Language="C#" AutoEventWireup="false" Inherits="ud_ImageSlideShow.ImageFadeShowModule" %>
<portal:ModulePanel ID="pnlContainer" runat="server" CssClass="ImageFadeShowModule">
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlWrapper" runat="server" CssClass="panelwrapper">
<portal:ModuleTitleControlCustom ID="Title1" runat="server" />
<portal:mojoPanel ID="MojoPanel1" runat="server" CssClass="modulecontent">
<asp:Panel ID="pnlImgWrapper" runat="server" CssClass="imgWrapper" />
<portal:Carousel ID="carousel" runat="server" CssClass="mainscroll">
<ul id="uljcarousel" runat="server">
<asp:Repeater ID="rptItems" runat="server"><ItemTemplate><asp:PlaceHolder runat="server" Visible='<%# Eval("IsShow") %>'>
<li><a href='<%# Eval("Link") %>' target='<%# Eval("LinkTarget") %>'><img src='<%# ImageSiteRoot + "/" + System.Configuration.ConfigurationManager.AppSettings["ImageSlideShowFolder"] + Eval("Url") %>' alt='<%# Eval("Name") %>' /></a></li>
</asp:PlaceHolder></ItemTemplate></asp:Repeater>
</ul>
</portal:Carousel>
</portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</portal:ModulePanel>
