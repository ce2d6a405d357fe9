<%@ WebService Language="C#" Class="WebService1.SIGEToPrimavera" %>
