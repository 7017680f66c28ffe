// The part of DisplayParams.xaml that Silverlight's build generates.
namespace SharePointSilverlightHosting {
    public partial class DisplayInitParamsPage : System.Windows.Controls.UserControl {
        internal System.Windows.Controls.StackPanel LayoutRoot;
        internal System.Windows.Controls.DataGrid ParamsDisplay;
        internal System.Windows.Controls.StackPanel panelEditButtons;
        internal System.Windows.Controls.Button btnAdd;
        internal System.Windows.Controls.Button btnDelete;
        internal System.Windows.Controls.Button btnUpdateCsv;
        internal System.Windows.Controls.TextBlock txtInitParams;
        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/SharePointSilverlightHosting.DisplayInitParams;component/DisplayParams.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.StackPanel)(this.FindName("LayoutRoot")));
            this.ParamsDisplay = ((System.Windows.Controls.DataGrid)(this.FindName("ParamsDisplay")));
            this.panelEditButtons = ((System.Windows.Controls.StackPanel)(this.FindName("panelEditButtons")));
            this.btnAdd = ((System.Windows.Controls.Button)(this.FindName("btnAdd")));
            this.btnDelete = ((System.Windows.Controls.Button)(this.FindName("btnDelete")));
            this.btnUpdateCsv = ((System.Windows.Controls.Button)(this.FindName("btnUpdateCsv")));
            this.txtInitParams = ((System.Windows.Controls.TextBlock)(this.FindName("txtInitParams")));
        }
    }
}
