/*
 * Holds the bindable state of the VT429 reset menu: the chosen channel, how that channel's value
 * is shown, an editing flag, image visibility flags for six reset items, and whether the
 * mailbox-rates item can be used. The class does no work of its own. A view or other code sets
 * these properties and listens to PropertyChanged. Each setter compares with the stored value
 * first and raises the event only on a real change, so writing the same value twice sends one
 * notification.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace arinc429.ViewModels.VT429
{
    /// <summary>
    /// The VT429 reset menu: the channel whose pointers and counters are cleared.
    /// </summary>
    public class VTResetMenuViewModel : INotifyPropertyChanged
    {
        #region privates
        /// <summary>
        /// Channel starts at 0, and nothing here limits its range, so any int a caller writes is
        /// stored and announced.
        /// </summary>
        private int _channel = 0;
        private string _channelvaluetext = string.Empty;
        /// <summary>
        /// The channel value has three visibility flags: image, text and value. At start only the
        /// value flag is Visible, and the image and text flags are Hidden.
        /// </summary>
        private Visibility _channelvalueimgvisible = Visibility.Hidden;
        private Visibility _channelvaluetextvisible = Visibility.Hidden;
        private Visibility _channelvaluevisible = Visibility.Visible;
        private bool _editing = false;
        /// <summary>
        /// Every reset item's image starts Hidden. A caller shows one by setting its property to
        /// Visible, which raises PropertyChanged for that property alone.
        /// </summary>
        private Visibility _historypointerimgvisible = Visibility.Hidden;
        private Visibility _systemoptionimgvisible = Visibility.Hidden;
        private Visibility _filteredfifoptrimgvisible = Visibility.Hidden;
        private Visibility _mailboxratesimgvisible = Visibility.Hidden;
        private Visibility _bitfaultcntrimgvisible = Visibility.Hidden;
        private Visibility _parityfaultcntrimgvisible = Visibility.Hidden;
        /// <summary>
        /// Starts true, so the mailbox-rates item stays enabled until a caller sets it to false.
        /// </summary>
        private bool _mailboxratesenable = true;
        #endregion

        #region Properties
        public int Channel
        {
            get => _channel;
            set
            {
                // The guard stops a repeated value from raising the event, so a two-way binding
                // that writes back the value it just read causes no extra notification.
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
                // String != compares contents, so a different string object with the same
                // characters counts as no change. A null value differs from the empty starting
                // text, so it is stored and announced.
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
        /// Editing starts false and is stored and announced like the other properties, with no
        /// other effect in this class.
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

        public Visibility HistoryPointerImageVisible
        {
            get => _historypointerimgvisible;
            set
            {
                if (value != _historypointerimgvisible)
                {
                    _historypointerimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility SystemOptionImageVisible
        {
            get => _systemoptionimgvisible;
            set
            {
                if (value != _systemoptionimgvisible)
                {
                    _systemoptionimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility FilteredFIFOPtrImageVisible
        {
            get => _filteredfifoptrimgvisible;
            set
            {
                if (value != _filteredfifoptrimgvisible)
                {
                    _filteredfifoptrimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility MailboxRatesImageVisible
        {
            get => _mailboxratesimgvisible;
            set
            {
                if (value != _mailboxratesimgvisible)
                {
                    _mailboxratesimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility BitFaultCntrImageVisible
        {
            get => _bitfaultcntrimgvisible;
            set
            {
                if (value != _bitfaultcntrimgvisible)
                {
                    _bitfaultcntrimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ParityFaultCntrImageVisible
        {
            get => _parityfaultcntrimgvisible;
            set
            {
                if (value != _parityfaultcntrimgvisible)
                {
                    _parityfaultcntrimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool MailBoxRatesEnable
        {
            get => _mailboxratesenable;
            set
            {
                if (value != _mailboxratesenable)
                {
                    _mailboxratesenable = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        #region PropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each setter raises the event
        /// under its own name without a hard-coded string, and renaming a property keeps its
        /// notification correct.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The ?. operator skips the call when nobody has subscribed. It reads the delegate
            // once, so a handler removed in between cannot lead to a call on null.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
