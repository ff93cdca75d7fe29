/*
 * Tracks which of eight menu entries shows its marker image, using one Visibility property per
 * entry for a WPF view to bind to. All eight start Hidden, so no marker shows until a caller sets
 * one to Visible. Each setter stores and announces only real changes, through the shared
 * NotifyPropertyChanged helper. Nothing here keeps the markers exclusive: showing one entry's
 * image does not hide another, so the caller has to hide the previous marker itself.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace arinc429.ViewModels.VT429
{
    /// <summary>
    /// The VT429 main menu: the marker of the entry selected.
    /// </summary>
    public class VTMainViewModel : INotifyPropertyChanged
    {
        #region privates
        /// <summary>
        /// Every marker starts Hidden, and in WPF Hidden keeps the element's layout space, unlike
        /// Collapsed, so the rows do not shift when a marker appears.
        /// </summary>
        private Visibility _transmittersetupimgvisible = Visibility.Hidden;
        private Visibility _receiversetupimgvisible = Visibility.Hidden;
        private Visibility _channelasetupimgvisible = Visibility.Hidden;
        private Visibility _channelbcdsetupimgvisible = Visibility.Hidden;
        private Visibility _modeselectimgvisible = Visibility.Hidden;
        private Visibility _statsdisplayimgvisible = Visibility.Hidden;
        private Visibility _filtersetupimgvisible = Visibility.Hidden;
        private Visibility _resetmenuimgvisible = Visibility.Hidden;
        #endregion

        #region Properties
        /// <summary>
        /// Setting this to Visible leaves the other seven properties as they are.
        /// </summary>
        public Visibility TransmitterSetupImageVisible
        {
            get => _transmittersetupimgvisible;
            set
            {
                // Compares enum values, so setting the current state again skips both the write
                // and the event.
                if (value != _transmittersetupimgvisible)
                {
                    _transmittersetupimgvisible = value;
                    // The compiler supplies "TransmitterSetupImageVisible" as the name, and a
                    // binding must use that exact path to be refreshed.
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ReceiverSetupImageVisible
        {
            get => _receiversetupimgvisible;
            set
            {
                if (value != _receiversetupimgvisible)
                {
                    _receiversetupimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ChannelASetupImageVisible
        {
            get => _channelasetupimgvisible;
            set
            {
                if (value != _channelasetupimgvisible)
                {
                    _channelasetupimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ChannelBCDSetupImageVisible
        {
            get => _channelbcdsetupimgvisible;
            set
            {
                if (value != _channelbcdsetupimgvisible)
                {
                    _channelbcdsetupimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ModeSelectImageVisible
        {
            get => _modeselectimgvisible;
            set
            {
                if (value != _modeselectimgvisible)
                {
                    _modeselectimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility StatsDisplayImageVisible
        {
            get => _statsdisplayimgvisible;
            set
            {
                if (value != _statsdisplayimgvisible)
                {
                    _statsdisplayimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility FilterSetupImageVisible
        {
            get => _filtersetupimgvisible;
            set
            {
                if (value != _filtersetupimgvisible)
                {
                    _filtersetupimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// This is the last of the eight entries, and a new entry would need its own field plus a
        /// property with this same compare, store and notify shape.
        /// </summary>
        public Visibility ResetMenuImageVisible
        {
            get => _resetmenuimgvisible;
            set
            {
                if (value != _resetmenuimgvisible)
                {
                    _resetmenuimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        #region PropertyChanged Implementation
        /// <summary>
        /// Listeners attach here, and with none attached the setters still store their values.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The ?. operator skips raising the event when there are no handlers, and the property
            // name comes from the calling setter.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
