<%@ Page Language="C#" Inherits="Melrilin.WebApp.skyNews.baseCommon" %>
<%@ Register TagPrefix="skyNews" Namespace="Melrilin.WebApp.skyNews" Assembly="Melrilin.WebApp.skyNews" %>
<skyNews:UserControlBase ID="UserControlBase1" runat="server" showError="false" ControlDir="UserMSC" DefaultControlName="ControlPanel.ascx" ErrorUrl="~/UserMSC.aspx?g=Error" DirectUrl="~/Index.aspx?g=RedirectURL" />
