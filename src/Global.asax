<%@ Application Codebehind="Global.asax.cs" Inherits="ArtGallary.MvcApplication" Language="C#" %>
