<%@ Page Language="C#" %>
<%@ Import Namespace="System.Reflection" %>
<%@ Import Namespace="System.Web.UI.WebControls.WebParts" %>
<%@ Import Namespace="SharePointSilverlightHosting" %>
<script runat="server">
    // Does SharePoint's part for the web part and no more: places it, keeps its AllProperties
    // between requests and, with ?edit=1, acts as the tool pane for its editor parts.
    GenericSilverlightWebPart part;
    EditorPartCollection editors;

    protected void Page_Init(object sender, EventArgs e) {
        part = new GenericSilverlightWebPart();
        part.ID = "slpart";
        part.AllProperties = (WebPartProperties)(Application["AllProperties"] ?? part.AllProperties);
        Application["AllProperties"] = part.AllProperties;
        zone.Controls.Add(part);

        if (Request.QueryString["edit"] != "1")
            return;
        toolpane.Visible = true;
        editors = part.CreateEditorParts();
        foreach (EditorPart editor in editors) {
            // Mono's EditorPart needs its zone, its part and its child collection set by hand.
            SetField(typeof(EditorPart), editor, "webPartToEdit", part);
            SetField(typeof(EditorPart), editor, "zone", toolpane);
            SetField(typeof(EditorPart), editor, "display", true);
            SetField(typeof(Control), editor, "_controls", editor.Controls);
            editorzone.Controls.Add(new LiteralControl("<h3>" + editor.Title + "</h3>"));
            editorzone.Controls.Add(editor);
        }
    }

    static void SetField(Type type, object target, string name, object value) {
        type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    protected void Page_Load(object sender, EventArgs e) {
        if (editors != null && !IsPostBack)
            foreach (EditorPart editor in editors)
                editor.SyncChanges();
    }

    protected void Apply_Click(object sender, EventArgs e) {
        if (!IsValid)
            return;
        foreach (EditorPart editor in editors)
            editor.ApplyChanges();
    }
</script>
<html>
<head><title>Silverlight web part</title></head>
<body>
    <form id="form1" runat="server">
        <div id="zone" runat="server"></div>
        <asp:Panel ID="toolpane" Visible="false" runat="server">
            <asp:PlaceHolder ID="editorzone" runat="server" />
            <asp:Button ID="apply" Text="Apply" OnClick="Apply_Click" runat="server" />
        </asp:Panel>
    </form>
</body>
</html>
