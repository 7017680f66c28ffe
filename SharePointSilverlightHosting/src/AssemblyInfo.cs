using System.Web.UI;

// Resources that the browser fetches through WebResource.axd.
[assembly: WebResource("SharePointSilverlightHosting.Silverlight.js", "text/javascript")]
[assembly: WebResource("SharePointSilverlightHosting.PopupHelper.js", "text/javascript")]
[assembly: WebResource("SharePointSilverlightHosting.Popup.html", "text/html")]
[assembly: WebResource("SharePointSilverlightHosting.Resources.InitParamsSLEditor.js", "text/javascript")]
[assembly: WebResource("SharePointSilverlightHosting.Resources.InitParamsSLEditor.html", "text/html")]
