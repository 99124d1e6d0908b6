<%@ WebHandler Language="C#" Class="Melrilin.WebApp.skyNews.SignCode" %>
