// The part of MainPage.xaml that Silverlight's build generates.
namespace SharePointSilverlightHosting.DisplayInitParams {
    public partial class MainPage : System.Windows.Controls.UserControl {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.TextBox txtInitParams;
        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/SharePointSilverlightHosting.DisplayInitParams;component/DisplayInitParams/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.txtInitParams = ((System.Windows.Controls.TextBox)(this.FindName("txtInitParams")));
        }
    }
}
