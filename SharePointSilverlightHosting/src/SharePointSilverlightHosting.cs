using System;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Runtime.InteropServices;
using System.Web.UI.WebControls;
using System.Security.Permissions;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using Microsoft.SharePoint;
using System.Globalization;
using System.Web;


namespace SharePointSilverlightHosting
{
    /// <summary>
    /// The following class encapsulates all the properties to be set on the silverlight plugin
    /// These represent the recommended parameters.
    /// See the section titled Silverlight Media Player .js Configuration Options on the page
    /// http://msdn.microsoft.com/en-us/library/cc838260(VS.95).aspx for more information on these parameters.
    /// </summary>
    [System.Serializable]
    public class WebPartProperties
    {
        private string _WebPartID;

        // Minimum version of the Silverlight plugin required by this application. (String)
        private string _runtimeVersion;

        // An upgrade to the runtime is required if, and only if, the application attempts to use a
        // component not previously installed on the host. In such a case, autoUpgrade property determines
        // whether a runtime upgrade should be attempted (true) or an exception should be thrown (false),
        // (Boolean)
        private bool _autoupgrade;

        // Specifies whether applications should run in windowless mode. (Boolean)
        private bool _windowless;

        // Allow the Silverlight plugin to expose methods and properties on its server
        // source side so that they can be called by client source code (Boolean)
        private bool _enablehtmlaccess;

        // Silverlight rendering framerate (Integer)
        private int _maxframerate;

        // Javascript event handler that will be called when the silverlight plugin has
        // finished loading. (String)
        private string _onpluginloaded;

        // Javascript event handler that will be called when the size of the plugin is changed.
        // Default is empty.(string)
        private string _onresize;

        // Javascript event handler that will be called when the source has been completely downloaded
        // (string)
        private string _onsourceDownloadComplete;

        // Javascript event handler that will be called when the source is being downloaded
        // (string)
        private string _onsourceDownloadProgressChanged;

        // Javascript event handler that will be called when the Silverlight plugin encounters an error
        // (string)
        private string _onpluginError; 

        //The background of this Silverlight object, in the same format used for
        //cascading stylesheet to specify the background of an HTML element.
        private string _PluginBackground;

        //Path to the XAP file conatining Silverlight Application (operative)
        private string _Source;
        
        //Path to XAP file using for editing initialization parameters (editor only, not edited in SL editor)
        private string _SourceInitParamsEditor;

        // Use of XAP or custom .png
        private string _splashScreenSource;

        // External JS file Or empty
        private string _externalJS;

        // HTML string used to show the messages
        //  when scenarios like Silverlight not installed etc.,
        private string _altHtml;

        //In case you are adding the control dynamically then you can provide the init params property value
        //either at runtime or when the control gets instantiated itself.
        private string _params;

        private string _width;

        private string _height;

        private string _data;

        private string _applicationtype;
        public string SourceInitParamsEditor
        {
            get { return _SourceInitParamsEditor; }
            set { _SourceInitParamsEditor = value; }
        }
        public string ApplicationType
        {
            get { return _applicationtype; }
            set { _applicationtype = value; }
        }
        public string Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public string Height
        {
            get { return _height; }
            set
            {
                _height = value;
                _height = _height.Trim();
            }
        }
        public string Width
        {
            get { return _width; }
            set
            {
                _width = value;
                _width = _width.Trim();
            }
        }
        public bool AutoUpgrade
        {
            get { return _autoupgrade; }
            set { _autoupgrade = value; }
        }
        public bool Windowless
        {
            get { return _windowless; }
            set { _windowless = value; }
        }
        public bool EnableHtmlAccess
        {
            get { return _enablehtmlaccess; }
            set { _enablehtmlaccess = value; }
        }
        public int MaxFrameRate
        {
            get { return _maxframerate; }
            set { _maxframerate = value; }
        }
        public string PlugInLoaded
        {
            get { return _onpluginloaded; }
            set
            {
                _onpluginloaded = value;
                _onpluginloaded = _onpluginloaded.Trim();
            }
        }
        public string Resize
        {
            get { return _onresize; }
            set
            {
                _onresize = value;
                _onresize = _onresize.Trim();
            }
        }
        public string SourceDownloadComplete
        {
            get { return _onsourceDownloadComplete; }
            set
            {
                _onsourceDownloadComplete = value;
                _onsourceDownloadComplete = _onsourceDownloadComplete.Trim();
            }
        }
        public string SourceDownloadProgressChanged
        {
            get { return _onsourceDownloadProgressChanged; }
            set
            {
                _onsourceDownloadProgressChanged = value;
                _onsourceDownloadProgressChanged = _onsourceDownloadProgressChanged.Trim();
            }
        }
        public string PlugInError
        {
            get { return _onpluginError; }
            set
            {
                _onpluginError = value;
                _onpluginError = _onpluginError.Trim();
            }
        }
        public string PlugInBackground
        {
            get { return _PluginBackground; }
            set { _PluginBackground = value; }
        }
        public string Source
        {
            get { return _Source; }
            set { _Source = value; }
        }
        public string SplashScreenSource
        {
            get { return _splashScreenSource; }
            set { _splashScreenSource = value; }
        }
        public string ExternalJS
        {
            get { return _externalJS; }
            set { _externalJS = value; }
        }
        public string AltHtml
        {
            get { return _altHtml;}
            set { _altHtml = value; }
        }
        public string WebPartID
        {
            get { return _WebPartID; }
            set { _WebPartID = value; }
        }

