using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;

namespace SharePointSilverlightHosting.DisplayInitParams
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Nothing in the application reads or sets this.
        /// </summary>
        public string HtmlBridgeCtl { get; set; }
    public MainPage()
    {
        InitializeComponent();
    }

    }
}
