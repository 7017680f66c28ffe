/*
 * Hosts a Silverlight application on a SharePoint page by writing out HTML that a
 * WebPartProperties object builds. The static constructor registers tracing once for the type. The
 * instance constructor marks all properties as exportable. OnPreRender adds a script include from
 * an embedded resource, and Render stamps the control's UniqueID onto the properties before asking
 * them for the markup. Settings live in one shared, personalizable AllProperties object, which the
 * advanced editor reads and writes directly. HandleException sets a flag that makes later OnLoad
 * calls do nothing.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Xml.Serialization;

using Microsoft.SharePoint;
using Microsoft.SharePoint.WebPartPages;


namespace SharePointSilverlightHosting {
    [Guid("2a599220-e57f-4b12-bc6e-3f5a72458a73")]
    public class GenericSilverlightWebPart : Microsoft.SharePoint.WebPartPages.WebPart {

       #region Constructors and destructors
        /// <summary>
        /// Static constructors run once per type in the application domain, so the trace provider
        /// is registered once no matter how many parts are created.
        /// </summary>
        static GenericSilverlightWebPart() {
            TraceProvider.RegisterTraceProvider();
        }


        /// <summary>
        /// Set by HandleException. Once it is true, OnLoad skips its body for the rest of this
        /// instance's life.
        /// </summary>
        bool _error = false;

        string     _myProperty = null;
        WebPartProperties _properties = new WebPartProperties();

        public GenericSilverlightWebPart()
            : base() {

            // Needed to save all properties
            ExportMode = WebPartExportMode.All;
            // Render overwrites WebPartID with UniqueID before generating HTML, so this value
            // never reaches the output.
            _properties.WebPartID = this.ID;
            
        }
        #endregion

        #region protected voids
        protected override void OnLoad(EventArgs e) {
            if (!_error) {
                try {
                    // You will need the following line to have values of CreateChildControls etc called.
                    base.OnLoad(e);
                    // Forces CreateChildControls during load rather than later, so any exception
                    // it throws is caught by the handler below.
                    EnsureChildControls();
                    
                }
                catch (Exception ex) {
                    HandleException(ex);
                }
            }
        }
        /// <summary>
        /// Clears existing children first, so the exception message is the only child control left
        /// to render.
        /// </summary>
        void HandleException(Exception ex) {
            _error = true;
            this.Controls.Clear();
            this.Controls.Add(new LiteralControl(ex.Message));
        }

        #endregion
        /// <summary>
        /// Editor IDs are this part's ID plus a fixed suffix, so editors of several parts on one
        /// page do not collide.
        /// </summary>
        public override EditorPartCollection CreateEditorParts() {

            ArrayList editorParts = new ArrayList();
            GenericWebPartSLEditor editorPart = new GenericWebPartSLEditor();
            editorPart.ID = this.ID + "_editorPart1";
            editorPart.Title = "Silveright Configuration";
            editorPart.ChromeState = PartChromeState.Minimized;
            editorParts.Add(editorPart);


            GenericWebPartSLEditorAdvanced editorPart2 = new GenericWebPartSLEditorAdvanced();
            editorPart2.ID = this.ID + "_editorPart2";
            editorPart2.Title = "Silveright Advanced Configuration";
            editorPart2.ChromeState = PartChromeState.Minimized;
            editorParts.Add(editorPart2);

            EditorPartCollection coll = new EditorPartCollection(editorParts);
            
            return coll;
        }

        // Make custom properties accessible through the SharePoint UI
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [WebBrowsable(true), Personalizable(PersonalizationScope.Shared), XmlElement(typeof(WebPartProperties))]
        public WebPartProperties AllProperties {
            // The getter returns the live object, so editors that change its members change this
            // part's settings without calling the setter.
            get { return _properties; }
            set { _properties = value; }
        }

        protected override void Render(HtmlTextWriter writer) {
            // Child controls, including an error literal from HandleException, render before the
            // generated HTML.
            base.Render(writer);
            try { 
                // UniqueID includes the naming-container path, so the generated HTML is tied to
                // this specific instance on the page.
                _properties.WebPartID = this.UniqueID;
                string strResults = _properties.GenerateHtml();

                Trace.WriteLine(strResults);

                // Write html back to caller
                writer.Write(strResults);

            } catch (Exception ex) {
                // display exception on web page for to bypass customErrors local-setting
                writer.Write(ex.ToString());
            }

        }

        protected override void OnPreRender(EventArgs e) {
            
            string jsUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(),
                                            "SharePointSilverlightHosting.Silverlight.js");
            Trace.WriteLine("Silverlight JS-url:" + jsUrl);

            // The fixed key "slsdkjava" makes several parts on one page emit the include only
            // once.
            if(!Page.ClientScript.IsClientScriptIncludeRegistered("slsdkjava"))
            {
                Page.ClientScript.RegisterClientScriptInclude("slsdkjava", jsUrl);
            }

            base.OnPreRender(e);
        }
    }
}
