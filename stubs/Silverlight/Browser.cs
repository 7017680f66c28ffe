// Stand-in for the Silverlight runtime's HTML bridge: the hosting page's elements by id, with their
// attributes.
using System.Collections.Generic;

namespace System.Windows.Browser {
    public static class HtmlPage {
        static readonly HtmlDocument document = new HtmlDocument();
        static readonly HtmlWindow window = new HtmlWindow();

        /// <summary>Set by the host page; while false, the bridge refuses access, as the runtime does.</summary>
        public static bool IsEnabled { get; set; } = true;

        public static HtmlDocument Document {
            get { return Enabled(document); }
        }

        public static HtmlWindow Window {
            get { return Enabled(window); }
        }

        static T Enabled<T>(T value) {
            if (!IsEnabled)
                throw new InvalidOperationException("The HTML bridge is disabled for this plug-in.");
            return value;
        }
    }

    public class HtmlDocument {
        readonly Dictionary<string, HtmlElement> elements = new Dictionary<string, HtmlElement>();

        /// <summary>The host page's part: puts an element with this id on the page.</summary>
        public HtmlElement AddElement(string id) {
            return elements[id] = new HtmlElement();
        }

        /// <summary>A null id throws, as the runtime does.</summary>
        public HtmlElement GetElementById(string id) {
            HtmlElement element;
            if (id == null)
                throw new ArgumentNullException("id");
            return elements.TryGetValue(id, out element) ? element : null;
        }
    }

    public class HtmlElement {
        readonly Dictionary<string, string> attributes = new Dictionary<string, string>();

        public string GetAttribute(string name) {
            string value;
            return attributes.TryGetValue(name, out value) ? value : null;
        }

        public void SetAttribute(string name, string value) {
            attributes[name] = value;
        }
    }

    public class HtmlWindow {
        /// <summary>The page would run the script; here it is printed to the standard error.</summary>
        public object Eval(string code) {
            Console.Error.WriteLine("Eval: " + code);
            return null;
        }
    }
}
