<%@ WebService Language="C#" Class="SIGE3WebService.UpdateInfo" %>
