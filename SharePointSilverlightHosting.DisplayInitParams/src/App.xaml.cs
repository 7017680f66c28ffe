/*
 * Hosts a Silverlight page that shows the name=value parameters kept in a hidden element on the
 * web page and keeps that element in step with edits. At startup the element id comes from the
 * 'ctlbridge' startup parameter. The element's value attribute is parsed into a dictionary and
 * then into an observable collection, and the collection is handed to the display page. The page's
 * CsvInitParamsChanged event carries the rebuilt text back, and it is written into the same
 * element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SharePointSilverlightHosting
{
    public partial class App : Application
    {
        private ObservableCollection<InitParam> Params;

        /// <summary>
        /// Id of the hidden element; it stays null unless 'ctlbridge' is given, and then nothing is
        /// read or written.
        /// </summary>
        public string HtmlBridgeCtl { get; set; }
        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            this.InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            //read the init params from the hidden field on the hosting page
            //and display them. Changes made in the page are written back
            //into the hidden field.

            DisplayInitParamsPage mainpage = new DisplayInitParamsPage();

            if (e.InitParams.ContainsKey("ctlbridge"))   //has there been an override of the control ID
            {
                HtmlBridgeCtl = e.InitParams["ctlbridge"];
            }

            // HtmlBridgeCtl must already be set here; with no id or no matching element the text
            // is empty, so the page starts with an empty collection.
            Dictionary<string, string> nameval = InitParamsParser.Parse(ReadInitParamsFromHiddenField());
            Params = InitParamsParser.CreateParamsCollection(nameval);

            // Setting Params wires the page's handlers and shows the text; the event is subscribed
            // only afterwards, so this first display writes nothing back.
            mainpage.Params = Params;

            this.RootVisual = mainpage;

            IInitParamsUI iparamui = mainpage;
            //need to hook an event handler so we can intercept the InitParams changes

            iparamui.CsvInitParamsChanged += new NotifyInitParamsUIChangEventHandler(CsvParamsChangeHandler);
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception
            // to the browser.
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                e.Handled = true;
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become single quotes and CRLF becomes a literal backslash-n, so
                // the message fits inside the double-quoted script string below.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");

                // Evaluating a throw statement raises the message as a script error in the
                // browser; any failure here is ignored.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns an empty string when the id is null, no element matches, or the lookup throws,
        /// and shows the exception in a message box in that last case.
        /// </summary>
        private string ReadInitParamsFromHiddenField()
        {
            try
            {
                System.Windows.Browser.HtmlDocument doc = System.Windows.Browser.HtmlPage.Document;

                System.Windows.Browser.HtmlElement t = HtmlBridgeCtl == null ? null : doc.GetElementById(HtmlBridgeCtl);
                if (t != null)
                {
                    return t.GetAttribute("value");
                }
            }
            catch (Exception ex)
            {
                DisplayEror(ex);
            }

            return "";

        }

        public void WriteInitParamsIntoHiddenField(string initparms)
        {
            try
            {
                System.Windows.Browser.HtmlDocument doc = System.Windows.Browser.HtmlPage.Document;

                System.Windows.Browser.HtmlElement t = HtmlBridgeCtl == null ? null : doc.GetElementById(HtmlBridgeCtl);
                if (t != null)
                {
                    t.SetAttribute("value", initparms);
                }
            }
            catch (Exception ex)
            {
                DisplayEror(ex);
            }

        }

        public static void DisplayEror(Exception ex)
        {
            System.Windows.MessageBox.Show(ex.ToString());
        }

        public void CsvParamsChangeHandler(object sender, NotifyInitParamsUIChangeArgs e)
        {
            WriteInitParamsIntoHiddenField(e.CsvInitParams);
        }
    }

   //----------------------------------------------------------------
    public class InitParamsParser
    {
        /// <summary>
        /// A match is a run of characters that are neither quotes nor commas, or a double-quoted
        /// segment that may hold commas, so commas split entries only outside quotes; the pattern
        /// also matches empty text at each separating comma.
        /// </summary>
        public static readonly string RegexPattern = @"((?:[^"",]|(?:""(?:\\{2}|\\""|[^""])*?""))*)";

        /// <summary>
        /// For a=1,b="x,y" this gives a → 1 and b → "x,y" with the quotes kept; each entry splits
        /// at its first '=', so a=b=c gives name a and value b=c; null input yields an empty
        /// dictionary.
        /// </summary>
        public static Dictionary<string, string> Parse(string csvparams)
        {
            if (csvparams == null)
                csvparams = "";

            Dictionary<string, string> paramlist = new Dictionary<string, string>();

            Regex re = new Regex(RegexPattern, RegexOptions.Compiled);
            Match ma = re.Match(csvparams);

            while (ma.Success)
            {
                string var = ma.Groups[0].ToString();

                // Skips the empty matches at commas; entries without '=' are dropped below.
                if (var.Length > 0)
                {
                    int i = var.IndexOf('=');
                    if (i >= 0)
                    {
                        string name = var.Substring(0, i);
                        string val = var.Substring(i + 1, var.Length - i - 1);
                        // A repeated name keeps its last value.
                        paramlist[name] = val;

                    }

                }

                ma = ma.NextMatch();
            }

            return paramlist;
        }

        public static ObservableCollection<InitParam> CreateParamsCollection(Dictionary<string, string> namevaluepairs)
        {
            ObservableCollection<InitParam> paramslist = new ObservableCollection<InitParam>();

            foreach (string key in namevaluepairs.Keys)
            {
                InitParam param = new InitParam(key, namevaluepairs[key],false);
                paramslist.Add(param);
            }
            return paramslist;
        }
    }
}
