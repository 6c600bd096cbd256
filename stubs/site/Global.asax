<%@ Application Inherits="mojoPortal.Web.Global" %>
