/*
 * Adds an editor pane with three text boxes for a Silverlight web part's background, maximum frame
 * rate and runtime version. CreateChildControls builds the boxes, their labels and separators, and
 * validators for the frame-rate box. SyncChanges copies values from the edited part's
 * AllProperties into the boxes, and ApplyChanges copies them back. Both call EnsureChildControls
 * first because the boxes are null until CreateChildControls has run. Both also cast WebPartToEdit
 * to GenericSilverlightWebPart, so attaching this editor to any other part type throws
 * InvalidCastException.
 */
using System;
using System.Xml.Serialization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Diagnostics;
using System.Security.Permissions;



namespace SharePointSilverlightHosting {
    /// <summary>
    /// Declarative demand: callers must hold at least minimal ASP.NET hosting permission before
    /// this type is used.
    /// </summary>
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Minimal)]   
    public class GenericWebPartSLEditorAdvanced : EditorPart {
        #region Members of web part

        /// <summary>
        /// Each TOOLTIP/CAPTION pair feeds one box: the tooltip goes on the TextBox, and the
        /// caption is wrapped in a LABEL literal above it.
        /// </summary>
        private string TOOLTIP_PLUGINBACKGROUND = "Bakcground colour of plugin in pixels in RGB format(example: #ff00ff)";
        private string CAPTION_PLUGINBACKGROUND = "Background colour of plugin";
        
        private string TOOLTIP_PLUGINMAXFRAMERATE = "Sets the maximum number of frames Silverlight can process per second. (example: 60)";
        private string CAPTION_PLUGINMAXFRAMERATE = "Maximum number of frames Silverlight can process per second";

        private string TOOLTIP_PLUGINVERSION = "Sets the version of the Silverlight runtime that should be used to render this Silverlight Application. (example: 3.0.40624.0)";
        private string CAPTION_PLUGINVERSION= "Version of the Silverlight runtime";

        /// <summary>
        /// These boxes stay null until CreateChildControls runs. Any member that reads them must
        /// call EnsureChildControls first.
        /// </summary>
        private TextBox _txtBackGroundColor = null;
        private TextBox _txtMaxFrameRate = null;
        private TextBox _txtPluginVersion = null;
        #endregion

        #region EditorPart members
        public override void SyncChanges() {
            EnsureChildControls();

            // Syncronise customProperty member with TextBox
            GenericSilverlightWebPart webpart = (GenericSilverlightWebPart)WebPartToEdit;
            WebPartProperties webpartprops = webpart.AllProperties;
            _txtBackGroundColor.Text = webpartprops.PlugInBackground;
            // MaxFrameRate is written back with int.Parse in ApplyChanges, so this text
            // round-trips only as long as it stays a plain integer.
            _txtMaxFrameRate.Text = webpartprops.MaxFrameRate.ToString();
            _txtPluginVersion.Text = webpartprops.RuntimeVersion;
        }

        /// <summary>
        /// Always returns true after writing all three values into the object returned by
        /// AllProperties, which is the part's own instance.
        /// </summary>
        public override bool ApplyChanges() {
            Trace.WriteLine("ApplyChanges of editor part");
            EnsureChildControls();

            // Syncronize the TextBox with the custom property
            GenericSilverlightWebPart webpart = (GenericSilverlightWebPart)WebPartToEdit;
            WebPartProperties webpartprops = webpart.AllProperties;
            webpartprops.PlugInBackground = _txtBackGroundColor.Text;
            // int.Parse throws on empty or non-numeric text. Only the validators attached to this
            // box stand in front of it, so they have to stay in place.
            webpartprops.MaxFrameRate = int.Parse(_txtMaxFrameRate.Text);
            // The version string is stored as typed, with no format check, because
            // AttachValidators adds nothing for this box.
            webpartprops.RuntimeVersion = _txtPluginVersion.Text;
            return true;
        }
        #endregion

        // NOTES: 
        //   1. The editor web part always runs on the same page as the target web part. 
        //      However, the controls don't exist until a user first selects this editor.
        protected override void CreateChildControls() {
            // Order matters for every box: the ID is set before AttachValidators, because the
            // validators find their box through ControlToValidate, which is that ID.
            base.CreateChildControls();

            string helpLink = "<a href='_layouts/SharePointSilverlightHosting.WebPart.Manual.htm'"
                + " title='Click here to read the documentation for this web part'>Help</a>";

            this.Controls.Add(new LiteralControl(helpLink));
            this.Controls.Add(new LiteralControl("<br/><br/>"));

            _txtBackGroundColor = new TextBox();
            _txtBackGroundColor.ToolTip = TOOLTIP_PLUGINBACKGROUND;
            _txtBackGroundColor.Width = new Unit("85%");
            // These fixed IDs are unique only within this editor's naming container, which is
            // enough for ControlToValidate to resolve them.
            _txtBackGroundColor.ID = "_bckcolor";

            this.Controls.Add(new LiteralControl(String.Format("<LABEL>{0}</LABEL>",CAPTION_PLUGINBACKGROUND)));
            this.Controls.Add(new LiteralControl("<br/>"));
            this.Controls.Add(_txtBackGroundColor);
            
            // Called for every box to keep the layout uniform, but AttachValidators acts only on
            // the frame-rate box.
            AttachValidators(_txtBackGroundColor);
            
            this.Controls.Add(new LiteralControl("<br/><br/>"));
            this.Controls.Add(new LiteralControl(GenericWebPartSLEditor.GenerateDottedLine(this)));
            this.Controls.Add(new LiteralControl("<br/>"));

            _txtMaxFrameRate = new TextBox();
            _txtMaxFrameRate.ToolTip = TOOLTIP_PLUGINMAXFRAMERATE;
            _txtMaxFrameRate.Width = new Unit("85%");
            _txtMaxFrameRate.ID = "_maxframerate";

            this.Controls.Add(new LiteralControl(String.Format("<LABEL>{0}</LABEL>", CAPTION_PLUGINMAXFRAMERATE)));
            this.Controls.Add(new LiteralControl("<br/>"));
            this.Controls.Add(_txtMaxFrameRate);

            // This call must follow the assignment of _txtMaxFrameRate, because AttachValidators
            // identifies the box by comparing against that field.
            AttachValidators(_txtMaxFrameRate);

            this.Controls.Add(new LiteralControl("<br/><br/>"));
            this.Controls.Add(new LiteralControl(GenericWebPartSLEditor.GenerateDottedLine(this)));
            this.Controls.Add(new LiteralControl("<br/>"));


            _txtPluginVersion = new TextBox();
            _txtPluginVersion.ToolTip = TOOLTIP_PLUGINVERSION;
            _txtPluginVersion.Width = new Unit("85%");
            _txtPluginVersion.ID = "_pluginversion";

            this.Controls.Add(new LiteralControl(String.Format("<LABEL>{0}</LABEL>", CAPTION_PLUGINVERSION)));
            this.Controls.Add(new LiteralControl("<br/>"));
            this.Controls.Add(_txtPluginVersion);

            AttachValidators(_txtPluginVersion);

            this.Controls.Add(new LiteralControl("<br/><br/>"));
            this.Controls.Add(new LiteralControl(GenericWebPartSLEditor.GenerateDottedLine(this)));
            this.Controls.Add(new LiteralControl("<br/>"));
        } // CreateChildControls

        /// <summary>
        /// Adds validation for the given box. Only the frame-rate box gets validators, and the
        /// other boxes are left unchecked.
        /// </summary>
        private void AttachValidators(Control c) {
            // Control does not override Equals, so this is a reference comparison with the
            // frame-rate field.
            if(c.Equals(_txtMaxFrameRate)) {
                RangeValidator validator = new RangeValidator();
                // Each validator is added right after its box, so its error message renders next
                // to the box.
                this.Controls.Add(validator);

                validator.ControlToValidate = c.ID;
                // Allows whole numbers from 0 to 999 inclusive. An empty box is not flagged by a
                // RangeValidator, so the required field validator below keeps "" from int.Parse.
                validator.MinimumValue = "0";
                // Traced examples: "60" passes, "999" passes, "1000" and "-1" fail the range, and
                // "abc" fails the Integer type check before the range is applied.
                validator.MaximumValue = "999";
                validator.Type = ValidationDataType.Integer;
                validator.ErrorMessage = "Should be a positive integer value";
                validator.EnableClientScript = true;

                RequiredFieldValidator required = new RequiredFieldValidator();
                this.Controls.Add(required);
                required.ControlToValidate = c.ID;
                // Both validators share the range validator's message, so an empty box and an
                // out-of-range value show the same text.
                required.ErrorMessage = validator.ErrorMessage;
                required.EnableClientScript = true;
            }
        }

    }
}