        public WebPartProperties()
        {
            InitializeDefaults();
        }


        /// <summary>
        /// Set up a bunch of defaults
        /// These values are the maximum values we are providing in the property pages.
        /// So a user can reduce the values but not increase beyond these.
        ///
        /// For a detailed description and recommendations about these properties please visit
        /// http://msdn.microsoft.com/en-us/library/cc719230(VS.95).aspx
        /// http://msdn.microsoft.com/en-us/library/cc838260(VS.95).aspx
        ///
        /// </summary>
        private void InitializeDefaults()
        {
            _WebPartID = "0";
            _params = "";
            _runtimeVersion = "3.0.40624.0";
            _autoupgrade = true;
            _enablehtmlaccess = true;
            _maxframerate = 60;
            _onpluginloaded = "";
            _onresize = "";
            _onsourceDownloadComplete = "";
            _onsourceDownloadProgressChanged = "";
            _onpluginError = "";
            _PluginBackground = "";
            _Source = "";
            _SourceInitParamsEditor = "";
            _splashScreenSource = "";
            _externalJS = "";
            _width = "300";
            _height = "300";
            Stream altHtmlStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SharePointSilverlightHosting.AltHtml.txt");
            Byte[] altHtmlBytes = new Byte[(altHtmlStream.Length)];
            altHtmlStream.Position = 0;
            altHtmlStream.Read(altHtmlBytes, 0, (int)altHtmlStream.Length);
            altHtmlStream.Close();
            _altHtml = Encoding.ASCII.GetString(altHtmlBytes);
            _data = "data:application/x-silverlight,";
            _applicationtype = "application/x-silverlight-2";
        }

        public string RuntimeVersion
        {
            get { return _runtimeVersion; }
            set { _runtimeVersion = value; }
        }

        public string InitParameters
        {
            get { return _params; }
            set { _params = value; }
        }


        /// <summary>
        /// Generates the final string containing the JavaScript for rendering the silverlight plugin.
        /// This string is inserted into the rendered HTML at the location specified by the AddCode method.
        /// </summary>
        /// <returns></returns>
        public string GenerateHtml()
        {
            Stream staticjsStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SharePointSilverlightHosting.CreateObjectTemplate.js");
            Byte[] staticjsBytes = new Byte[(staticjsStream.Length)];
            // Set to start of the stream
            staticjsStream.Position = 0;
            staticjsStream.Read(staticjsBytes, 0, (int)staticjsStream.Length);
            // Reset the stream so we can re-read it
            staticjsStream.Seek(0, SeekOrigin.Begin);
            string html;
            StreamReader templateReader = new StreamReader(staticjsStream, true);
            html = templateReader.ReadToEnd();
            templateReader.Close();
            html = string.Format(html, HttpUtility.JavaScriptStringEncode(_Source),
                                                    ParentElementId,
                                                    PluginId,
                                                    HttpUtility.JavaScriptStringEncode(InitParameters),
                                                    HttpUtility.JavaScriptStringEncode(Width), HttpUtility.JavaScriptStringEncode(Height), HttpUtility.JavaScriptStringEncode(PlugInBackground),"false");
            Trace.WriteLine("GenerateHtml:" + html);
            return html;
        }

