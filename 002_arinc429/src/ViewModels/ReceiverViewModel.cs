/*
 * Backs a receiver view with two collections: a watch list of labels (SelectLabels) that the user
 * edits and that is saved to ReceiverSetting, and a table of received words (Source) that other
 * code fills. Several properties have no field of their own and read and write ReceiverSetting or
 * Setting directly, so anything else bound to those settings sees the same value. RemoveDeadLabels
 * ages the rows in Source, first marking and later dropping rows that are not refreshed in time,
 * and RefreshEngParameter attaches engineering data to a row. Both are static, so callers outside
 * this class can apply them to their own collections. Edits to watch-list rows are forwarded
 * through EventPropertyOnChanged.
 */
using arinc;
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
    /// The Receiver page, and the receiver panel of the Transmitter page: the labels watched and the
    /// words received.
    /// </summary>
    public class ReceiverViewModel : INotifyPropertyChanged
    {
        #region privates
        private bool _enablelabelsdi = false;
        private bool _addingnewlabel = false;
        private Visibility _parametervisibility = Visibility.Hidden;
        private Visibility _equipment = Visibility.Hidden;
        private Visibility _equipmentidvisibility = Visibility.Hidden;
        /// <summary>
        /// Seeded once from ReceiverSetting when the view model is built; later changes stay in
        /// this field and are not written back.
        /// </summary>
        private eChannels _capturelabelsdichannel = ReceiverSetting.CaptureLabelSDIChannel;
        #endregion

        #region Properties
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

        public bool AddingNewlabel
        {
            get => _addingnewlabel;
            set
            {
                if (value != _addingnewlabel)
                {
                    _addingnewlabel = value;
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
            get => ReceiverSetting.EngUnitAlllabels;
            set
            {
                if (value != ReceiverSetting.EngUnitAlllabels)
                {
                    ReceiverSetting.EngUnitAlllabels = value;
                    // The equipment ID field is shown only while engineering units are not applied
                    // to all labels; it is updated only here, when the setting actually changes,
                    // so it keeps its Hidden start until then.
                    EquipmentIDVisibility = value == Visibility.Hidden ? Visibility.Visible : Visibility.Hidden;
                    NotifyPropertyChanged();
                }
            }
        }

        public string EquipmentId
        {
            get => ReceiverSetting.EquipmentId;
            set
            {
                if (value != ReceiverSetting.EquipmentId)
                {
                    ReceiverSetting.EquipmentId = value;
                    NotifyPropertyChanged();
                    // EquipmentDescription is computed from EquipmentId, so bindings to it must be
                    // told to re-read as well.
                    NotifyPropertyChanged(nameof(EquipmentDescription));
                }
            }
        }

        /// <summary>
        /// Recomputed on each read: the ID is passed through DisplayHelpers.GetHexValue and the
        /// result is looked up in App.LEquipments.
        /// </summary>
        public string EquipmentDescription => App.LEquipments.FindEquipment(DisplayHelpers.GetHexValue(EquipmentId)).Description;

        public eFreqMode RX1Speed
        {
            get => Setting.RX1Speed;
            set
            {
                if (value != Setting.RX1Speed)
                {
                    // Writes to the shared Setting store rather than to ReceiverSetting.
                    Setting.RX1Speed = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public eChannels Channel
        {
            get => ReceiverSetting.Channel;
            set
            {
                if (value != ReceiverSetting.Channel)
                {
                    ReceiverSetting.Channel = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public eChannels CaptureLabelSDIChannel
        {
            get => _capturelabelsdichannel;
            set
            {
                if (value != _capturelabelsdichannel)
                {
                    _capturelabelsdichannel = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        /// <summary>The labels to watch, ending with the "[Add new Label]" row; with none, every label is shown.</summary>
        public ObservableCollection<ARINC429> SelectLabels { get; } = new ObservableCollection<ARINC429>();

        /// <summary>The received words, one row per label and channel.</summary>
        public ObservableCollection<ARINC429> Source { get; } = new ObservableCollection<ARINC429>();

        #region Methods
        /// <summary>Fills the watch list from ReceiverSetting.Labels.</summary>
        public async Task LoadSelectLabelsAsync()
        {
            SelectLabels.Clear();
            foreach (ushort label in ReceiverSetting.Labels)
            {
                // D3 pads each stored number to three digits: 5 becomes "005", and 310 stays
                // "310".
                AddSelectLabel(label.ToString("D3"));
            }
            // The placeholder row is added after the stored labels, so after a load the list ends
            // with it.
            AddSelectLabel(NewLabel);
            // Awaiting a completed task adds no delay; the whole method runs synchronously.
            await Task.CompletedTask;
        }

        /// <summary>Keeps the watched labels in ReceiverSetting.Labels.</summary>
        public async Task SaveDataAsync()
        {
            // Only non-empty rows that pass IsOctal are kept, and the && order means IsOctal and
            // ushort.Parse never see an empty label. ushort.Parse reads the octal digits as a
            // decimal number, so "310" is stored as 310 and LoadSelectLabelsAsync turns it back
            // into "310".
            ReceiverSetting.Labels = SelectLabels.Where(row => row.Label.Length > 0 && OctalToStringConverter.IsOctal(row.Label)).Select(row => ushort.Parse(row.Label)).ToList();
            await Task.CompletedTask;
        }

        /// <summary>Once the "[Add new Label]" row has been given a label, a new one follows it.</summary>
        public async Task AddNewSelectLabel()
        {
            // The placeholder is found by the case-sensitive substring "Add", so it counts as
            // present until its text is edited into a real label; only then is a new one appended.
            if (!SelectLabels.Any(row => row.Label.Contains("Add")))
            {
                AddSelectLabel(NewLabel);
            }
            await Task.CompletedTask;
        }

        private void AddSelectLabel(string label)
        {
            ARINC429 row = new ARINC429 { Label = label };
            // Each row's PropertyChanged is forwarded with the row as sender, so one subscriber to
            // EventPropertyOnChanged hears edits from every watch-list row, the placeholder
            // included.
            row.PropertyChanged += (sender, e) => EventPropertyOnChanged?.Invoke(sender, e);
            SelectLabels.Add(row);
        }

        /// <summary>Looks up the engineering parameter of the received row at index.</summary>
        public async Task RefreshEngDataAsync(int index)
        {
            // An index outside Source, such as -1, is ignored without error.
            if (index >= 0 && index < Source.Count)
            {
                RefreshEngParameter(Source[index]);
            }
            await Task.CompletedTask;
        }

        /// <summary>
        /// Sets a row's engineering parameter from the label database, by its label and equipment,
        /// when the product key includes engineering units; without them it has none.
        /// </summary>
        internal static void RefreshEngParameter(ARINC429 row)
        {
            // A row's own Equipment takes precedence; otherwise its EquipmentId is padded to three
            // characters, e.g. "5" to "005", before the lookup.
            Equipment equipment = row.Equipment ?? App.LEquipments.FindEquipment(row.EquipmentId.PadLeft(3, '0'));
            // Without engineering units, or with an empty or non-octal label, EngParameter is set
            // to null; otherwise the label is parsed as in SaveDataAsync and matched with the
            // equipment's Id.
            row.EngParameter = Setting.IsEngUnitsIncluded && row.Label.Length > 0 && OctalToStringConverter.IsOctal(row.Label)
                ? App.LLabels.FindParameter(ushort.Parse(row.Label), equipment.Id) : null;
            // The formatted text is rebuilt in both cases, so a cleared parameter also updates the
            // display.
            row.RefreshFormattedData();
        }

        /// <summary>
        /// Marks the rows not received for ReceiverSetting.MissTime seconds as missed, and removes
        /// those not received for KillTime seconds.
        /// </summary>
        public async Task RemoveDeadLabels()
        {
            RemoveDeadLabels(Source);
            await Task.CompletedTask;
        }

        internal static void RemoveDeadLabels(ObservableCollection<ARINC429> source)
        {
            // One timestamp serves the whole pass, so every row is aged against the same instant,
            // with TimeStamp compared to local time.
            DateTime now = DateTime.Now;
            // ToList copies the rows first, so removing from source inside the loop does not break
            // the enumeration.
            foreach (ARINC429 row in source.ToList())
            {
                double seconds = (now - row.TimeStamp).TotalSeconds;
                // KillTime is tested before MissTime, so a row past both limits is removed rather
                // than marked. With MissTime 5 and KillTime 30, a row last seen 10 s ago is marked
                // Missed and one seen 40 s ago is removed.
                if (seconds > ReceiverSetting.KillTime)
                {
                    // The status is set before removal, so code still holding the row can see that
                    // it was removed.
                    row.RowStatus = eRowStatus.Removed.ToString();
                    source.Remove(row);
                }
                else if (seconds > ReceiverSetting.MissTime)
                {
                    row.RowStatus = eRowStatus.Missed.ToString();
                }
            }
        }

        /// <summary>Empties the received rows.</summary>
        public void Clean()
        {
            // Only the received rows are cleared; the watch list stays.
            Source.Clear();
        }
        #endregion

        #region PropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;
        public event property_onchanged EventPropertyOnChanged;

        /// <summary>
        /// AddNewSelectLabel finds this row by the "Add" it contains, so the text must keep that
        /// word.
        /// </summary>
        private const string NewLabel = "[Add new Label]";

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
