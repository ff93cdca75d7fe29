/*
 * Holds the bindable state for a filter FIFO list. It exposes a collection of ARINC429 items, a
 * channel number, and a message with its visibility. It starts with an empty collection and the
 * message "FILTER FIFO IS EMPTY", which is visible by default because Visibility's zero value is
 * Visible.
 */
using arinc429.Models;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace arinc429.ViewModels.VT429
{
    public class VTFilterFIFOViewModel : INotifyPropertyChanged
    {
        #region privates
        private Visibility _messagevisibility;
        private int _channel;
        private string _messagetext = "FILTER FIFO IS EMPTY";
        /// <summary>
        /// Backs Source. Because it is public, assigning it directly skips the change notification.
        /// </summary>
        public ObservableCollection<ARINC429> _source;
        #endregion
        #region routines
        /// <summary>
        /// Setting Source here raises PropertyChanged, but no view can have subscribed yet, so the
        /// call does nothing.
        /// </summary>
        public VTFilterFIFOViewModel()
        {
            Source = new ObservableCollection<ARINC429>();
        }
        #endregion
        #region Properties
        public ObservableCollection<ARINC429> Source
        {
            get { return _source; }
            set
            {
                if (value != _source)
                {
                    _source = value;
                    NotifyPropertyChanged("Source");
                }
            }
        }
        /// <summary>
        /// Unlike Source and Channel, the message setters notify on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        public Visibility MessageVisible
        {
            get { return _messagevisibility; }
            set
            {
                _messagevisibility = value;
                NotifyPropertyChanged("MessageVisible");
            }
        }
        public string Message
        {
            get { return _messagetext; }
            set
            {
                _messagetext = value;
                NotifyPropertyChanged("Message");
            }
        }
        public int Channel
        {
            get { return _channel; }
            set
            {
                if (value != _channel)
                {
                    _channel = value;
                    NotifyPropertyChanged("Channel");
                }
            }
        }
        #endregion
        #region PpopertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Same helper as in the setup page: it does nothing until something subscribes.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion PpopertyChanged Implementation
    }
}
