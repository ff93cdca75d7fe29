/*
 * Backs the DT400H receiver screen with bindable text, column header, visibility flags and
 * equipment for each of the RCV1, RCV2 and XMT channels, and one row collection per channel.
 * LoadDataAsync builds the XMT rows from App.XMTARINC429 and SaveDataAsync writes them back there.
 * Between those two calls, each XMT row is subscribed to XMTRow_PropertyChanged: labelling the
 * trailing "..." row appends a new one, and every row change is forwarded through
 * EventPropertyOnChanged. The refresh methods apply the channel's setup format and equipment
 * before ReceiverViewModel computes the engineering value.
 */
using arinc;
using arinc429.Helpers;
using arinc429.Models;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace arinc429.ViewModels.DT400H
{
    /// <summary>
    /// The DT400H receiver view: the RCV1, RCV2 and XMT words, each shown in its channel's data format.
    /// </summary>
    public class DTReceiverViewModel : INotifyPropertyChanged
    {
        #region privates
        /// <summary>
        /// RCV1 display state. The grid and its NDP column start visible, and the engineering,
        /// unit, data and binary data columns start hidden. RCV2 uses the same defaults, and XMT
        /// does too apart from having no NDP flag.
        /// </summary>
        private string _rcv1text = string.Empty;
        private string _rcv1columnheader = string.Empty;
        private Visibility _rcv1visibility = Visibility.Visible;
        private Visibility _rcv1ndpvisibility = Visibility.Visible;
        private Visibility _rcv1gridvisibility = Visibility.Visible;
        private Visibility _rcv1engvisibility = Visibility.Hidden;
        private Visibility _rcv1unitvisibility = Visibility.Hidden;
        private Visibility _rcv1datavisibility = Visibility.Hidden;
        private Visibility _rcv1binarydatavisibility = Visibility.Hidden;
        /// <summary>
        /// Equipment that RCV1_RefreshEngDataAsync hands to RefreshEngData; while it is null,
        /// refreshed rows keep whatever equipment they already carry.
        /// </summary>
        private Equipment _rcv1equipment;
        private string _rcv2text = string.Empty;
        private string _rcv2columnheader = string.Empty;
        private Visibility _rcv2visibility = Visibility.Visible;
        private Visibility _rcv2ndpvisibility = Visibility.Visible;
        private Visibility _rcv2gridvisibility = Visibility.Visible;
        private Visibility _rcv2engvisibility = Visibility.Hidden;
        private Visibility _rcv2unitvisibility = Visibility.Hidden;
        private Visibility _rcv2datavisibility = Visibility.Hidden;
        private Visibility _rcv2binarydatavisibility = Visibility.Hidden;
        private Equipment _rcv2equipment;
        private string _xmttext = string.Empty;
        private string _xmtcolumnheader = string.Empty;
        private Visibility _xmtvisibility = Visibility.Visible;
        private Visibility _xmtgridvisibility = Visibility.Visible;
        private Visibility _xmtengvisibility = Visibility.Hidden;
        private Visibility _xmtunitvisibility = Visibility.Hidden;
        private Visibility _xmtdatavisibility = Visibility.Hidden;
        private Visibility _xmtbinarydatavisibility = Visibility.Hidden;
        private Equipment _xmtequipment;
        private bool _addingnewlabel = false;
        #endregion

        #region Properties
        public string RCV1Text
        {
            get => _rcv1text;
            set
            {
                // The equality check stops a rebind of the same value from raising
                // PropertyChanged; every property in this class follows the same pattern.
                if (value != _rcv1text)
                {
                    _rcv1text = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string RCV1ColumnHeader
        {
            get => _rcv1columnheader;
            set
            {
                if (value != _rcv1columnheader)
                {
                    _rcv1columnheader = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RCV1Visibility
        {
            get => _rcv1visibility;
            set
            {
                if (value != _rcv1visibility)
                {
                    _rcv1visibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RCV1NDPVisibility
        {
            get => _rcv1ndpvisibility;
            set
            {
                if (value != _rcv1ndpvisibility)
                {
                    _rcv1ndpvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RCV1GridVisibility
        {
            get => _rcv1gridvisibility;
            set
            {
                if (value != _rcv1gridvisibility)
                {
                    _rcv1gridvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RCV1EngVisibility
        {
            get => _rcv1engvisibility;
            set
            {
                if (value != _rcv1engvisibility)
                {
                    _rcv1engvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RCV1UnitVisibility
        {
            get => _rcv1unitvisibility;
            set
            {
                if (value != _rcv1unitvisibility)
                {
                    _rcv1unitvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RCV1DataVisibility
        {
            get => _rcv1datavisibility;
            set
            {
                if (value != _rcv1datavisibility)
                {
                    _rcv1datavisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RCV1BinaryDataVisibility
        {
            get => _rcv1binarydatavisibility;
            set
            {
                if (value != _rcv1binarydatavisibility)
                {
                    _rcv1binarydatavisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Only read when RCV1_RefreshEngDataAsync runs, so a new value reaches rows as they are
        /// refreshed, not rows already shown.
        /// </summary>
        public Equipment RCV1Equipment
        {
            get => _rcv1equipment;
            set
            {
                if (value != _rcv1equipment)
                {
                    _rcv1equipment = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string RCV2Text
        {
            get => _rcv2text;
            set
            {
                if (value != _rcv2text)
                {
                    _rcv2text = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string RCV2ColumnHeader
        {
            get => _rcv2columnheader;
            set
            {
                if (value != _rcv2columnheader)
                {
                    _rcv2columnheader = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RCV2Visibility
        {
            get => _rcv2visibility;
            set
            {
                if (value != _rcv2visibility)
                {
                    _rcv2visibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RCV2NDPVisibility
        {
            get => _rcv2ndpvisibility;
            set
            {
                if (value != _rcv2ndpvisibility)
                {
                    _rcv2ndpvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RCV2GridVisibility
        {
            get => _rcv2gridvisibility;
            set
            {
                if (value != _rcv2gridvisibility)
                {
                    _rcv2gridvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RCV2EngVisibility
        {
            get => _rcv2engvisibility;
            set
            {
                if (value != _rcv2engvisibility)
                {
                    _rcv2engvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RCV2UnitVisibility
        {
            get => _rcv2unitvisibility;
            set
            {
                if (value != _rcv2unitvisibility)
                {
                    _rcv2unitvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RCV2DataVisibility
        {
            get => _rcv2datavisibility;
            set
            {
                if (value != _rcv2datavisibility)
                {
                    _rcv2datavisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RCV2BinaryDataVisibility
        {
            get => _rcv2binarydatavisibility;
            set
            {
                if (value != _rcv2binarydatavisibility)
                {
                    _rcv2binarydatavisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Only read when RCV2_RefreshEngDataAsync runs, in the same way as RCV1Equipment.
        /// </summary>
        public Equipment RCV2Equipment
        {
            get => _rcv2equipment;
            set
            {
                if (value != _rcv2equipment)
                {
                    _rcv2equipment = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string XMTText
        {
            get => _xmttext;
            set
            {
                if (value != _xmttext)
                {
                    _xmttext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string XMTColumnHeader
        {
            get => _xmtcolumnheader;
            set
            {
                if (value != _xmtcolumnheader)
                {
                    _xmtcolumnheader = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility XMTVisibility
        {
            get => _xmtvisibility;
            set
            {
                if (value != _xmtvisibility)
                {
                    _xmtvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility XMTGridVisibility
        {
            get => _xmtgridvisibility;
            set
            {
                if (value != _xmtgridvisibility)
                {
                    _xmtgridvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility XMTEngVisibility
        {
            get => _xmtengvisibility;
            set
            {
                if (value != _xmtengvisibility)
                {
                    _xmtengvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility XMTUnitVisibility
        {
            get => _xmtunitvisibility;
            set
            {
                if (value != _xmtunitvisibility)
                {
                    _xmtunitvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility XMTDataVisibility
        {
            get => _xmtdatavisibility;
            set
            {
                if (value != _xmtdatavisibility)
                {
                    _xmtdatavisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility XMTBinaryDataVisibility
        {
            get => _xmtbinarydatavisibility;
            set
            {
                if (value != _xmtbinarydatavisibility)
                {
                    _xmtbinarydatavisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Used by XMT_RefreshEngDataAsync; the EquipmentId of a new "..." row comes from
        /// App.DT400Setup instead, not from this property.
        /// </summary>
        public Equipment XMTEquipment
        {
            get => _xmtequipment;
            set
            {
                if (value != _xmtequipment)
                {
                    _xmtequipment = value;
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
        #endregion

        /// <summary>The words received on RCV1 and RCV2, and the words to transmit ending with the "..." row.</summary>
        public ObservableCollection<ARINC429> RCV1Source { get; } = new ObservableCollection<ARINC429>();
        public ObservableCollection<ARINC429> RCV2Source { get; } = new ObservableCollection<ARINC429>();
        /// <summary>
        /// Rows get the change handler only when added through AddXMTRow; a row added to this
        /// collection directly would never produce a new "..." row or forward its changes.
        /// </summary>
        public ObservableCollection<ARINC429> XMTSource { get; } = new ObservableCollection<ARINC429>();

        #region Methods
        /// <summary>Fills the XMT rows from App.XMTARINC429 in the XMT data format, with the "..." row last.</summary>
        public async Task LoadDataAsync()
        {
            // Clearing first lets the method run again without duplicating rows.
            XMTSource.Clear();
            // Rows whose label fails the octal check are left off the screen, but they stay in
            // App.XMTARINC429 until SaveDataAsync replaces that list.
            foreach (ARINC429 row in App.XMTARINC429.Where(row => OctalToStringConverter.IsOctal(row.Label)))
            {
                AddXMTRow(row);
            }
            // The placeholder goes after all stored rows, so it is the last row and the one filled
            // in to add a label.
            AddXMTRow(NewXMTRow());
            // Nothing real is awaited: the method completes synchronously, and the await only fits
            // it to the async Task signature, as in the other async methods here.
            await Task.CompletedTask;
        }

        /// <summary>Keeps the XMT rows in App.XMTARINC429.</summary>
        public async Task SaveDataAsync()
        {
            // The rows outlive the screen in App.XMTARINC429; the screen's handler does not.
            foreach (ARINC429 row in XMTSource) row.PropertyChanged -= XMTRow_PropertyChanged;
            // Applies the same octal filter as LoadDataAsync, so the stored list holds the rows a
            // later load shows. ToList makes a new list, but the row objects are the same ones.
            // Since the handlers are now detached, row edits after this point are no longer
            // forwarded until LoadDataAsync runs again.
            App.XMTARINC429 = XMTSource.Where(row => OctalToStringConverter.IsOctal(row.Label)).ToList();
            await Task.CompletedTask;
        }

        /// <summary>
        /// Label "..." and channel "1" are fixed. The equipment id is read from the XMT entry of
        /// App.DT400Setup when the row is created.
        /// </summary>
        private static ARINC429 NewXMTRow() => new ARINC429 { Label = NewLabel, Channel = "1", EquipmentId = App.DT400Setup[(int)eDT400Channels.XMT].EquipmentId };

        private void AddXMTRow(ARINC429 row)
        {
            // The format is applied before the handler is attached, so this DataFormat change and
            // refresh are neither forwarded through EventPropertyOnChanged nor seen by
            // TakeQueueIndex.
            ShowXMTFormat(row);
            row.PropertyChanged += XMTRow_PropertyChanged;
            // Added last, so the row already shows the XMT format when the view first sees it.
            XMTSource.Add(row);
        }

        /// <summary>Shows every XMT row, its text too, in the XMT data format as it changes.</summary>
        public void RefreshXMTFormat()
        {
            // Unlike XMT_RefreshEngDataAsync, this covers every row including the "..." row and
            // leaves equipment alone. The rows are subscribed by now, so any change notification
            // they raise here passes through XMTRow_PropertyChanged.
            foreach (ARINC429 row in XMTSource) ShowXMTFormat(row);
        }

        private static void ShowXMTFormat(ARINC429 row)
        {
            // The XMT channel's setup format, passed through Enumeratives.GetDataFormat, goes to
            // every XMT row alike.
            row.DataFormat = Enumeratives.GetDataFormat(App.DT400Setup[(int)eDT400Channels.XMT].DataFormat);
            // Called after DataFormat is set, so the refreshed text follows the new format.
            row.RefreshFormattedData();
        }

        /// <summary>
        /// Hands every change of an XMT row on to the view. When the "..." row is given a label, it
        /// takes the next free queue index of its channel and a new "..." row follows it.
        /// </summary>
        private void XMTRow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // TakeQueueIndex receives the whole list, the changed row, the property name and the
            // placeholder label. A true result means the placeholder has just become a real row,
            // so a new "..." row is appended after it.
            if (TransmitterViewModel.TakeQueueIndex(XMTSource, (ARINC429)sender, e.PropertyName, NewLabel))
            {
                // The new row is added before the change is forwarded, so listeners on
                // EventPropertyOnChanged already find it in XMTSource.
                AddXMTRow(NewXMTRow());
            }
            // Every change reaches the listener with the row itself as sender, including the
            // change that created a new row.
            EventPropertyOnChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// The index is matched against each row's Index value rather than a list position, unlike
        /// the RCV methods. Several rows can match, and rows whose label fails the octal check are
        /// skipped.
        /// </summary>
        public async Task XMT_RefreshEngDataAsync(short index)
        {
            // ToList copies the matches first. RefreshEngData changes subscribed rows, and their
            // handler may add a row to XMTSource, which would break enumeration of the live
            // collection.
            foreach (ARINC429 row in XMTSource.Where(r => r.Index == index && OctalToStringConverter.IsOctal(r.Label)).ToList())
            {
                RefreshEngData(row, eDT400Channels.XMT, XMTEquipment);
            }
            await Task.CompletedTask;
        }

        public async Task RCV1_RefreshEngDataAsync(int index)
        {
            // A negative or out-of-range position does nothing instead of throwing; the index here
            // is a list position.
            if (index >= 0 && index < RCV1Source.Count) RefreshEngData(RCV1Source[index], eDT400Channels.RCV1, RCV1Equipment);
            await Task.CompletedTask;
        }

        public async Task RCV2_RefreshEngDataAsync(int index)
        {
            // Same position check as RCV1, applied to RCV2Source.
            if (index >= 0 && index < RCV2Source.Count) RefreshEngData(RCV2Source[index], eDT400Channels.RCV2, RCV2Equipment);
            await Task.CompletedTask;
        }

        /// <summary>Shows a row in its channel's data format, with the parameter of the channel's equipment.</summary>
        private static void RefreshEngData(ARINC429 row, eDT400Channels channel, Equipment equipment)
        {
            // Format and equipment are set before ReceiverViewModel.RefreshEngParameter runs, so
            // that call sees the channel's current setup.
            row.DataFormat = Enumeratives.GetDataFormat(App.DT400Setup[(int)channel].DataFormat);
            // A null equipment leaves the row's own equipment in place rather than clearing it.
            if (equipment != null) row.Equipment = equipment;
            ReceiverViewModel.RefreshEngParameter(row);
        }

        /// <summary>Marks and removes the received rows no longer received, as the Receiver page does.</summary>
        public async Task RemoveDeadLabels()
        {
            // Both receive lists go through the same routine one after the other; XMTSource is not
            // touched.
            ReceiverViewModel.RemoveDeadLabels(RCV1Source);
            ReceiverViewModel.RemoveDeadLabels(RCV2Source);
            await Task.CompletedTask;
        }
        #endregion

        #region PropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Carries each XMT row change, with the row as sender; PropertyChanged is only for this
        /// view model's own properties.
        /// </summary>
        public event property_onchanged EventPropertyOnChanged;

        /// <summary>
        /// Label that marks the placeholder row; it is used both to create the row and by
        /// TakeQueueIndex to recognise it.
        /// </summary>
        private const string NewLabel = "...";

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
