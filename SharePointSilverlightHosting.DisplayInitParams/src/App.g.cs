// The part of App.xaml that Silverlight's build generates.
namespace SharePointSilverlightHosting {
    public partial class App : System.Windows.Application {
        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/SharePointSilverlightHosting.DisplayInitParams;component/App.xaml", System.UriKind.Relative));
        }
    }
}
