<%@ Application Inherits="CarregamentoAPI.Global" Language="C#" %>
