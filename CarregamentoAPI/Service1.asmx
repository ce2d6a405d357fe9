<%@ WebService Language="C#" Class="CarregamentoAPI.Service1" %>
