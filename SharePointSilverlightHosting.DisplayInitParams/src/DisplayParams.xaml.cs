/*
 * Editing page that binds the parameter collection to a list, shows it as comma-separated
 * name=value text and reports changes through CsvInitParamsChanged. Setting Params subscribes to
 * the collection and to each item's PropertyChanged. After that, adds, removes and edits rebuild
 * the text, show it and raise the event, which App turns into a write to the hidden field. The
 * supresscsv flag keeps these handlers quiet while the wiring is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;


namespace SharePointSilverlightHosting
{
    /// <summary>
    /// Main UI Page to display the list of init params. 
    /// </summary>
    public partial class DisplayInitParamsPage : UserControl, IInitParamsUI
    {
        private ObservableCollection<InitParam> _paramlist;
        /// <summary>
        /// Starts true so the handlers do nothing until UpdateDisplay has finished wiring.
        /// </summary>
        private bool supresscsv = true;
        private bool editmode = false;
       
        public bool EditMode 
        {
            get {
                return editmode;
            }
             set{
                 editmode = value;
             }
        }

        public ObservableCollection<InitParam> Params
        {
            get { return _paramlist; }
            set
            {
                _paramlist = value;
                UpdateDisplay();
            }
        }



        public DisplayInitParamsPage()
        {
            InitializeComponent();
        }

        private void UpdateDisplay()
        {
            // EditMode is always set true here, so the edit buttons below are always shown.
            EditMode = true; //when the page is displayed should display in edit mode
            supresscsv = true;

            foreach (InitParam initp in _paramlist)
            {
                initp.PropertyChanged += new PropertyChangedEventHandler(ParamValueChangeHandler);
            }

            _paramlist.CollectionChanged += new NotifyCollectionChangedEventHandler(CollectionChangeHandler);
            ParamsDisplay.ItemsSource = _paramlist;

            supresscsv = false;

            txtInitParams.Text = ConstructInitParamsCsvDisplay();
            
            if (EditMode)
                panelEditButtons.Visibility = Visibility.Visible;
            else
                panelEditButtons.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Runs on each add or remove, including those from btnAdd_Click and btnDelete_Click, and
        /// passes the rebuilt text on for the hidden field.
        /// </summary>
        public void CollectionChangeHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!supresscsv)
            {
                string csvinitparams = ConstructInitParamsCsvDisplay();
                txtInitParams.Text = csvinitparams;
                UpdateParamsInHtml(csvinitparams);
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // The default name starts from the current count and skips names already in the list.
            int number = _paramlist.Count;
            while (_paramlist.Any(p => p.Name == "New param " + number.ToString())) number++;
            // For example, with two items where one is already named New param 2, the loop moves
            // on and this item becomes New param 3.
            InitParam param = new InitParam("New param " + number.ToString(),"[enter value]",true);
            // Adding raises CollectionChanged, which writes the new list back; the item's own
            // change handler is hooked only after that.
            _paramlist.Add(param);

            //hook up partprop change for new item
            param.PropertyChanged += new PropertyChangedEventHandler(ParamValueChangeHandler);
        }

        private void btnUpdateCsv_Click(object sender, RoutedEventArgs e)
        {
            // Refreshes the shown text only; no event is raised.
            txtInitParams.Text = ConstructInitParamsCsvDisplay();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            InitParam selparam = (InitParam)ParamsDisplay.SelectedItem;

            if (selparam != null)
            {
                // Removal raises CollectionChanged, which writes the shorter list back; with no
                // selection nothing happens.
                _paramlist.Remove(selparam);
            }
        }

        /// <summary>
        /// Joins the items in collection order and adds no quoting, so [a=1, b=2] gives a=1,b=2 and
        /// an empty list gives an empty string; the counter keeps a comma off the end.
        /// </summary>
        private string ConstructInitParamsCsvDisplay()
        {
            string outstr = "";
            int i = 0;
            foreach (InitParam param in _paramlist)
            {
                outstr = outstr + param.Name + "=" + param.Value;
                i++;
                if (i < _paramlist.Count)
                {
                    outstr = outstr + ",";
                }
            }

            return outstr;
        }
        
        /// <summary>
        /// Fires for any property change, NewlyAdded included.
        /// </summary>
        private void ParamValueChangeHandler(object sender, PropertyChangedEventArgs e)
        {
            if (!supresscsv)
            {
                string csvinitparams = ConstructInitParamsCsvDisplay();
                txtInitParams.Text = csvinitparams;
                UpdateParamsInHtml(csvinitparams);
            }
            
        }

        //---------------------------------------
        public event NotifyInitParamsUIChangEventHandler CsvInitParamsChanged;

        private void UpdateParamsInHtml(string cvsinitparams)    //fire the ncessary changes
        {
            // Raised only when there is a subscriber; App subscribes at startup.
            if (CsvInitParamsChanged != null)
            {
                NotifyInitParamsUIChangeArgs args = new NotifyInitParamsUIChangeArgs();
                args.CsvInitParams = cvsinitparams;
                
                CsvInitParamsChanged(this, args);
            }
        }
    }
}
