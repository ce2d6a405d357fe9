<%@ Application Inherits="SIGE3WebService.Global" Language="C#" %>
