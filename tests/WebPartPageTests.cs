/*
 * Starts the example site once per test class through the ExampleSite fixture and checks the web
 * part end to end over HTTP. Apply scrapes the edit page's inputs, overrides some of them by the
 * last segment of their names and posts the form with only the apply button, and Box reads the
 * stored values back from the rendered inputs. All tests in the class share one site, so settings
 * applied by one test persist into the next. WebResources collects the script and page URLs that
 * other tests fetch.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace SharePointSilverlightHosting.Tests {
    /// <summary>Serves the example site with the README's run.sh, on its own port and folder.</summary>
    public class ExampleSite : IDisposable {
        /// <summary>
        /// Url must use the same port that Run passes to run.sh as PORT.
        /// </summary>
        public const string Url = "http://127.0.0.1:18080/";
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "SharePointSilverlightHosting-tests");

        public ExampleSite() {
            Run("");
            // Polls Default.aspx once a second; the filter lets the WebException through after the
            // 61st failed try, so a site that never answers fails the fixture after about a
            // minute.
            for (int i = 0; ; i++) {
                try {
                    new WebClient().DownloadString(Url + "Default.aspx");
                    return;
                } catch (WebException) when (i < 60) {
                    Thread.Sleep(1000);
                }
            }
        }

        public void Dispose() {
            Run("stop");
        }

        static void Run(string argument) {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries' folder until it finds the solution file, so run.sh
            // is found from any build output depth.
            while (!File.Exists(Path.Combine(root, "SharePointSilverlightHosting.slnx")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            ProcessStartInfo start = new ProcessStartInfo("bash", root + "/SharePointSilverlightHosting/example/run.sh " + argument) { UseShellExecute = false };
            start.EnvironmentVariables["PORT"] = "18080";
            start.EnvironmentVariables["SITE"] = Folder;
            // The constructor's polling means the server need not be answering when the script
            // exits.
            Process.Start(start).WaitForExit();
        }
    }

    public class WebPartPageTests : IClassFixture<ExampleSite> {
        static string Get(string path) {
            // TrimStart lets callers pass either a relative path or the WebResource.axd URLs that
            // begin with a slash.
            return new WebClient().DownloadString(ExampleSite.Url + path.TrimStart('/'));
        }

        /// <summary>Posts the edit page's form with Apply, as a browser would, with some boxes changed.</summary>
        static string Apply(Dictionary<string, string> boxes) {
            NameValueCollection form = new NameValueCollection();
            foreach (Match input in Regex.Matches(Get("Default.aspx?edit=1"), "<input[^>]*>")) {
                string name = Regex.Match(input.Value, "name=\"([^\"]*)\"").Groups[1].Value;
                // Boxes are keyed by the text after the last '$', so "slpart_editorPart1$ctl00" is
                // set through "ctl00".
                string suffix = name.Substring(name.LastIndexOf('$') + 1);
                // Nameless inputs are dropped, and of the submit buttons only apply is posted, as
                // a browser sends just the clicked button.
                if (name == "" || (input.Value.Contains("type=\"submit\"") && name != "apply"))
                    continue;
                // Unchanged boxes keep their rendered value, HTML-decoded back to what a browser
                // would send.
                form[name] = boxes.ContainsKey(suffix) ? boxes[suffix] : WebUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
            }
            return Encoding.UTF8.GetString(new WebClient().UploadValues(ExampleSite.Url + "Default.aspx?edit=1", form));
        }

        static string Box(string page, string suffix) {
            // The pattern needs value to come before name inside the tag; otherwise the result is
            // an empty string.
            return WebUtility.HtmlDecode(Regex.Match(page, "<input[^>]*value=\"([^\"]*)\"[^>]*name=\"[^\"]*\\$" + Regex.Escape(suffix) + "\"").Groups[1].Value);
        }

        static string[] WebResources(string page) {
            // Decoding turns &amp; back into & in the query strings, and Distinct keeps a resource
            // linked twice from counting twice.
            return Regex.Matches(page, "/WebResource.axd\\?[^\"]*").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Value)).Distinct().ToArray();
        }

        [Fact]
        public void PartRendersThePlugInForItsPropertiesAndIncludesSilverlightJsOnce() {
            Apply(new Dictionary<string, string> { { "ctl00", "/xap/app.xap" }, { "ctl02", "a=1,b=O'Brien" }, { "_width", "400" }, { "_height", "200" }, { "_bckcolor", "#ff00ff" } });
            string page = Get("Default.aspx");

            Assert.Contains("<div id=\"slpart_parent\"></div>", page);
            Assert.Contains("Silverlight.createObject('/xap/app.xap', document.getElementById('slpart_parent'), 'slpart_plugin',", page);
            Assert.Contains("{ width: '400', height: '200', background: '#ff00ff', isWindowless: 'false' }", page);
            Assert.Contains("{ }, 'a=1,b=O\\u0027Brien', null);", page);
            // Exactly one distinct web resource on the page may serve the createObject definition.
            Assert.Single(WebResources(page), url => Get(url).Contains("Silverlight.createObject = function"));
        }

        [Fact]
        public void BasicEditorAppliesAndSyncsAndRefusesAnOutOfRangeWidth() {
            Apply(new Dictionary<string, string> { { "ctl00", "/b.xap" }, { "ctl02", "x=1" }, { "_width", "640" }, { "_height", "480" } });
            string edit = Get("Default.aspx?edit=1");
            Assert.Equal(new[] { "/b.xap", "x=1", "640", "480" }, new[] { "ctl00", "ctl02", "_width", "_height" }.Select(box => Box(edit, box)));

            // The width of 10000 makes the whole apply fail, so the path must also stay /b.xap,
            // not only the width.
            string refused = Apply(new Dictionary<string, string> { { "ctl00", "/c.xap" }, { "_width", "10000" } });
            Assert.Contains("Invalid width,height value", refused);
            Assert.Contains("Silverlight.createObject('/b.xap'", Get("Default.aspx"));
            Assert.Equal("640", Box(Get("Default.aspx?edit=1"), "_width"));
        }

        [Fact]
        public void AdvancedEditorAppliesAndSyncsAndRefusesABadFrameRate() {
            Apply(new Dictionary<string, string> { { "_bckcolor", "#00ff00" }, { "_maxframerate", "30" }, { "_pluginversion", "4.0.50401.0" } });
            string edit = Get("Default.aspx?edit=1");
            Assert.Equal(new[] { "#00ff00", "30", "4.0.50401.0" }, new[] { "_bckcolor", "_maxframerate", "_pluginversion" }.Select(box => Box(edit, box)));

            // Both non-numeric and empty text must be stopped by the validators before
            // ApplyChanges reaches int.Parse, and the valid colour posted alongside must not be
            // stored either.
            foreach (string frameRate in new[] { "abc", "" }) {
                string refused = Apply(new Dictionary<string, string> { { "_bckcolor", "#0000ff" }, { "_maxframerate", frameRate } });
                Assert.Contains("Should be a positive integer value", refused);
                Assert.Equal(new[] { "#00ff00", "30" }, new[] { "_bckcolor", "_maxframerate" }.Select(box => Box(Get("Default.aspx?edit=1"), box)));
            }
        }

        [Fact]
        public void TraceLinesReachTheServersLog() {
            Get("Default.aspx");
            // The part traces a line with "GenerateHtml:" on each render, and the server's
            // standard output is expected in server.log in the site folder.
            Assert.Contains("GenerateHtml:", File.ReadAllText(Path.Combine(ExampleSite.Folder, "server.log")));
        }

        [Fact]
        public void DialogButtonsCallTheirScriptsWithTheTargetBoxTitleAndPages() {
            string edit = Get("Default.aspx?edit=1");
            string[] scripts = WebResources(edit).Select(Get).ToArray();
            Assert.Contains("name=\"slpart_editorPart1$ctl00\"", edit);
            // The third argument is the popup page's URL; the page is fetched after HTML decoding
            // and must write its value back into the target box.
            string popup = Regex.Match(edit, "open_modal_getsomething_passid \\(\"slpart_editorPart1\\$ctl00\",\"Path to Silverlight Application\",\"([^\"]*)\" \\)").Groups[1].Value;
            Assert.Contains(scripts, script => script.Contains("function open_modal_getsomething_passid(targetId, title, popupUrl)"));
            Assert.Contains("target().value = document.getElementById('value').value;", Get(WebUtility.HtmlDecode(popup)));

            Assert.Contains("name=\"slpart_editorPart1$ctl02\"", edit);
            string editor = Regex.Match(edit, "open_modal_sl_editor_initparams \\(\"slpart_editorPart1\\$ctl02\",\"Initialization Parameters\",\"([^\"]*)\",\"_layouts/SharePointSilverlightHosting.DisplayInitParams.xap\" \\)").Groups[1].Value;
            Assert.Contains(scripts, script => script.Contains("function open_modal_sl_editor_initparams(targetId, title, editorPageUrl, xapUrl)"));
            // The editor page is expected to pass the bridge field's id as ctlbridge, the init
            // param App reads at startup.
            Assert.Contains("'ctlbridge=' + bridge.id", Get(WebUtility.HtmlDecode(editor)));
        }

        [Fact]
        public void HelpPageAndEveryWebResourceOfTheEditPageAnswer() {
            string edit = Get("Default.aspx?edit=1");
            Assert.Contains("Maximum number of frames", Get("_layouts/SharePointSilverlightHosting.WebPart.Manual.htm"));
            Assert.Contains("_layouts/SharePointSilverlightHosting.WebPart.Manual.htm", edit);
            // Each web resource on the edit page must answer; Get throws on an error status.
            foreach (string url in WebResources(edit))
                Get(url);
        }
    }
}
