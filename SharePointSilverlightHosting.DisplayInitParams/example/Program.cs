using System;
using System.Collections.Generic;
using System.Windows.Browser;
using System.Windows.Controls;

namespace SharePointSilverlightHosting.Example {
    /// <summary>
    /// Does the plug-in's part for the init params editor: a hidden field on the hosting page holds
    /// the list given on the command line, and App starts with ctlbridge naming that field. Actions
    /// from standard input: select ROW, name ROW TEXT, value ROW TEXT, add, delete, update.
    /// </summary>
    static class Program {
        static void Main(string[] args) {
            HtmlElement field = HtmlPage.Document.AddElement("initparams_bridge");
            field.SetAttribute("value", args.Length > 0 ? args[0] : "");

            App app = new App();
            app.Start(new Dictionary<string, string> { { "ctlbridge", "initparams_bridge" } });
            DisplayInitParamsPage page = (DisplayInitParamsPage)app.RootVisual;
            if (page == null) {
                Console.Error.WriteLine("The application did not start.");
                Environment.ExitCode = 1;
                return;
            }
            DataGrid grid = (DataGrid)page.FindName("ParamsDisplay");
            Print(page, grid);

            string line;
            while ((line = Console.ReadLine()) != null) {
                string[] words = line.Trim().Split(new[] { ' ' }, 3);
                switch (words[0]) {
                    case "select": grid.SelectedItem = page.Params[int.Parse(words[1]) - 1]; break;
                    case "name": page.Params[int.Parse(words[1]) - 1].Name = words.Length > 2 ? words[2] : ""; break;
                    case "value": page.Params[int.Parse(words[1]) - 1].Value = words.Length > 2 ? words[2] : ""; break;
                    case "add": ((Button)page.FindName("btnAdd")).RaiseClick(); break;
                    case "delete": ((Button)page.FindName("btnDelete")).RaiseClick(); break;
                    case "update": ((Button)page.FindName("btnUpdateCsv")).RaiseClick(); break;
                    case "": continue;
                    default: Console.WriteLine("unknown action: " + words[0]); continue;
                }
                Print(page, grid);
            }
            Console.WriteLine("hidden field: " + field.GetAttribute("value"));
        }

        static void Print(DisplayInitParamsPage page, DataGrid grid) {
            int row = 0;
            foreach (InitParam param in grid.ItemsSource)
                Console.WriteLine("{0}{1}  {2} | {3}", param == grid.SelectedItem ? "*" : " ", ++row, param.Name, param.Value);
            Console.WriteLine("list: " + ((TextBlock)page.FindName("txtInitParams")).Text);
        }
    }
}