        /// <summary>
        /// This generates the html with embedded javascript
        /// to be sent to the client. This differs from GenerateHtml in that the 
        /// call to Silverlight.createObject is given arguments rather than using paramters.
        /// </summary>
        /// <returns></returns>
        public string GenerateHtml1()
        {
            StringBuilder htmlSB = new StringBuilder();
            string webPartID = WebPartID;
            string pluginid = PluginId;

            htmlSB.Append(String.Format("<DIV ID='{0}'>", webPartID));
            htmlSB.Append("<SCRIPT type=\"text/javascript\" >");

            htmlSB.Append("Silverlight.createObject(");

            htmlSB.Append(String.Format("'{0}' ,", HttpUtility.JavaScriptStringEncode(_Source)));
            htmlSB.Append(String.Format("'{0}' ,", webPartID));
            htmlSB.Append(String.Format("'{0}' ,", pluginid));

            htmlSB.Append("{");
            string width = _width;
            string height = _height;

            if (String.IsNullOrEmpty(_width)) width = "100%";
            if (String.IsNullOrEmpty(_height)) height = "100%";

            htmlSB.Append(String.Format("width: '{0}', height: '{1}'", HttpUtility.JavaScriptStringEncode(width), HttpUtility.JavaScriptStringEncode(height)));

            if (!String.IsNullOrEmpty(_PluginBackground))
            {
                htmlSB.Append(String.Format(" , background: '{0}' ", HttpUtility.JavaScriptStringEncode(_PluginBackground)));
            }


            htmlSB.Append(String.Format(" , framerate: {0} ", _maxframerate.ToString(CultureInfo.CurrentCulture)));
            htmlSB.Append(String.Format(" , isWindowless: '{0}' ", _windowless.ToString()));
            htmlSB.Append(String.Format(" , enableHtmlAccess: '{0}' ", _enablehtmlaccess.ToString()));
            htmlSB.Append(String.Format(" , inplaceInstallPrompt: {0} ","true"));
            htmlSB.Append(String.Format(" , minRuntimeVersion: '{0}' ", HttpUtility.JavaScriptStringEncode(_runtimeVersion)));
            htmlSB.Append(String.Format(" , alt: '{0}' ", HttpUtility.JavaScriptStringEncode(_altHtml)));

            htmlSB.Append("} , ");

            htmlSB.Append("{");

            htmlSB.Append(String.Format(" onLoad: {0} ", String.IsNullOrEmpty(_onpluginloaded) ? "null" : _onpluginloaded));
            htmlSB.Append(" , ");
            htmlSB.Append(String.Format(" onError: {0} ", String.IsNullOrEmpty(_onpluginError) ? "null" : _onpluginError));

            htmlSB.Append("} , ");

            htmlSB.Append(String.Format("'{0}' , ", HttpUtility.JavaScriptStringEncode(_params)));
            htmlSB.Append("'CONTEXT'");
            htmlSB.Append(");");
            htmlSB.Append("</SCRIPT>");
            htmlSB.Append("</DIV>");

            return htmlSB.ToString();
        }

        public string ParentElementId
        {
            get
            {
                return WebPartID + "_parent";
            }
        }

        public string PluginId
        {
            get
            {
                return WebPartID + "_plugin";
            }
        }
    }//class
    
    /// <summary>
    /// New shared class for editor part. 
    /// </summary>
    [AspNetHostingPermission(SecurityAction.Demand,
       Level = AspNetHostingPermissionLevel.Minimal)]
    public class GenericWebPartSLEditor : EditorPart
    {
        private TextBox _txtPathtoXap;
        private TextBox _txtPathtoInitParamsXap;
        private TextBox _txtInitParams;
        private TextBox _txtWidth;
        private TextBox _txtHeight;


        private string TOOLTIP_SOURCEXAPPATH = "Click to open dialog. Enter relative/absolute path of .XAP file. E.g. http://myserver/test.xap , /Shared Documents/test.xap";
        private string TOOLTIP_SOURCEXAPPATHPARAMS = "Click to open dialog";
        private string TOOLTIP_INITIALIZAITONPARAMS = "Click to open dialog. Enter comma separated name-value pairs. E.g. name1=value1, name2=value2";

        private string CAPTION_SOURCEXAPATH = "Path to Silverlight Application";
        private string CAPTION_SOURCEXAPPATHPARAMS = "Path to additional .XAP for editing Initialization Parameters";
        private string CAPTION_INITIALIZAITONPARAMS = "Initialization Parameters";

