// Stand-in for the Silverlight runtime's System.Windows types: no Silverlight plug-in exists here.
// The plug-in's part (starting the application, running its handlers) is done by Start and
// Button.RaiseClick, which a host program calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Windows.Threading;

namespace System.Windows {
    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class StartupEventArgs : EventArgs {
        public IDictionary<string, string> InitParams { get; internal set; }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs {
        public Exception ExceptionObject { get; internal set; }
        public bool Handled { get; set; }
    }

    public class Application {
        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application() {
            Current = this;
        }

        /// <summary>The plug-in's part: raises Startup with the object's init params.</summary>
        public void Start(IDictionary<string, string> initParams) {
            Run(() => Startup?.Invoke(this, new StartupEventArgs { InitParams = initParams }));
        }

        /// <summary>An exception that escapes a handler raises UnhandledException, as the runtime does.</summary>
        internal static void Run(Action handler) {
            try {
                handler();
            } catch (Exception ex) {
                ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = ex };
                Current?.UnhandledException?.Invoke(Current, args);
                if (!args.Handled)
                    throw;
            }
        }

        /// <summary>
        /// Builds a page from its embedded .xaml ("/Assembly;component/Path.xaml"): an element for
        /// each x:Name, found through the root's FindName, and each Click joined to the root's handler.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator) {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(new[] { ";component/" }, 2, StringSplitOptions.None);
            XmlDocument xaml = new XmlDocument();
            using (Stream stream = Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]))
                xaml.Load(stream);
            FrameworkElement root = component as FrameworkElement;
            foreach (XmlElement node in xaml.DocumentElement.SelectNodes("//*[@x:Name]", Namespaces(xaml))) {
                Type type = typeof(FrameworkElement).Assembly.GetType("System.Windows.Controls." + node.LocalName, true);
                FrameworkElement element = (FrameworkElement)Activator.CreateInstance(type);
                foreach (XmlAttribute attribute in node.Attributes) {
                    EventInfo handler = type.GetEvent(attribute.Name);
                    if (handler != null)
                        handler.AddEventHandler(element, Delegate.CreateDelegate(handler.EventHandlerType, component, attribute.Value));
                }
                root.names[node.GetAttribute("Name", XamlNamespace)] = element;
            }
        }

        const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";

        static XmlNamespaceManager Namespaces(XmlDocument xaml) {
            XmlNamespaceManager namespaces = new XmlNamespaceManager(xaml.NameTable);
            namespaces.AddNamespace("x", XamlNamespace);
            return namespaces;
        }
    }

    public class Deployment {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public static class MessageBox {
        public static void Show(string messageText) {
            Console.Error.WriteLine("MessageBox: " + messageText);
        }
    }

    public enum Visibility { Visible, Collapsed }

    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement {
        public Visibility Visibility { get; set; }
    }

    public class FrameworkElement : UIElement {
        internal Dictionary<string, object> names = new Dictionary<string, object>();

        public object FindName(string name) {
            object element;
            return names.TryGetValue(name, out element) ? element : null;
        }
    }
}

namespace System.Windows.Threading {
    public class Dispatcher {
        /// <summary>Runs the action on the UI thread: here, the only thread, at once.</summary>
        public void BeginInvoke(Action a) {
            Application.Run(a);
        }
    }
}
