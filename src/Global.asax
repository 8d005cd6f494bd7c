<%@ Application Codebehind="Global.asax.cs" Inherits="MvcApplication3.MvcApplication" Language="C#" %>
