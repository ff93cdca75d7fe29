using arinc429.Helpers;
using arinc429.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace arinc429.ViewModels
{
    /// <summary>
    /// The Transmitter page: the words queued to the device, the channel speeds and enables, and the
    /// receiver panel.
    /// </summary>
    public class TransmitterViewModel : INotifyPropertyChanged
    {
        #region privates
        private string _equipmentdescription = string.Empty;
        private Visibility _equipmentidvisibility = Visibility.Hidden;
        private Visibility _parametervisibility = Visibility.Hidden;
        private Visibility _equipment = Visibility.Hidden;
        private bool _loadenable = false;
        private bool _saveenable = false;
        private Visibility _startsimulationvisibility = Visibility.Hidden;
        private Visibility _stopsimulationvisibility = Visibility.Hidden;
        private Visibility _receivervisibility = Visibility.Hidden;
        private bool _enablelabelsdi = false;
        #endregion

        #region Properties
        public string EquipmentDescription
        {
            get => _equipmentdescription;
            set
            {
                if (value != _equipmentdescription)
                {
                    _equipmentdescription = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string EquipmentId
        {
            get => TransmitterSetting.EquipmentId;
            set
            {
                if (value != TransmitterSetting.EquipmentId)
                {
                    TransmitterSetting.EquipmentId = value;
                    EquipmentDescription = App.LEquipments.FindEquipment(DisplayHelpers.GetHexValue(value)).Description;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility EquipmentIDVisibility
        {
            get => _equipmentidvisibility;
            set
            {
                if (value != _equipmentidvisibility)
                {
                    _equipmentidvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility EngAllLabels
        {
            get => TransmitterSetting.EngUnitAlllabels;
            set
            {
                if (value != TransmitterSetting.EngUnitAlllabels)
                {
                    TransmitterSetting.EngUnitAlllabels = value;
                    EquipmentIDVisibility = value == Visibility.Hidden ? Visibility.Visible : Visibility.Hidden;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ParameterVisibility
        {
            get => _parametervisibility;
            set
            {
                if (value != _parametervisibility)
                {
                    _parametervisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility Equipment
        {
            get => _equipment;
            set
            {
                if (value != _equipment)
                {
                    _equipment = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool LoadEnable
        {
            get => _loadenable;
            set
            {
                if (value != _loadenable)
                {
                    _loadenable = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool SaveEnable
        {
            get => _saveenable;
            set
            {
                if (value != _saveenable)
                {
                    _saveenable = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility StartSimulationVisibility
        {
            get => _startsimulationvisibility;
            set
            {
                if (value != _startsimulationvisibility)
                {
                    _startsimulationvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility StopSimulationVisibility
        {
            get => _stopsimulationvisibility;
            set
            {
                if (value != _stopsimulationvisibility)
                {
                    _stopsimulationvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int DataFormat
        {
            get => TransmitterSetting.DataFormat;
            set
            {
                if (value != TransmitterSetting.DataFormat)
                {
                    TransmitterSetting.DataFormat = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool XMT429Enable
        {
            get => Setting.TXOnOff;
            set
            {
                if (value != Setting.TXOnOff)
                {
                    Setting.TXOnOff = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public eFreqMode TXSpeed
        {
            get => Setting.TXSpeed;
            set
            {
                if (value != Setting.TXSpeed)
                {
                    Setting.TXSpeed = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool XMT2429Enable
        {
            get => Setting.TX2OnOff;
            set
            {
                if (value != Setting.TX2OnOff)
                {
                    Setting.TX2OnOff = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public eFreqMode TX2Speed
        {
            get => Setting.TX2Speed;
            set
            {
                if (value != Setting.TX2Speed)
                {
                    Setting.TX2Speed = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ReceiverVisibility
        {
            get => _receivervisibility;
            set
            {
                if (value != _receivervisibility)
                {
                    _receivervisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool EnableLabelSDI
        {
            get => _enablelabelsdi;
            set
            {
                if (value != _enablelabelsdi)
                {
                    _enablelabelsdi = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        /// <summary>The receiver panel of the page.</summary>
        public ReceiverViewModel RxViewModel { get; } = new ReceiverViewModel();

        /// <summary>The words to transmit, ending with the "[Add new Label]" row.</summary>
        public ObservableCollection<ARINC429> Source { get; } = new ObservableCollection<ARINC429>();

        #region Methods
        /// <summary>Fills the grid from App.XMTARINC429, with the "[Add new Label]" row last.</summary>
        public async Task LoadDataAsync()
        {
            Source.Clear();
            foreach (ARINC429 row in App.XMTARINC429.Where(row => !row.Label.Contains("Add")))
            {
                // A row read from a file is given its parameter as a row typed in is.
                ReceiverViewModel.RefreshEngParameter(row);
                AddRow(row);
            }
            AddRow(NewRow());
            await Task.CompletedTask;
        }

        /// <summary>Keeps the grid's rows in App.XMTARINC429, which stopping the transmission goes through.</summary>
        public async Task SaveDataAsync()
        {
            App.XMTARINC429 = Source.ToList();
            await Task.CompletedTask;
        }

        private static ARINC429 NewRow()
        {
            return new ARINC429 { Label = NewLabel, SDI = "00", SSM = "00", Parity = "1", Rate = "100", Channel = "1", EquipmentId = DisplayHelpers.GetHexValue(TransmitterSetting.EquipmentId) };
        }

        private void AddRow(ARINC429 row)
        {
            row.PropertyChanged += Row_PropertyChanged;
            Source.Add(row);
        }

        /// <summary>
        /// Hands every change of a row on to the page. When the "[Add new Label]" row is given a
        /// label, it takes the next free queue index of its channel and a new "[Add new Label]" row
        /// follows it.
        /// </summary>
        private void Row_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (TakeQueueIndex(Source, (ARINC429)sender, e.PropertyName, "Add"))
            {
                AddRow(NewRow());
            }
            EventPropertyOnChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// When a change gives the placeholder row of rows a label on a channel that the unit has
        /// ("1", "2"), the row takes the next free queue index of that channel; true when no
        /// placeholder is left, so a new one must follow. The DT400H XMT rows go through it too.
        /// </summary>
        internal static bool TakeQueueIndex(Collection<ARINC429> rows, ARINC429 row, string propertyname, string newlabel)
        {
            if ((propertyname != nameof(ARINC429.Label) && propertyname != nameof(ARINC429.Channel)) || row.Index >= 0
                || (row.Channel != "1" && row.Channel != "2") || !OctalToStringConverter.IsOctal(row.Label))
                return false;
            row.Index = GetChannelNextIndex(rows, row.Channel, row.Id);
            row.PreviousChannel = row.Channel;
            return !rows.Any(r => r.Label.Contains(newlabel));
        }

        /// <summary>The lowest queue index of a channel that no other row uses.</summary>
        public short GetChannelNextIndex(string channel, int id) => GetChannelNextIndex(Source, channel, id);

        private static short GetChannelNextIndex(Collection<ARINC429> rows, string channel, int id)
        {
            short index = 0;
            while (rows.Any(row => row.Id != id && row.Channel == channel && row.Index == index))
            {
                index++;
            }
            return index;
        }

        /// <summary>Gives the row id its queue index on channel, and returns the index.</summary>
        public short UpdateChannelIndex(int id, short index, string channel)
        {
            ARINC429 row = Source.FirstOrDefault(r => r.Id == id);
            if (row != null)
            {
                row.Index = index;
            }
            return index;
        }

        public async Task UpdateChannelIndexAsync(int id, short index, string channel)
        {
            UpdateChannelIndex(id, index, channel);
            await Task.CompletedTask;
        }

        /// <summary>Looks up the engineering parameter of the rows at queue index.</summary>
        public async Task RefreshEngDataAsync(short index)
        {
            foreach (ARINC429 row in Source.Where(r => r.Index == index && !r.Label.Contains("Add")).ToList())
            {
                // The spinner's id is the rows' own only while it is the one shown ("By label").
                if (EngAllLabels == Visibility.Hidden)
                {
                    row.EquipmentId = DisplayHelpers.GetHexValue(EquipmentId);
                }
                ReceiverViewModel.RefreshEngParameter(row);
            }
            await Task.CompletedTask;
        }

        /// <summary>Sets the engineering value of the rows of a label and queues it to the device.</summary>
        public async Task UpdateDataAsync(string label, string value)
        {
            foreach (ARINC429 row in Source.Where(r => r.Label == label).ToList())
            {
                row.EngData = value;
                // The page queues a changed row only when it is not looped, so a looped row's
                // value is sent here.
                if (row.IsLoop)
                {
                    ushort.TryParse(row.Rate, out ushort rate);
                    await App.DevAccess.WriteAsync(Message.SendQueue429(row.Channel, (byte)row.Index, row.GetArinc429(), rate));
                    row.Transmitting = true;
                }
            }
        }

        /// <summary>Shows or hides the receiver panel.</summary>
        public void ShowReceiver()
        {
            ReceiverVisibility = ReceiverVisibility == Visibility.Hidden ? Visibility.Visible : Visibility.Hidden;
            TransmitterSetting.ShowingReceiver = ReceiverVisibility == Visibility.Visible;
        }
        #endregion

        #region PropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;
        public event property_onchanged EventPropertyOnChanged;

        private const string NewLabel = "[Add new Label]";

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
