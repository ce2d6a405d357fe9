<%@ WebService Language="C#" Class="PrintAnyWay.PrintAnyWayWS" %>