        private string TOOLTIP_PLUGINWIDTH = "Width of plugin in pixels(example: 300)";
        private string CAPTION_PLUGINWIDTH = "Width of plugin";

        private string TOOLTIP_PLUGINHEIGHT = "Height of plugin in pixels(example: 300)";
        private string CAPTION_PLUGINHEIGHT = "Height of plugin";
        private string MAX_DIMENSION = "9999";
        private string ERROR_WIDTHHEIGHT = "Invalid width,height value";


        public override void SyncChanges()
        {
            EnsureChildControls();
            GenericSilverlightWebPart part = (GenericSilverlightWebPart)WebPartToEdit;
            _txtPathtoXap.Text = part.AllProperties.Source;
            _txtInitParams.Text = part.AllProperties.InitParameters;
            _txtWidth.Text = part.AllProperties.Width;
            _txtHeight.Text = part.AllProperties.Height;
        }
        public override bool ApplyChanges()
        {
            Trace.WriteLine("ApplyChanges of editor part");
            EnsureChildControls();
            GenericSilverlightWebPart part = (GenericSilverlightWebPart)WebPartToEdit;
            part.AllProperties.Source = _txtPathtoXap.Text;
            part.AllProperties.InitParameters = _txtInitParams.Text;
            part.AllProperties.Width = _txtWidth.Text;
            part.AllProperties.Height = _txtHeight.Text;
            return true;
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            string help = "<a href='_layouts/SharePointSilverlightHosting.WebPart.Manual.htm' title='Click here to read the documentation for this web part'>Help</a>";
            Controls.Add(new LiteralControl(help));
            this.Controls.Add(new LiteralControl("<br/><br/>"));
            this.Controls.Add(new LiteralControl(GenerateDottedLine(this)));

            _txtPathtoXap = new TextBox();
            _txtPathtoXap.ToolTip = TOOLTIP_SOURCEXAPPATH;
            _txtPathtoXap.Width = new Unit("85%");
            this.Controls.Add(new LiteralControl(string.Format("<LABEL>{0}</LABEL>", CAPTION_SOURCEXAPATH)));
            this.Controls.Add(new LiteralControl("<br/>"));
            this.Controls.Add(_txtPathtoXap);
            PopupButton btnPopupSourceXap = new PopupButton();
            btnPopupSourceXap.Text = "...";
            btnPopupSourceXap.DialogTitle = CAPTION_SOURCEXAPATH;
            btnPopupSourceXap.TargetControl = _txtPathtoXap;
            Controls.Add(btnPopupSourceXap);

            this.Controls.Add(new LiteralControl("<br/><br/>"));
            this.Controls.Add(new LiteralControl(GenerateDottedLine(this)));

            this.Controls.Add(new LiteralControl("<br/>"));
            _txtInitParams = new TextBox();
            _txtInitParams.ToolTip = TOOLTIP_INITIALIZAITONPARAMS;
            _txtInitParams.Width = new Unit("85%");
            this.Controls.Add(new LiteralControl(string.Format("<LABEL>{0}</LABEL>", CAPTION_INITIALIZAITONPARAMS)));
            this.Controls.Add(new LiteralControl("<br/>"));
            this.Controls.Add(_txtInitParams);
            PopupButton btnPopupInitParams = new PopupButton();
            btnPopupInitParams.Text = "...";
            btnPopupInitParams.DialogTitle = CAPTION_INITIALIZAITONPARAMS;
            btnPopupInitParams.TargetControl = _txtInitParams;
            Controls.Add(btnPopupInitParams);

            this.Controls.Add(new LiteralControl("<br/><br/>"));
            this.Controls.Add(new LiteralControl(GenerateDottedLine(this)));


            //Init params editor
            this.Controls.Add(new LiteralControl("<br/>"));
            InitParamsEditorPopupButton btnPopupInitParamsEditor = new InitParamsEditorPopupButton();
            btnPopupInitParamsEditor.Text = "Init Params - Advanced";
            btnPopupInitParamsEditor.DialogTitle = CAPTION_INITIALIZAITONPARAMS;
            btnPopupInitParamsEditor.TargetControl = _txtInitParams;
            Controls.Add(btnPopupInitParamsEditor);
            this.Controls.Add(new LiteralControl("<br/><br/>"));
            this.Controls.Add(new LiteralControl(GenerateDottedLine(this)));




            this.Controls.Add(new LiteralControl("<br/>"));
            _txtWidth = new TextBox();
            _txtWidth.ToolTip = TOOLTIP_PLUGINWIDTH;
            _txtWidth.Width = new Unit("85%");
            _txtWidth.ID = "_width";
            this.Controls.Add(new LiteralControl(string.Format("<LABEL>{0}</LABEL>", CAPTION_PLUGINWIDTH)));
            this.Controls.Add(new LiteralControl("<br/>"));
            this.Controls.Add(_txtWidth);
            AttachValidators(_txtWidth);
            
            this.Controls.Add(new LiteralControl("<br/><br/>"));
            this.Controls.Add(new LiteralControl(GenerateDottedLine(this)));

            this.Controls.Add(new LiteralControl("<br/>"));
            _txtHeight = new TextBox();
            _txtHeight.ToolTip = TOOLTIP_PLUGINHEIGHT;
            _txtHeight.Width = new Unit("85%");
            _txtHeight.ID = "_height";
            this.Controls.Add(new LiteralControl(string.Format("<LABEL>{0}</LABEL>", CAPTION_PLUGINHEIGHT)));
            this.Controls.Add(new LiteralControl("<br/>"));
            this.Controls.Add(_txtHeight);
            AttachValidators(_txtHeight);
            this.Controls.Add(new LiteralControl("<br/><br/>"));
            this.Controls.Add(new LiteralControl(GenerateDottedLine(this)));

            this.Controls.Add(new LiteralControl("<br/>"));
        }

