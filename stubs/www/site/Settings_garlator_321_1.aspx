<%@ Page Language="C#" %>
<%-- Stand-in for the WEBTID site: the page by which WEBTID-Install recognises a WEBTID folder. --%>
<html><body>WEBTID</body></html>
