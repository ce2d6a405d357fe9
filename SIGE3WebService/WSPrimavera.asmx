<%@ WebService Language="C#" Class="WSPrimavera.WSPrimavera" %>
