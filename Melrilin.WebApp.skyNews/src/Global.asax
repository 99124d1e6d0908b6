<%@ Application Inherits="Melrilin.WebApp.skyNews.Global" %>
