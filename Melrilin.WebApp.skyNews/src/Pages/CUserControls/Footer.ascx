<%@ Control Language="C#" AutoEventWireup="false" Inherits="Melrilin.WebApp.skyNews.Pages.CUserControls.Footer" %>
<hr>
<div>Copyright &copy; <%= config["siteName"] %> &nbsp; Powered by <%= productName %> <%= appVersion %></div>
<%= CopyRight %>
