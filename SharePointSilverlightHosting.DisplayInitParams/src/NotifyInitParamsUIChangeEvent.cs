/*
 * Defines the event contract through which a parameter editor passes its rebuilt comma-separated
 * text to App for the hidden field.
 */
using System;
using System.Windows;
using System.Windows.Controls;



namespace SharePointSilverlightHosting
{
    public class NotifyInitParamsUIChangeArgs : EventArgs
    {
        public string CsvInitParams { get; set; }
    }

    public interface IInitParamsUI
    {
        event NotifyInitParamsUIChangEventHandler CsvInitParamsChanged;
    }

    public delegate void NotifyInitParamsUIChangEventHandler(object sender, NotifyInitParamsUIChangeArgs e);
}
