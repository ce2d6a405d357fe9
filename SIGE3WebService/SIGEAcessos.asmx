<%@ WebService Language="C#" Class="SIGE3WebService.SIGEAcessos" %>
