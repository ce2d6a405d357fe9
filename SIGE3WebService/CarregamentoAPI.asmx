<%@ WebService Language="C#" Class="CarregamentoAPI.CarregamentoAPI" %>
