/*
 * Shows one DT400H receiver's setup as int properties for the view. Each property reads and writes
 * App.DT400Setup[Channel] directly, so this class keeps only the channel index and two visibility
 * flags. Changing Channel re-raises every setup property, so the bindings read the other
 * receiver's values. Most setters raise only on a real change. ReceiverOnOff also writes
 * Setting.RX1OnOff or Setting.RX2OnOff, and Initialize resets the channel to a new DTSetting.
 */
using arinc429.Helpers;
using arinc429.Models;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace arinc429.ViewModels.DT400H
{
    /// <summary>
    /// The DT400H receiver setup of RCV1 or RCV2, kept in App.DT400Setup; the on/off switch is written
    /// through to Setting, from which the view builds the output mode messages.
    /// </summary>
    public class DTReceiverSetupViewModel : INotifyPropertyChanged
    {
        #region privates
        /// <summary>
        /// Index into App.DT400Setup: 0 is RCV1 and 1 is RCV2. The array has three entries, with
        /// XMT third, and nothing here keeps the index below 3.
        /// </summary>
        private int _channel = 0;
        private Visibility _pressenter = Visibility.Visible;
        private Visibility _presclr = Visibility.Hidden;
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
                    // The setup properties are raised before Channel itself, all from the newly
                    // selected entry.
                    Load();
                    NotifyPropertyChanged();
                }
            }
        }

        public int DataFormat
        {
            // Enum values pass to the view as ints, so the view's choices follow the enum order.
            get => (int)App.DT400Setup[_channel].DataFormat;
            set
            {
                // Raised even when unchanged: the receiver screen changes the stored format, and
                // the setup screen re-syncs by setting it again.
                App.DT400Setup[_channel].DataFormat = (eDT400HDataFormat)value;
                NotifyPropertyChanged();
            }
        }

        public int ReceiverOnOff
        {
            get => App.DT400Setup[_channel].ONOFF == eChannelStatus.Enable ? 1 : 0;
            set
            {
                // Compared with the stored status, not with a field of this class, so a change
                // made elsewhere is seen.
                if (value != (App.DT400Setup[_channel].ONOFF == eChannelStatus.Enable ? 1 : 0))
                {
                    // Channel 0 writes RX1OnOff and any other channel RX2OnOff; the view builds
                    // the output mode messages from these flags, so they change together with the
                    // stored status.
                    if (_channel == 0) Setting.RX1OnOff = value == 1; else Setting.RX2OnOff = value == 1;
                    App.DT400Setup[_channel].ONOFF = value == 1 ? eChannelStatus.Enable : eChannelStatus.Disable;
                    NotifyPropertyChanged();
                }
            }
        }

        public int Interval
        {
            get => (int)App.DT400Setup[_channel].Interval;
            set
            {
                if (value != (int)App.DT400Setup[_channel].Interval)
                {
                    App.DT400Setup[_channel].Interval = (eDT400HReceiveIntervalFormat)value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int BusSpeed
        {
            get => (int)App.DT400Setup[_channel].BusSpeed;
            set
            {
                if (value != (int)App.DT400Setup[_channel].BusSpeed)
                {
                    App.DT400Setup[_channel].BusSpeed = (eDT400HBusSpeed)value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int ReceiverDownload
        {
            get => (int)App.DT400Setup[_channel].RCVDownload;
            set
            {
                if (value != (int)App.DT400Setup[_channel].RCVDownload)
                {
                    App.DT400Setup[_channel].RCVDownload = (eDT400HReceiverDownload)value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int Selectlabels
        {
            get => (int)App.DT400Setup[_channel].SelectLbls;
            set
            {
                if (value != (int)App.DT400Setup[_channel].SelectLbls)
                {
                    App.DT400Setup[_channel].SelectLbls = (eDT400HReceiveSelectLabel)value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int BusMonitor
        {
            get => (int)App.DT400Setup[_channel].BusMonitor;
            set
            {
                if (value != (int)App.DT400Setup[_channel].BusMonitor)
                {
                    App.DT400Setup[_channel].BusMonitor = (eDT400HBusMonitor)value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int DisplayLineDigit1
        {
            // DisplayLines holds two decimal digits in one byte: 37 gives digit 3 here and 7
            // below, and setting this digit to 5 stores 57. The byte cast does no range check, so
            // 26 would give 260, stored as 4.
            get => App.DT400Setup[_channel].DisplayLines / 10;
            set
            {
                if (value != App.DT400Setup[_channel].DisplayLines / 10)
                {
                    // DisplayLineDigit2 is read from the stored value before it is overwritten, so
                    // the other digit is kept.
                    App.DT400Setup[_channel].DisplayLines = (byte)(value * 10 + DisplayLineDigit2);
                    NotifyPropertyChanged();
                }
            }
        }

        public int DisplayLineDigit2
        {
            get => App.DT400Setup[_channel].DisplayLines % 10;
            set
            {
                if (value != App.DT400Setup[_channel].DisplayLines % 10)
                {
                    App.DT400Setup[_channel].DisplayLines = (byte)(DisplayLineDigit1 * 10 + value);
                    NotifyPropertyChanged();
                }
            }
        }

        public int EquipmentIdDigit1
        {
            // Digits 0, 1 and 2 of the equipment id are read and written one at a time through
            // DTSetting.
            get => App.DT400Setup[_channel].GetEquipmentIdDigit(0);
            set
            {
                if (value != App.DT400Setup[_channel].GetEquipmentIdDigit(0))
                {
                    App.DT400Setup[_channel].SetEquipmentIdDigit(0, value);
                    NotifyPropertyChanged();
                }
            }
        }

        public int EquipmentIdDigit2
        {
            get => App.DT400Setup[_channel].GetEquipmentIdDigit(1);
            set
            {
                if (value != App.DT400Setup[_channel].GetEquipmentIdDigit(1))
                {
                    App.DT400Setup[_channel].SetEquipmentIdDigit(1, value);
                    NotifyPropertyChanged();
                }
            }
        }

        public int EquipmentIdDigit3
        {
            get => App.DT400Setup[_channel].GetEquipmentIdDigit(2);
            set
            {
                if (value != App.DT400Setup[_channel].GetEquipmentIdDigit(2))
                {
                    App.DT400Setup[_channel].SetEquipmentIdDigit(2, value);
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Plain visibility values the view binds to; nothing in this class changes them.
        /// </summary>
        public Visibility PressEnter
        {
            get => _pressenter;
            set
            {
                if (value != _pressenter)
                {
                    _pressenter = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility PresCLR
        {
            get => _presclr;
            set
            {
                if (value != _presclr)
                {
                    _presclr = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        /// <summary>The channel being set up, RCV1 or RCV2.</summary>
        public eDT400Channels DTChannel => (eDT400Channels)_channel;

        #region Methods
        /// <summary>Shows the setup of the channel now selected.</summary>
        private void Load()
        {
            // A setup property left out of this list is not refreshed when the channel changes.
            foreach (string property in new[] { nameof(DataFormat), nameof(ReceiverOnOff), nameof(Interval), nameof(BusSpeed), nameof(ReceiverDownload),
                nameof(Selectlabels), nameof(BusMonitor), nameof(DisplayLineDigit1), nameof(DisplayLineDigit2),
                nameof(EquipmentIdDigit1), nameof(EquipmentIdDigit2), nameof(EquipmentIdDigit3) })
            {
                NotifyPropertyChanged(property);
            }
        }

        /// <summary>Puts the channel's setup back to its defaults, the receiver off.</summary>
        public void Initialize()
        {
            // Turned off through the setter before the entry is replaced, so the Setting flag is
            // cleared while the old status is still there to compare with. The setter acts only if
            // the receiver was on.
            ReceiverOnOff = 0;
            App.DT400Setup[_channel] = new DTSetting();
            // Raises every setup property so the view shows the defaults.
            Load();
        }
        #endregion

        #region PropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName gives the setter's own name; Load passes each name explicitly.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
