/*
 * Name-value pair that reports changes to its name, value and newly-added flag through
 * PropertyChanged. The display page listens to that event to rebuild and write back the parameter
 * text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace SharePointSilverlightHosting
{
    /// <summary>
    /// implements the INotifyPropertyChanged on the name-value pair class
    /// </summary>
    public class InitParam : INotifyPropertyChanged
    {
        /// <summary>
        /// primitive name=value pair
        /// </summary>
        private string _name;
        private string _value;
        private bool _isnewlyadded=false;

        public bool NewlyAdded
        {
            get
            {
                return _isnewlyadded;
            }
            set
            {
                _isnewlyadded = value;
                NotifyPropertyChanged("NewlyAdded");    //on property value change fire this event to notify.
            }
        }

        /// <summary>
        /// Sets the fields directly, so creating an item raises no PropertyChanged.
        /// </summary>
        public InitParam(string name, string value, bool newlyadded)
        {
            _name = name;
            _value = value;
            _isnewlyadded = newlyadded;
        }


        public string Name
        {
            get { return _name; }
            set { 
                // Each setter raises the event on every assignment, even when the value is
                // unchanged.
                _name = value;
                NotifyPropertyChanged("Name"); 
            }
        }

        public string Value
        {
            get { return _value; }
            set { 
                _value = value;
                NotifyPropertyChanged("Value"); 
            }
        }


        #region INotifyPropertyChanged Members
        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
