<%@ WebService Language="C#" Class="SIGE3WebService.Rentarel" %>
