<%@ WebService Language="C#" Class="SelsaBex.Service1" %>
