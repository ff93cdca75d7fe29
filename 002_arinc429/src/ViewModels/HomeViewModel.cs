using arinc429.Helpers;
using FTD2XX_NET;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace arinc429.ViewModels
{
    public class HomeViewModel : INotifyPropertyChanged
    {
        #region Fields

        private Windows.Devices.Bluetooth.BluetoothLEDevice _bluetoothLeDevice;
        
        /// <summary>
        /// Connect and disconnect start disabled, while ConnectionEnable starts true.
        /// </summary>
        private bool _connectenabled;
        private bool _disconnectenabled;
        private bool _seriallistviewenabled;

        private bool _listviewenabled = true;
        private bool _connectionenabled = true;

        /// <summary>
        /// Left at the enum default, which is Visibility.Visible. The page therefore starts with
        /// the Bluetooth list shown and enabled and the serial list hidden and disabled, matching
        /// the initial values of the enabled flags.
        /// </summary>
        private Visibility _blelistviewvisibility;
        private Visibility _seriallistviewvisibility = Visibility.Hidden;

        #endregion

        #region Propeties


        /// <summary>
        /// List of Unknown Devices connected to the system. These devices might not be
        /// paired.
        /// </summary>
        public List<Windows.Devices.Enumeration.DeviceInformation> UnknownDevices =
            new List<Windows.Devices.Enumeration.DeviceInformation>();

        public event Observable_OnCollectionChanged EventObservableOnCollectionChanged;

        /// <summary>
        /// Get/Set the current <see cref="Windows.Devices.Bluetooth.BluetoothLEDevice"/> that
        /// has been selected.
        /// </summary>
        public Windows.Devices.Bluetooth.BluetoothLEDevice BluetoothLEDevice
        {
            get => _bluetoothLeDevice;
            // No change notification is raised here, so bindings on BluetoothLEDevice do not
            // refresh when the selection changes.
            set => _bluetoothLeDevice = value;
        }
        /// <summary>
        /// Contains the known list of DeviceInformation paired with the System
        /// </summary>
        public ObservableCollection<BluetoothLEDeviceDisplay> BLEKnownDevices
        {
            // The collection lives on App, not in this instance, so every HomeViewModel reads the
            // same list. Replacing it raises PropertyChanged only for this instance's listeners.
            get => App.KnownDevices;
            set
            {
                App.KnownDevices = value;
                NotifyPropertyChanged();
            }
        }//========================================================================

        /// <summary>
        /// Bound property between the <see cref="HomeShared.SerialListView"/>
        /// and the page.xaml ui.
        /// </summary>
        public ObservableCollection<SerialDeviceDisplay> SerialKnownDevices
        {
            get => App.KnownSerialDevices;
            set
            {
                App.KnownSerialDevices = value;
                NotifyPropertyChanged();
            }
        }//=========================================================================

        /// <summary>
        /// Basically an enable/disable field for <see cref="Button"/> ConnectToDevice
        /// </summary>
        public bool ConnectionEnable
        {
            get => _connectionenabled;
            set
            {
                // The equality guard suppresses redundant notifications, so re-assigning the
                // current value never triggers a binding refresh.
                if (value != _connectionenabled)
                {
                    _connectionenabled = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Basically an enable/disable field for <see cref="Button"/> ConnectToDevice
        /// </summary>
        public bool ConnectEnable
        {
            get => _connectenabled;
            set
            {
                if (value != _connectenabled)
                {
                    _connectenabled = value;
                    NotifyPropertyChanged();
                }
            }
        }//============================================================================

        /// <summary>
        /// Basically an enable/disable field for <see cref="Button"/> DisconnectToDevice
        /// </summary>
        public bool DisconnectEnable
        {
            get => _disconnectenabled;
            set
            {
                if (value != _disconnectenabled)
                {
                    _disconnectenabled = value;
                    NotifyPropertyChanged();
                }
            }
        }//===============================================================================

        public object ResultsListView { get; private set; }

        /// <summary>
        /// This field enables/disables the <see cref="Pages.HomeShared.ResultList"/> 
        /// Listview. If RadioButton<see cref="HomeShared.RadioBLE"/> is clicked
        /// this field will be true.
        /// </summary>
        public bool ListViewEnable
        {
            get => _listviewenabled;
            set
            {
                if (value != _listviewenabled)
                {
                    _listviewenabled = value;
                    NotifyPropertyChanged();
                }
            }
        }//=================================================================================

        /// <summary>
        /// Bound Property between <see cref="Pages.HomeShared.ResultList"/> 
        /// Listview. If RadioButton<see cref="HomeShared.RadioBLE"/> is clicked
        /// this will field will be visible.
        /// </summary>
        public Visibility BLEListViewVisible
        {
            get => _blelistviewvisibility;
            set
            {
                if (value != _blelistviewvisibility)
                {
                    _blelistviewvisibility = value;
                    // Writes the backing field directly rather than going through ListViewEnable,
                    // so the enabled flag always follows visibility: only Visible enables the
                    // list, while Hidden and Collapsed both disable it. Because the setter's
                    // equality check is skipped, ListViewEnable is notified on every visibility
                    // change, even when its value stays the same.
                    _listviewenabled = _blelistviewvisibility == Visibility.Visible;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(ListViewEnable));

                }
            }
        }//=====================================================================================================

        /// <summary>
        /// This field enables/disables the <see cref="Pages.HomeShared.SerialListView"/> 
        /// Listview. If RadioButton<see cref="HomeShared.RadioFTDI"/> is clicked
        /// this field will be true.
        /// </summary>
        public bool SerialListViewEnable
        {
            get => _seriallistviewenabled;
            set
            {
                if (value != _seriallistviewenabled)
                {
                    _seriallistviewenabled = value;
                    NotifyPropertyChanged();
                }
            }
        }//====================================================================================

        /// <summary>
        /// Bound Property between <see cref="Pages.HomeShared.SerialListView"/> 
        /// Listview. If RadioButton<see cref="HomeShared.RadioFTDI"/> is clicked
        /// this property will be visible.
        /// </summary>
        public Visibility SerialListViewVisible
        {
            get => _seriallistviewvisibility;
            set
            {
                if (value != _seriallistviewvisibility)
                {
                    _seriallistviewvisibility = value;
                    // Same coupling for the serial list. It is enabled only while Visible, and
                    // SerialListViewEnable is notified explicitly because its own setter is
                    // bypassed.
                    _seriallistviewenabled = _seriallistviewvisibility == Visibility.Visible;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(SerialListViewEnable));
                }
            }
        }//=================================================================================================
        #endregion


        #region Observable_code

        /// <summary>
        /// Forwards collection changes to <see cref="EventObservableOnCollectionChanged"/>.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The sender and arguments pass through unchanged. With no subscribers, nothing
            // happens.
            EventObservableOnCollectionChanged?.Invoke(sender, e);

        }
        #endregion
        public HomeViewModel() : base()
        {

        }

        #region INotifyPropertyChanged code
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name. Notifying a different property,
        /// as the visibility setters do, needs the name passed explicitly.
        /// </summary>
        private void NotifyPropertyChanged(
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // The null-conditional reads the handler once, so an unsubscription between the check
            // and the call cannot cause a null dereference.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }

}//end of Namespace
