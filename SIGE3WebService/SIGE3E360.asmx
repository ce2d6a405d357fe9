<%@ WebService Language="C#" Class="SIGE3WebService.SIGE3E360" %>
