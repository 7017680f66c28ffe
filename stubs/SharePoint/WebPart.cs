// Stand-in for SharePoint's Microsoft.SharePoint.WebPartPages.WebPart: SharePoint, the host that
// loads the web part, can't be had here. It does the host's part under Mono's partial WebParts.
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Microsoft.SharePoint.WebPartPages {
    public class WebPart : System.Web.UI.WebControls.WebParts.WebPart {
        public WebPart() {
            // Mono's Part keeps the children added through Controls apart from the collection that
            // rendering walks; point that one at the same collection.
            ControlCollection controls = Controls;
            typeof(Control).GetField("_controls", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, controls);
        }

        // Mono's WebPart has no CreateEditorParts; the tool pane calls this one.
        public new virtual EditorPartCollection CreateEditorParts() {
            return EditorPartCollection.Empty;
        }

        // Mono's WebPart.Direction throws NotImplementedException.
        public override ContentDirection Direction {
            get { return ContentDirection.NotSet; }
            set { }
        }
    }
}
