/*
 * Renders a plain HTML button that opens a modal popup in the browser by calling the client
 * function open_modal_getsomething_passid. It passes three arguments: the target control's
 * UniqueID, the dialog title, and the URL of the embedded Popup.html resource. OnPreRender
 * registers the PopupHelper.js include once per page under a fixed key. TargetControl must be set
 * before rendering.
 */
using System;
using System.Diagnostics;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SharePointSilverlightHosting {
    public class PopupButton : Control
    {

        string _text;
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        private Control _TargetControl;
        public Control TargetControl
        {
            get { return _TargetControl; }
            set { _TargetControl = value; }
        }

        private string _DialogTitle;
        public string DialogTitle
        {
            get { return _DialogTitle; }
            set { _DialogTitle = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // For example, with Text "Pick", the output is <input type="button" value="Pick"
            // onclick='open_modal_getsomething_passid ("<UniqueID>","<title>","<url>" )'/>, with
            // the three values inserted as given.
            if(null == TargetControl) 
                throw new ArgumentNullException("Target Control cannot be empty");

            // Get URL to resource (html) to popup in a web part
            string popupUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(), 
                                            "SharePointSilverlightHosting.Popup.html");
            
            // Add client-click event with correct parameters for java-script
            string strOnClickEvent = String.Format("'open_modal_getsomething_passid (\"{0}\",\"{1}\",\"{2}\" )'", 
                TargetControl.UniqueID, DialogTitle, popupUrl);

            // Compose the button-html code
            string strTmp = string.Format("<input type=\"button\" value=\"{0}\" onclick={1}/>", 
                                    Text, strOnClickEvent);

            // Write it back
            writer.Write(strTmp);
        }

        /// <summary>  Register client-side script and required scripts. </summary>
        protected override void OnPreRender(EventArgs e)
        {
            // Registering here, before rendering, lets the include reach the page's script block.
            RegisterScripts();
            base.OnPreRender(e);
        }


        /// <summary>
        /// Register the client-side jscript used by the modal popup.
        /// </summary>
        protected void RegisterScripts()
        {
            string jsUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(), 
                                            "SharePointSilverlightHosting.PopupHelper.js");
            Trace.WriteLine("OnLoad PopupButton, url to Java:" + jsUrl);

            // The key check keeps several PopupButtons on one page from emitting the same script
            // include more than once.
            if (!Page.ClientScript.IsClientScriptIncludeRegistered("genslpart_popuphelper"))
            {
                Page.ClientScript.RegisterClientScriptInclude("genslpart_popuphelper", jsUrl);

            }
        }
    }
}
