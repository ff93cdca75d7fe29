/*
 * Keeps the state of one setup screen: a numeric channel and a buffer number, each paired with a
 * text string and with Visibility switches for value and text, plus marker images for five rows
 * and an editing flag. A WPF view binds to these properties and reads one again whenever
 * PropertyChanged names it. Every setter stores a value and raises the event only when it differs,
 * through one shared helper. The class never converts between the numbers and their text fields,
 * so a caller that edits ChannelText must also write Channel for the two to agree.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace arinc429.ViewModels.VT429
{
    /// <summary>
    /// The VT429 receiver setup: the channel and buffer whose FIFO pages are opened.
    /// </summary>
    public class VTReceiverSetupViewModel : INotifyPropertyChanged
    {
        #region privates
        /// <summary>
        /// Channel and BufferNumber start at 0, and no range is enforced, so negative or large
        /// values are stored as given.
        /// </summary>
        private int _channel = 0;
        /// <summary>
        /// The text companions start as string.Empty and are kept separately from the numbers,
        /// never derived from them.
        /// </summary>
        private string _channeltext = string.Empty;
        /// <summary>
        /// All five row markers start Hidden, so no row appears selected at first.
        /// </summary>
        private Visibility _channelimgvisible = Visibility.Hidden;
        private Visibility _buffernumimgvisible = Visibility.Hidden;
        private Visibility _historyfifoimgvisible = Visibility.Hidden;
        private Visibility _filterfifoimgvisible = Visibility.Hidden;
        private Visibility _cfdsbufferimgvisible = Visibility.Hidden;
        /// <summary>
        /// The text switches start Hidden and the value switches start Visible, so the numbers show
        /// at first and the text fields stay out of view until a caller flips them.
        /// </summary>
        private Visibility _channeltextvisible = Visibility.Hidden;
        private Visibility _channelvisible = Visibility.Visible;
        /// <summary>
        /// Held as a short, so a caller with an int must cast it, and in the default unchecked
        /// context the cast wraps: for example, 40000 becomes -25536.
        /// </summary>
        private short _buffernumber = 0;
        private string _buffernumtext = string.Empty;
        private Visibility _buffernumtextvisible = Visibility.Hidden;
        private Visibility _buffernumvaluevisible = Visibility.Visible;
        /// <summary>
        /// Starts false and is changed only by callers, since nothing in this class reads or sets
        /// it.
        /// </summary>
        private bool _editing = false;
        #endregion

        #region Properties
        /// <summary>
        /// An int comparison, so assigning the same channel again raises nothing.
        /// </summary>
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

        /// <summary>
        /// Not parsed here: setting ChannelText to "3" leaves Channel unchanged.
        /// </summary>
        public string ChannelText
        {
            get => _channeltext;
            set
            {
                if (value != _channeltext)
                {
                    _channeltext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ChannelImageVisible
        {
            get => _channelimgvisible;
            set
            {
                if (value != _channelimgvisible)
                {
                    _channelimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility BufferNumImageVisible
        {
            get => _buffernumimgvisible;
            set
            {
                if (value != _buffernumimgvisible)
                {
                    _buffernumimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility HistoryFIFOImageVisible
        {
            get => _historyfifoimgvisible;
            set
            {
                if (value != _historyfifoimgvisible)
                {
                    _historyfifoimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility FilterFIFOImageVisible
        {
            get => _filterfifoimgvisible;
            set
            {
                if (value != _filterfifoimgvisible)
                {
                    _filterfifoimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility CFDSBufferImageVisible
        {
            get => _cfdsbufferimgvisible;
            set
            {
                if (value != _cfdsbufferimgvisible)
                {
                    _cfdsbufferimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ChannelTextVisible
        {
            get => _channeltextvisible;
            set
            {
                if (value != _channeltextvisible)
                {
                    _channeltextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Set independently of ChannelTextVisible, so both can be Visible, or both Hidden, if a
        /// caller sets them that way.
        /// </summary>
        public Visibility ChannelVisible
        {
            get => _channelvisible;
            set
            {
                if (value != _channelvisible)
                {
                    _channelvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// For example, setting 2 when it holds 0 stores 2 and raises PropertyChanged for
        /// "BufferNumber", while setting 2 again does nothing.
        /// </summary>
        public short BufferNumber
        {
            get => _buffernumber;
            set
            {
                if (value != _buffernumber)
                {
                    _buffernumber = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string BufferNumText
        {
            get => _buffernumtext;
            set
            {
                if (value != _buffernumtext)
                {
                    _buffernumtext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility BufferNumTextVisible
        {
            get => _buffernumtextvisible;
            set
            {
                if (value != _buffernumtextvisible)
                {
                    _buffernumtextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility BufferNumValueVisible
        {
            get => _buffernumvaluevisible;
            set
            {
                if (value != _buffernumvaluevisible)
                {
                    _buffernumvaluevisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// A change here notifies only Editing itself, and none of the visibilities follow it
        /// automatically.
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
        #endregion

        #region PropertyChanged Implementation
        /// <summary>
        /// Stays null until a binding or handler subscribes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The ?. operator skips the call when there are no handlers, and handlers run
            // synchronously after the field is written, so they read the new value.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
