/*
 * Holds the VT429 statistics display for one channel: the selected channel, how its value is
 * shown, an editing flag, and six counters kept as ready-made text. The counters are strings
 * starting at "0", so whoever fills them formats the numbers and the view shows them exactly as
 * given. As in the reset menu's view model, a setter stores a value and raises PropertyChanged
 * only when it differs from the current one.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace arinc429.ViewModels.VT429
{
    /// <summary>
    /// The VT429 statistics of a channel, as the receiving side counts them.
    /// </summary>
    public class VTStatsDisplayViewModel : INotifyPropertyChanged
    {
        #region privates
        /// <summary>
        /// The channel index starts at 0 and is accepted without any range check.
        /// </summary>
        private int _channel = 0;
        private string _channelvaluetext = string.Empty;
        /// <summary>
        /// The channel value has three visibility flags. The image and text flags start Hidden, and
        /// the value flag starts Visible.
        /// </summary>
        private Visibility _channelvalueimgvisible = Visibility.Hidden;
        private Visibility _channelvaluetextvisible = Visibility.Hidden;
        private Visibility _channelvaluevisible = Visibility.Visible;
        private bool _editing = false;
        /// <summary>
        /// Every count starts as the text "0" rather than empty, so a bound field has a zero to
        /// show before the first update.
        /// </summary>
        private string _numoflabels = "0";
        private string _transmitfifowords = "0";
        private string _historyfifowords = "0";
        private string _filterfifowords = "0";
        private string _parityfaults = "0";
        private string _bitcountfaults = "0";
        #endregion

        #region Properties
        public int Channel
        {
            get => _channel;
            set
            {
                if (value != _channel)
                {
                    _channel = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string ChannelValueText
        {
            get => _channelvaluetext;
            set
            {
                if (value != _channelvaluetext)
                {
                    _channelvaluetext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ChannelValueImageVisible
        {
            get => _channelvalueimgvisible;
            set
            {
                if (value != _channelvalueimgvisible)
                {
                    _channelvalueimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ChannelValueTextVisible
        {
            get => _channelvaluetextvisible;
            set
            {
                if (value != _channelvaluetextvisible)
                {
                    _channelvaluetextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ChannelValueVisible
        {
            get => _channelvaluevisible;
            set
            {
                if (value != _channelvaluevisible)
                {
                    _channelvaluevisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Editing is a stored flag only, and setting it changes nothing else in this class.
        /// </summary>
        public bool Editing
        {
            get => _editing;
            set
            {
                if (value != _editing)
                {
                    _editing = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string NumOfLabels
        {
            get => _numoflabels;
            set
            {
                // Counts compare as text, not as numbers. Setting "12" when "12" is held raises
                // nothing, but "012" differs and is announced even though it is the same number.
                if (value != _numoflabels)
                {
                    _numoflabels = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string TransmitFIFOWords
        {
            get => _transmitfifowords;
            set
            {
                if (value != _transmitfifowords)
                {
                    _transmitfifowords = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string HistoryFIFOWords
        {
            get => _historyfifowords;
            set
            {
                if (value != _historyfifowords)
                {
                    _historyfifowords = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string FilterFIFOWords
        {
            get => _filterfifowords;
            set
            {
                if (value != _filterfifowords)
                {
                    _filterfifowords = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string ParityFaults
        {
            get => _parityfaults;
            set
            {
                if (value != _parityfaults)
                {
                    _parityfaults = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string BitCountFaults
        {
            get => _bitcountfaults;
            set
            {
                // Like every counter here, a null value is stored and announced because it differs
                // from the "0" text.
                if (value != _bitcountfaults)
                {
                    _bitcountfaults = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        #region PropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName makes each setter report its own property name. PropertyChanged is
        /// raised through ?. so a class with no subscribers does nothing.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