        public static string GenerateDottedLine(Control c)
        {
            string url = c.Page.ClientScript.GetWebResourceUrl(c.GetType(), "SharePointSilverlightHostingt.DOT.GIF");
            url = "_layouts/IMAGES/DOT.GIF";
            string dottedLine = string.Format("<div style=\"background-color:#3966BF;background-image:url({0});height:1px;margin-bottom:2px;overflow:hidden\" ></div>", url);
            return dottedLine;
        }


        private void AttachValidators(Control c)
        {
            if ((c.Equals(_txtWidth) || (c.Equals(_txtHeight))))
            {
                RangeValidator rv = new RangeValidator();
                Controls.Add(rv);
                rv.ControlToValidate = c.ID;
                rv.MinimumValue = "0";
                rv.MaximumValue = MAX_DIMENSION;
                rv.Type = ValidationDataType.Integer;
                rv.ErrorMessage = ERROR_WIDTHHEIGHT;
                rv.EnableClientScript = true;
                
            }

        }

    }







    public class InitParamsEditorPopupButton : Control
    {

        private string _text;
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
            }
        }

        private string _DialogTitle;
        public string DialogTitle
        {
            get
            {
                return _DialogTitle;
            }
            set
            {
                _DialogTitle = value;
            }
        }

        private Control _TargetControl;
        public Control TargetControl
        {
            get
            {
                return _TargetControl;
            }
            set
            {
                _TargetControl = value;
            }
        }

        private string _XapUrl;
        public string XapUrl
        {
            get
            {
                return _XapUrl;
            }
            set
            {
                _XapUrl = value;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            RegisterScripts();
            base.OnPreRender(e);
        }

        protected void RegisterScripts()
        {
            string url = Page.ClientScript.GetWebResourceUrl(this.GetType(), "SharePointSilverlightHosting.Resources.InitParamsSLEditor.js");
            Trace.WriteLine("OnLoad PopupButton, url to Java:" + url);
            //register javascript file
            if (!Page.ClientScript.IsClientScriptIncludeRegistered("init_params_sl_editor"))
            {
                Page.ClientScript.RegisterClientScriptInclude("init_params_sl_editor", url);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            //Set XapUrl to default
            XapUrl = "_layouts/SharePointSilverlightHosting.DisplayInitParams.xap";
            if (null == TargetControl) throw new ArgumentNullException("Target Control cannot be empty");
            string editorPageUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(), "SharePointSilverlightHosting.Resources.InitParamsSLEditor.html");

            string onclick = "'open_modal_sl_editor_initparams (\"" 
                                                            + TargetControl.UniqueID + "\",\"" 
                                                            + DialogTitle + "\",\""
                                                            + editorPageUrl + "\",\""
                                                            + XapUrl+ "\" )'";
            string button = string.Format("<input type=\"button\" value=\"{0}\" onclick={1}/>", Text, onclick);
            writer.Write(button);
        }
    }
}
