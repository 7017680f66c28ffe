/*
 * Drives App through the stubbed plug-in the way the example host does. Start puts the list into a
 * hidden field on the shared HtmlPage document, starts App with ctlbridge naming that field and
 * keeps the resulting page, while Rows and Click read the grid and fire button handlers. The tests
 * check that the grid and text block mirror the field, that edits, adds and deletes rewrite it,
 * and that errors reach standard error through Eval or MessageBox. Tests run one at a time because
 * HtmlPage, Console.Error and Application.Current are process-wide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Browser;
using System.Windows.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SharePointSilverlightHosting.Tests {
    /// <summary>Starts App as the example host does: a hidden field named by ctlbridge.</summary>
    public class InitParamsEditorAppTests {
        HtmlElement field;
        DisplayInitParamsPage page;

        /// <summary>
        /// A null list skips adding the field; otherwise AddElement replaces any earlier "bridge"
        /// element in the static document with a fresh one.
        /// </summary>
        void Start(string list) {
            if (list != null) {
                field = HtmlPage.Document.AddElement("bridge");
                field.SetAttribute("value", list);
            }
            App app = new App();
            app.Start(new Dictionary<string, string> { { "ctlbridge", "bridge" } });
            page = (DisplayInitParamsPage)app.RootVisual;
        }

        InitParam[] Rows() {
            // Cast throws if any grid item is not an InitParam.
            return ((DataGrid)page.FindName("ParamsDisplay")).ItemsSource.Cast<InitParam>().ToArray();
        }

        void Click(string button) {
            ((Button)page.FindName(button)).RaiseClick();
        }

        [Fact]
        public void StartShowsOneRowForEachItemOfTheHiddenField() {
            // The quoted item keeps its comma and quotes, so the text gives three rows, not four.
            Start("a=1,b=\"x,y\",c=3");

            Assert.Equal(new[] { "a", "b", "c" }, Rows().Select(p => p.Name));
            Assert.Equal("\"x,y\"", Rows()[1].Value);
            Assert.Equal("a=1,b=\"x,y\",c=3", ((TextBlock)page.FindName("txtInitParams")).Text);

            // With a repeated name the expected text keeps only the later value, a=2.
            Start("a=1,a=2");
            Assert.Equal("a=2", ((TextBlock)page.FindName("txtInitParams")).Text);
        }

        [Fact]
        public void DeleteAddAndEditsWriteTheRebuiltListIntoTheHiddenField() {
            Start("a=1,b=2,c=3");
            // Nothing is selected yet, so Delete must leave all three rows and the field
            // unchanged.
            Click("btnDelete");
            Assert.Equal(3, Rows().Length);
            Assert.Equal("a=1,b=2,c=3", field.GetAttribute("value"));

            ((DataGrid)page.FindName("ParamsDisplay")).SelectedItem = Rows()[1];
            Click("btnDelete");
            Assert.Equal("a=1,c=3", field.GetAttribute("value"));
            Click("btnAdd");
            Assert.Equal("a=1,c=3,New param 2=[enter value]", field.GetAttribute("value"));
            // Setting Name and Value on the row objects alone must rewrite the field, with no
            // button click.
            Rows()[2].Value = "9";
            Rows()[0].Name = "z";
            Assert.Equal("z=1,c=3,New param 2=9", field.GetAttribute("value"));

            TextBlock text = (TextBlock)page.FindName("txtInitParams");
            // Clearing the text first shows that Update rebuilds it from the rows.
            text.Text = "";
            Click("btnUpdateCsv");
            Assert.Equal("z=1,c=3,New param 2=9", text.Text);

            Click("btnAdd");
            ((DataGrid)page.FindName("ParamsDisplay")).SelectedItem = Rows()[0];
            Click("btnDelete");
            Click("btnAdd");
            // New rows are numbered by a count that keeps rising across deletes: the three adds
            // give 2, 3 and 4 although a row was deleted in between.
            Assert.Equal("c=3,New param 2=9,New param 3=[enter value],New param 4=[enter value]", field.GetAttribute("value"));
        }

        [Fact]
        public void ErrorsReachThePageOrAMessageBox() {
            // The stub Eval and MessageBox report only by writing to Console.Error, so it is
            // captured here and restored in finally.
            TextWriter stderr = Console.Error;
            StringWriter reported = new StringWriter();
            Console.SetError(reported);
            try {
                Start("a=1");
                ((DataGrid)page.FindName("ParamsDisplay")).SelectedItem = "not a row";
                // The non-row selection makes Delete fail in its handler; since Run rethrows
                // unless Handled is set, this passes only if the app handles it and reports
                // through Eval.
                Click("btnDelete");
                Assert.Contains("Eval: throw new Error(\"Unhandled Error in Silverlight Application", reported.ToString());

                // With the bridge disabled HtmlPage.Document throws InvalidOperationException, and
                // the app is still expected to show an empty grid and report through MessageBox.
                HtmlPage.IsEnabled = false;
                Start(null);
                Assert.Empty(Rows());
                Assert.Contains("MessageBox: System.InvalidOperationException", reported.ToString());
            } finally {
                // The flag is static, so leaving it false would disable the bridge for every later
                // test.
                HtmlPage.IsEnabled = true;
                Console.SetError(stderr);
            }
        }
    }
}
