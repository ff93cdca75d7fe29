/*
 * Every setup property reads and writes the XMT entry of the shared App.DT400Setup directly, with
 * no backing field, so values outlive this view model and other readers of that entry see them at
 * once. Initialize replaces the whole entry with a new DTSetting. Because that replacement
 * bypasses the setters, Initialize resyncs Setting by hand and raises the change notifications
 * itself.
 */
using arinc429.Helpers;
using arinc429.Models;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace arinc429.ViewModels.DT400H
{
    /// <summary>
    /// The DT400H transmitter setup, kept in App.DT400Setup; the on/off switch and the bus speed are
    /// written through to Setting, from which the view builds the device messages.
    /// </summary>
    public class DTTransmitterSetupViewModel : INotifyPropertyChanged
    {
        #region privates
        /// <summary>
        /// PressEnter starts visible and PresCLR hidden; this class never changes either of them.
        /// </summary>
        private Visibility _pressenter = Visibility.Visible;
        private Visibility _presclr = Visibility.Hidden;
        #endregion

        #region Properties
        public int TransmitterOnOff
        {
            // Enable maps to 1 and every other status maps to 0.
            get => App.DT400Setup[(int)eDT400Channels.XMT].ONOFF == eChannelStatus.Enable ? 1 : 0;
            set
            {
                if (value != (App.DT400Setup[(int)eDT400Channels.XMT].ONOFF == eChannelStatus.Enable ? 1 : 0))
                {
                    // Any value other than 1 counts as off. For example, setting 2 while the
                    // transmitter is on writes Setting.TXOnOff false and stores Disable.
                    Setting.TXOnOff = value == 1;
                    App.DT400Setup[(int)eDT400Channels.XMT].ONOFF = value == 1 ? eChannelStatus.Enable : eChannelStatus.Disable;
                    NotifyPropertyChanged();
                }
            }
        }

        public int BusSpeed
        {
            get => (int)App.DT400Setup[(int)eDT400Channels.XMT].BusSpeed;
            set
            {
                if (value != (int)App.DT400Setup[(int)eDT400Channels.XMT].BusSpeed)
                {
                    // Only S100 selects HI and every other speed selects LO. The int is cast
                    // directly to eDT400HBusSpeed, so it must be one of that enum's values.
                    Setting.TXSpeed = (eDT400HBusSpeed)value == eDT400HBusSpeed.S100 ? eFreqMode.HI : eFreqMode.LO;
                    App.DT400Setup[(int)eDT400Channels.XMT].BusSpeed = (eDT400HBusSpeed)value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int Function
        {
            get => (int)App.DT400Setup[(int)eDT400Channels.XMT].Function;
            set
            {
                if (value != (int)App.DT400Setup[(int)eDT400Channels.XMT].Function)
                {
                    App.DT400Setup[(int)eDT400Channels.XMT].Function = (eDT400HXmtFunction)value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int DataFormat
        {
            get => (int)App.DT400Setup[(int)eDT400Channels.XMT].DataFormat;
            set
            {
                if (value != (int)App.DT400Setup[(int)eDT400Channels.XMT].DataFormat)
                {
                    App.DT400Setup[(int)eDT400Channels.XMT].DataFormat = (eDT400HDataFormat)value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int DisplayLineDigit1
        {
            // DisplayLines is split into a tens digit and a units digit; a value of 37 reads as
            // Digit1 3 and Digit2 7.
            get => App.DT400Setup[(int)eDT400Channels.XMT].DisplayLines / 10;
            set
            {
                if (value != App.DT400Setup[(int)eDT400Channels.XMT].DisplayLines / 10)
                {
                    // The current units digit is kept: with 37, setting Digit1 to 5 stores 5 × 10
                    // + 7 = 57.
                    App.DT400Setup[(int)eDT400Channels.XMT].DisplayLines = (byte)(value * 10 + DisplayLineDigit2);
                    NotifyPropertyChanged();
                }
            }
        }

        public int DisplayLineDigit2
        {
            get => App.DT400Setup[(int)eDT400Channels.XMT].DisplayLines % 10;
            set
            {
                if (value != App.DT400Setup[(int)eDT400Channels.XMT].DisplayLines % 10)
                {
                    // The current tens digit is kept: with 57, setting Digit2 to 2 stores 5 × 10 +
                    // 2 = 52.
                    App.DT400Setup[(int)eDT400Channels.XMT].DisplayLines = (byte)(DisplayLineDigit1 * 10 + value);
                    NotifyPropertyChanged();
                }
            }
        }

        public int EquipmentIdDigit1
        {
            // The equipment id is edited one digit at a time, at positions 0, 1 and 2, through
            // GetEquipmentIdDigit and SetEquipmentIdDigit.
            get => App.DT400Setup[(int)eDT400Channels.XMT].GetEquipmentIdDigit(0);
            set
            {
                if (value != App.DT400Setup[(int)eDT400Channels.XMT].GetEquipmentIdDigit(0))
                {
                    App.DT400Setup[(int)eDT400Channels.XMT].SetEquipmentIdDigit(0, value);
                    NotifyPropertyChanged();
                }
            }
        }

        public int EquipmentIdDigit2
        {
            get => App.DT400Setup[(int)eDT400Channels.XMT].GetEquipmentIdDigit(1);
            set
            {
                if (value != App.DT400Setup[(int)eDT400Channels.XMT].GetEquipmentIdDigit(1))
                {
                    App.DT400Setup[(int)eDT400Channels.XMT].SetEquipmentIdDigit(1, value);
                    NotifyPropertyChanged();
                }
            }
        }

        public int EquipmentIdDigit3
        {
            get => App.DT400Setup[(int)eDT400Channels.XMT].GetEquipmentIdDigit(2);
            set
            {
                if (value != App.DT400Setup[(int)eDT400Channels.XMT].GetEquipmentIdDigit(2))
                {
                    App.DT400Setup[(int)eDT400Channels.XMT].SetEquipmentIdDigit(2, value);
                    NotifyPropertyChanged();
                }
            }
        }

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

        #region Methods
        /// <summary>Puts the transmitter setup back to its defaults, the transmitter off.</summary>
        public void Initialize()
        {
            // Going through the setter while the old entry is still in place clears
            // Setting.TXOnOff and notifies the view. If the transmitter is already off, the setter
            // does nothing.
            TransmitterOnOff = 0;
            // The new entry bypasses every setter, so neither Setting nor the view learns of its
            // values without the steps below.
            App.DT400Setup[(int)eDT400Channels.XMT] = new DTSetting();
            // Repeats what the BusSpeed setter would do, bringing Setting.TXSpeed in line with the
            // new entry's default speed.
            Setting.TXSpeed = App.DT400Setup[(int)eDT400Channels.XMT].BusSpeed == eDT400HBusSpeed.S100 ? eFreqMode.HI : eFreqMode.LO;
            foreach (string property in new[] { nameof(BusSpeed), nameof(Function), nameof(DataFormat), nameof(DisplayLineDigit1),
                nameof(DisplayLineDigit2), nameof(EquipmentIdDigit1), nameof(EquipmentIdDigit2), nameof(EquipmentIdDigit3) })
            {
                // Raises a change for each bound property by name so the view rereads the
                // defaults; TransmitterOnOff is left out because it went through its setter above.
                NotifyPropertyChanged(property);
            }
        }
        #endregion

        #region PropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so the setters call this with no
        /// argument.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
