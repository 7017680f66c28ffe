// Stand-in for the Silverlight runtime's controls and the sdk DataGrid: only what the app calls.
using System.Collections;

namespace System.Windows.Controls {
    public class UserControl : FrameworkElement { }

    public class StackPanel : FrameworkElement { }

    public class Grid : FrameworkElement { }

    public class TextBlock : FrameworkElement {
        public string Text { get; set; }
    }

    public class TextBox : FrameworkElement { }

    public class Button : FrameworkElement {
        public event RoutedEventHandler Click;

        /// <summary>The plug-in's part: a click by the user runs the Click handlers.</summary>
        public void RaiseClick() {
            Application.Run(() => Click?.Invoke(this, new RoutedEventArgs()));
        }
    }

    public class DataGrid : FrameworkElement {
        public IEnumerable ItemsSource { get; set; }
        public object SelectedItem { get; set; }
    }
}
