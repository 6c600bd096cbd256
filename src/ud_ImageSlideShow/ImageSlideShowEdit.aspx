<%@ Page Language="C#" MasterPageFile="~/layout.Master" AutoEventWireup="false" Inherits="ud_ImageSlideShow.ImageSlideShowEdit" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlWrapper" runat="server" CssClass="panelwrapper">
<h2><asp:Label ID="lblTitle" runat="server" /></h2>
<portal:mojoPanel ID="MojoPanel1" runat="server" CssClass="modulecontent">
<mp:mojoGridView ID="gvItems" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" EmptyDataText="<%$ Resources:ImageSlideShowResource, EmptyGridView %>">
<Columns>
<asp:TemplateField><ItemTemplate><asp:ImageButton ID="ibtnEdit" runat="server" CommandName="EditItem" CommandArgument='<%# Eval("Guid") %>' ImageUrl='<%# iconSetPath + "edit.gif" %>' AlternateText='<%# EditLinkText %>' CausesValidation="false" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField><ItemTemplate><asp:ImageButton ID="ibtnDelete" runat="server" CommandName="DeleteItem" CommandArgument='<%# Eval("Guid") %>' ImageUrl='<%# iconSetPath + "delete.gif" %>' AlternateText='<%# DeleteLinkText %>' CausesValidation="false" /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="Name" HeaderText="<%$ Resources:ImageSlideShowResource, ImageSlideShowName %>" />
<asp:BoundField DataField="SortOrder" HeaderText="<%$ Resources:ImageSlideShowResource, ImageSlideShowSortOrder %>" />
<asp:TemplateField><ItemTemplate><img src='<%# ImageSiteRoot + "/" + System.Configuration.ConfigurationManager.AppSettings["ImageSlideShowFolder"] + Eval("Url") %>' alt='<%# Eval("Name") %>' /></ItemTemplate></asp:TemplateField>
</Columns>
</mp:mojoGridView>
<asp:Panel ID="pnlEdit" runat="server" CssClass="settingrow">
<div><mp:SiteLabel ID="slblName" runat="server" AssociatedControlID="txtName" Text="<%$ Resources:ImageSlideShowResource, LabelName %>" />
<asp:TextBox ID="txtName" runat="server" />
<asp:RequiredFieldValidator ID="rfvName" runat="server" ControlToValidate="txtName" ErrorMessage="*" /></div>
<div><mp:SiteLabel ID="lblLink" runat="server" AssociatedControlID="txtLink" Text="<%$ Resources:ImageSlideShowResource, Link %>" />
<asp:TextBox ID="txtLink" runat="server" /></div>
<div><mp:SiteLabel ID="lblTarget" runat="server" AssociatedControlID="ddlTarget" Text="<%$ Resources:ImageSlideShowResource, Target %>" />
<asp:DropDownList ID="ddlTarget" runat="server" /></div>
<div><mp:SiteLabel ID="slblIsShow" runat="server" AssociatedControlID="chkIsShow" Text="<%$ Resources:ImageSlideShowResource, LabelIsShow %>" />
<asp:CheckBox ID="chkIsShow" runat="server" Checked="true" /></div>
<div><mp:SiteLabel ID="slblSortOrder" runat="server" AssociatedControlID="txtSortOrder" Text="<%$ Resources:ImageSlideShowResource, ImageSlideShowSortOrder %>" />
<asp:TextBox ID="txtSortOrder" runat="server" Text="0" /></div>
<div><mp:SiteLabel ID="slblImage" runat="server" Text="<%$ Resources:ImageSlideShowResource, Image %>" />
<NeatUpload:InputFile ID="nifImageSlideShow" runat="server" />
<NeatUpload:ProgressBar ID="npbImageSlideShow" runat="server" />
<asp:Label ID="lblImageURLError" runat="server" /></div>
<div id="divImageSlideShow" runat="server" visible="false"><asp:Image ID="imgItem" runat="server" /></div>
<div><portal:mojoButton ID="btnSave" runat="server" />
<portal:mojoButton ID="btnNew" runat="server" CausesValidation="false" />
<portal:mojoButton ID="btnDelete" runat="server" Visible="false" CausesValidation="false" /></div>
<portal:mojoLabel ID="lblError" runat="server" />
</asp:Panel>
</portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</asp:Content>
