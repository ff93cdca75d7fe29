/*
 * Runs the device-selection page: it discovers either Bluetooth LE or USB serial devices with a
 * Windows DeviceWatcher, keeps matching ones in the app-wide known-device lists, and connects to
 * the chosen one. App.DevAccess.Connection is shared state that nearly every handler switches on,
 * so watchers are torn down before the link type changes and rebuilt after it. After a link opens,
 * a handshake reads versions, mode and FPGA memory, then writes pulse tables and output modes, and
 * copies the results into the main window's view model. Disconnecting resets that view-model
 * state.
 */
using arinc429.Helpers;
using arinc429.Models;
using arinc429.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Windows.ApplicationModel;
using Windows.Devices.Bluetooth.Advertisement;
using Windows.Devices.Enumeration;
using Windows.Devices.SerialCommunication;
using Windows.Security.Cryptography;
using Windows.UI.Core;

namespace arinc429
{
    public partial class HomePage : Page
    {
        /// <summary>
        /// OnDeviceAdded checks this against DeviceInformation.Name and DEVICE_PREFIX against
        /// DeviceInformation.Id, and a device is listed if either matches.
        /// </summary>
        private readonly string DEVICE_NAME = "DataX-100";
        private readonly string DEVICE_PREFIX = "ATG2021";

        /// <summary>
        /// Set to true by OnDeviceEnumerationComplete and back to false whenever watchers start or
        /// the watcher map is found empty, so it is true only after the current watcher has
        /// finished its first pass.
        /// </summary>
        private bool isAllDevicesEnumerated = false;
        /// <summary>
        /// Maps each live watcher to the selector it was created with, so OnDeviceAdded can hand
        /// the right selector to the display object. It stays null until DoDeviceWatcher first
        /// runs, which is why UnsubcribeDeviceWatcher checks for null.
        /// </summary>
        private Dictionary<DeviceWatcher, string> mapDeviceWatchersToDeviceSelector;
        /// <summary>
        /// Holds the most recently created watcher; OnDeviceUpdated compares the sender against it
        /// to drop updates from a watcher that has been replaced.
        /// </summary>
        private DeviceWatcher deviceWatcher = null;
        private bool watchersSuspended = false;
        private bool watchersStarted;

        private EventHandler<Windows.ApplicationModel.SuspendingEventArgs> appSuspendEventHandler;
        private EventHandler<Object> appResumeEventHandler;
        private BluetoothLEAdvertisementWatcher watcher;

        /// <summary>
        /// The page binds to this view model; its enable and visibility flags drive the buttons and
        /// the two device lists.
        /// </summary>
        HomeViewModel viewmodel = new HomeViewModel();


        /// <summary>
        /// Captured once when the page is constructed, so every notification, page lock and version
        /// field goes to the window that was current at that moment.
        /// </summary>
        MainWindow rootPage = MainWindow.Current;

        /// <summary>
        /// The view model must be the DataContext before the XAML bindings resolve, so it is
        /// assigned right after InitializeComponent.
        /// </summary>
        public HomePage()
        {
            InitializeComponent();
            DataContext = viewmodel;
            viewmodel.EventObservableOnCollectionChanged += HandleEventObservableOnCollectionChanged;
        }
        /// <summary>
        /// Restores the earlier selection when the page is shown again, then checks the radio
        /// button for the stored link type. Setting IsChecked is what starts device watching
        /// through the Checked handler when that button was not already checked.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            App.DevAccess.PageHeader = rootPage.PageHeader.Text;

            switch (App.DevAccess.Connection)
            {
                case eConnection.BLE:
                    if (ResultsListView.Items.Count > 0 && App.BLEDeviceSelected != null)
                    {
                        // FirstOrDefault finds the listed entry whose Id matches the remembered
                        // device; IndexOf of that entry gives its row, and the guard below skips
                        // the selection when no row matched.
                        var item = App.KnownDevices.IndexOf((App.KnownDevices.FirstOrDefault(d => d.Id == App.BLEDeviceSelected.Id)));
                        if (item >= 0) { ResultsListView.SelectedIndex = item; }
                        ResultsListView.Focus();
                    }
                    rdBluetooth.IsChecked = true;
                    break;
                case eConnection.SerialPort:
                    if (SerialResultsListView.Items.Count > 0 && App.SerialDeviceSelected !=null)
                    {
                        var item = App.KnownSerialDevices.IndexOf(App.KnownSerialDevices.FirstOrDefault(d => d.Id == App.SerialDeviceSelected.Id)); 
                        if (item >= 0) { SerialResultsListView.SelectedIndex = item; }
                        SerialResultsListView.Focus();
                    }
                    rdUSBSerial.IsChecked = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Stops watching when the user leaves the page, and reports an error when neither the BLE
        /// nor the serial link is connected.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            UnsubcribeDeviceWatcher();

            if (!App.DevAccess.BLEDevice.IsDeviceConnected && !App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                rootPage.NotifyUser($"No device is currently selected", NotifyType.ErrorMessage);
            }
        }

        void HandleEventObservableOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var value = e.NewItems;
        }

        /// <summary>
        /// Switches to BLE discovery. Old watchers are unsubscribed before the new one starts,
        /// because OnDeviceAdded routes devices by the current Connection value, and a
        /// still-running serial watcher would otherwise add entries to the BLE list.
        /// </summary>
        private void rdBluetooth_Checked(object sender, RoutedEventArgs e)
        {
            viewmodel.UnknownDevices.Clear();
            rootPage.NotifyUser(string.Empty, NotifyType.StatusMessage);
            // Inside a Checked handler IsChecked is true, so this resolves to BLE; the SerialPort
            // branch would apply only if the handler were called for an unchecked button.
            App.DevAccess.Connection = (((bool)((RadioButton)sender).IsChecked == true)) ? eConnection.BLE : eConnection.SerialPort;
            UnsubcribeDeviceWatcher();
            // Only a click the user made with the mouse over the button clears the known devices
            // and resets the device object; a programmatic check from Page_Loaded keeps the list
            // and selection made on an earlier visit.
            if (((RadioButton)sender).IsMouseOver)
            {
                ClearDeviceEntries();
            }
            DoDeviceWatcher();
        }

        /// <summary>
        /// Mirror of rdBluetooth_Checked for the serial link, with the same order of unsubscribing,
        /// optional clearing and restarting the watcher.
        /// </summary>
        private void rdUSBSerial_Checked(object sender, RoutedEventArgs e)
        {
            viewmodel.UnknownDevices.Clear();
            rootPage.NotifyUser(string.Empty, NotifyType.StatusMessage);
            App.DevAccess.Connection = (((bool)((RadioButton)sender).IsChecked == true)) ? eConnection.SerialPort : eConnection.BLE;
            UnsubcribeDeviceWatcher();
            if (((RadioButton)sender).IsMouseOver)
            {
                ClearDeviceEntries();
            }
            DoDeviceWatcher();
        }

        /// <summary>
        /// Puts the page into connected (false) or disconnected (true) state. Disconnect is always
        /// the opposite of Connect, and only the list belonging to the checked radio button is
        /// enabled or disabled. The null checks let this run before both radio-button fields have
        /// been assigned.
        /// </summary>
        public void UpdateConnectDisconnectButtonsAndList(bool enableConnectButton)
        {
            viewmodel.ConnectEnable = enableConnectButton;
            viewmodel.DisconnectEnable = !viewmodel.ConnectEnable;
            viewmodel.ConnectionEnable = viewmodel.ConnectEnable;
            if (rdBluetooth != null) 
            { 
                if (rdBluetooth.IsChecked == true) { viewmodel.ListViewEnable = viewmodel.ConnectEnable; }
            }
            if (rdUSBSerial != null)
            {
                if (rdUSBSerial.IsChecked == true) { viewmodel.SerialListViewEnable = viewmodel.ConnectEnable; }
            }
        }

        /// <summary>
        /// ACKMode is cleared before the request so that IsGetModedAsync waits for a reply to this
        /// request and not one left from an earlier exchange.
        /// </summary>
        async Task<bool> GetSettings()
        {
            Setting.ACKMode = false;
            await App.DevAccess.WriteAsync(Message.GetMode());
            return await Setting.IsGetModedAsync();
        }

        /// <summary>
        /// On a reply, the hardware and firmware versions are copied to the main view model; the
        /// programming view is shown only when the link is serial. Returns whether the reply
        /// arrived.
        /// </summary>
        async Task<bool> GetVersions()
        {
            Setting.ACKMode = false;
            await App.DevAccess.WriteAsync(Message.GetVersion());
            bool isgettedversions = await Setting.IsGetVersionsAsync();
            if (isgettedversions)
            {
                rootPage.ViewModel.HardwareVersion = Setting.HardwareVersion;
                rootPage.ViewModel.FirmwareVersion = Setting.FirmwareVersion;
                if (App.DevAccess.Connection == eConnection.SerialPort)
                { rootPage.ViewModel.ProgrammingVisible = Visibility.Visible; }
            }
            return isgettedversions;
        }

        /// <summary>
        /// Requests one FPGA memory word. The address is packed into three bytes: bit 16 goes into
        /// the low bit of byte 1, then bits 8 to 15 and bits 0 to 7. For example, 0x1ABCD gives
        /// byte 1 = 128|1 = 129, byte 2 = 0xAB and byte 3 = 0xCD; bytes 4 to 7 stay zero.
        /// </summary>
        async Task<bool> ReadFPGAMemAddress(int address)
        {
            byte[] msg = new byte[8];

            // Both acknowledgement fields are reset before the write so that the wait below can
            // only be satisfied by the reply to this request.
            Setting.ACKFPGAMemory = false;
            Setting.ACKFPGACommand = 0 ;
            msg[0] = 31;
            msg[1] = 128;
            msg[1] |= (byte)((address >> 16) & 0x001);
            msg[2] = (byte)(address >> 8);
            msg[3] = (byte)address;
            await App.DevAccess.WriteAsync(msg);
            return await Setting.WasFPGAMemoryAddressReceived(128);
        }

        /// <summary>
        /// Resets the FPGA memory state on the device, then reads every address listed in
        /// eFPGAMapMemory in enum order. Setting.FPGAMemory is indexed by the enum value, so the
        /// array must be longer than the largest value.
        /// </summary>
        async Task<bool> ReadFPGAMemory()
        {
            bool okreading = false;

            Setting.ACKMode = false;
            await App.DevAccess.WriteAsync(Message.SetFPGAMemory(eFPGAMemoryFunction.ResetUFMCFM, new byte[6]));
            // Blocks the calling thread for 100 ms between the reset command and the first read.
            Thread.Sleep(100);
            foreach (eFPGAMapMemory eMem in Enum.GetValues(typeof(eFPGAMapMemory)))
            {
                // Each slot gets a fresh FPGAMem built with -1 before its address is requested, so
                // a slot whose reply never comes holds that fresh entry and not data from an
                // earlier link.
                Setting.FPGAMemory[(int)eMem] = new FPGAMem(-1, (int)eMem);
                // The results are ORed together, so the method returns true if at least one
                // address answered, and false only when every read failed.
                okreading |= await ReadFPGAMemAddress((int)eMem);
            }

            return okreading;
        }

        /// <summary>
        /// Callers await this sequence before checking IsPulseDefinitionCompletedAsync. Any
        /// exception here is passed on to the caller.
        /// </summary>
        private async Task InitializeDevice()
        {
            int serial = 0;
            // A new link starts with nothing left of the last one: no buffered bytes, and no pulse
            // acknowledgement that the wait after this call could take for this link's.
            App.DevAccess.ClearBuffer();
            Setting.ACKHighLevel = false;
            Setting.ACKLowLevel = false;

            switch (App.DevAccess.Connection)
            {
                case eConnection.BLE:
                    await App.DevAccess.SubscribeNotifyCharacteristic();
                    // The BLE link sets bit-bang mode 0 on the serial device object; the serial
                    // connect path sets mode 1 before calling this method.
                    App.DevAccess.SerialDevice.SetBitBang(0);
                    break;
                case eConnection.SerialPort:
                    break;
                default:
                    break;
            }

            // The results of these three exchanges are not checked, and the sequence continues
            // whichever of them fails. The product key and simulation flag are read from Setting
            // only after all three have finished.
            await GetVersions();
            await GetSettings();
            await ReadFPGAMemory();

            rootPage.ViewModel.ProductKey = Setting.ProductKey;
            rootPage.ViewModel.SimulationVisible = (Setting.IsSimulationIncluded) ? Visibility.Visible : Visibility.Hidden;
            rootPage.ViewModel.ProductKeyEnable = true;

            // The point count goes to the device before the two pulse tables, and both tables are
            // built and sent with that same Setting.NumberOfPoints.
            await App.DevAccess.WriteAsync(Message.SetShapeMemoryNumberOfPoints((byte)Setting.NumberOfPoints));

            int[] pulse = Setting.GetPulse(ePulseLevel.High, Setting.NumberOfPoints);
            await App.DevAccess.WriteAsync(Message.Set429HighLevelPulse(Setting.NumberOfPoints, pulse));
            // Blocks the thread for 50 ms between the high-level and low-level pulse writes.
            System.Threading.Thread.Sleep(50);
            int[] pulse1 = Setting.GetPulse(ePulseLevel.Low, Setting.NumberOfPoints);
            await App.DevAccess.WriteAsync(Message.Set429LowLevelPulse(Setting.NumberOfPoints, pulse1));

            // Both receivers are set to Scope in Setting first, because the output-mode messages
            // below are built from Setting.
            Setting.RX1Mode = eReceiverMode.Scope;
            Setting.RX2Mode = eReceiverMode.Scope;

            await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()));
            await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()));

            // Slot 29 is filled from the link's serial number only when the memory read left it at
            // -1. A serial number that parses as an integer, such as "12345", is stored and the
            // user is told to save it; a value such as "AB12" fails TryParse and leaves the slot
            // and the dialog untouched.
            if (Setting.FPGAMemory[29].Content == -1)
            {
                if (Int32.TryParse(((App.DevAccess.Connection == eConnection.BLE) ? App.DevAccess.BLEDevice.SerialNumber :
                                    App.DevAccess.SerialDevice.SerialNumber), out serial))
                {
                    Setting.FPGAMemory[29].Content = serial;
                    System.Windows.MessageBox.Show("The Device's Serial Number must be saved in EEPROM." +
                                        Environment.NewLine + "Go to Settings and click [Store EEPROM].", "DataX-100 EEPROM Content",
                                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                }
            }
        }

        /// <summary>
        /// Opens the selected device, retrying when the attempt fails, then runs InitializeDevice
        /// and waits for the pulse definition. The pages are disabled while connecting. At the end
        /// the buttons follow openSuccess, so a link that opened but failed to initialize still
        /// shows the Disconnect button.
        /// </summary>
        private async void ConnectButton_Click(object sender, RoutedEventArgs e)
        {
            bool openSuccess = false;
            // Counts open attempts. BLE stops once it exceeds 4, after five tries, and serial once
            // it exceeds 3, after four tries.
            byte ntimes = 0;
            NotifyType notificationStatus = NotifyType.StatusMessage;
            string notificationMessage = string.Empty;

            // The wait cursor is shown for the whole connect sequence, including all retry delays.
            using (new WaitCursor())
            {
                switch (App.DevAccess.Connection)
                {
                    case eConnection.BLE:
                        viewmodel.ListViewEnable = false;
                        // With no BLE entry selected, nothing is opened and openSuccess stays
                        // false, so the final button update re-enables Connect and the list.
                        BluetoothLEDeviceDisplay bleDeviceDisplay = ResultsListView.SelectedItem as BluetoothLEDeviceDisplay;
                        if (bleDeviceDisplay != null)
                        {
                            App.DevAccess.BLEDevice.Initialize();
                            App.DevAccess.BLEDevice.Id = bleDeviceDisplay.Id;
                            App.DevAccess.BLEDevice.Name = bleDeviceDisplay.Name;
                            // A new EventHandlerForDevice is created for each BLE connect, and
                            // this page's connect and close callbacks are attached before the open
                            // is tried.
                            EventHandlerForDevice.CreateNewEventHandlerForDevice();
                            EventHandlerForDevice.Current.Connection = eConnection.BLE;
                            EventHandlerForDevice.Current.DeviceNameDisplay = bleDeviceDisplay.Name;
                            EventHandlerForDevice.Current.OnDeviceConnected = this.OnDeviceConnected;
                            EventHandlerForDevice.Current.OnDeviceClose = this.OnDeviceClosing;

                            rootPage.DisablePages(ePages.HomePage);
                            rootPage.NotifyUser($"Connecting to {bleDeviceDisplay.Name}", NotifyType.StatusMessage);
                            // OpenDeviceAsync returns the success flag together with the status
                            // and message that are shown at the end. On success that message is
                            // shown unchanged unless initialization fails.
                            do
                            {
                                (openSuccess, notificationStatus, notificationMessage) = await EventHandlerForDevice.Current.OpenDeviceAsync(bleDeviceDisplay.DeviceInformation, bleDeviceDisplay.DeviceSelector);
                                ntimes++;
                                // Each failed BLE attempt waits 6 s without blocking the UI thread.
                                // Four failures followed by a fifth try can take about 24 s or more.
                                if (!openSuccess) { await Task.Delay(6000); }
                            } while ((!openSuccess) && (ntimes <= 4));
                            // Connection is judged here from the handler's IsDeviceConnected, not
                            // from openSuccess.
                            if (EventHandlerForDevice.Current.IsDeviceConnected)
                            {
                                App.BLEDeviceSelected = bleDeviceDisplay;

                                // Initialization runs only when the notify, read and write
                                // characteristics were all found. Otherwise the message from the
                                // open attempt is shown without any handshake.
                                if (App.DevAccess.BLEDevice.IsDeviceConnected && App.DevAccess.BLEDevice.NotifyCharacteristic != null
                                                                           && App.DevAccess.BLEDevice.ReadCharacteristic != null
                                                                           && App.DevAccess.BLEDevice.WriteCharacteristic != null)
                                {
                                    bool initialized;
                                    // InitializeDevice passes its exceptions on to this call; any
                                    // exception, or a pulse definition that never completes,
                                    // counts as failed initialization.
                                    try { await InitializeDevice(); initialized = await Setting.IsPulseDefinitionCompletedAsync(); }
                                    catch (Exception) { initialized = false; }

                                    if (!initialized)
                                    {
                                        notificationMessage = $"Initialization Failed";
                                        notificationStatus=NotifyType.ErrorMessage;
                                    }
                                }
                            }
                            rootPage.NotifyUser(notificationMessage, notificationStatus);
                            rootPage.EnablePages(ePages.HomePage);
                        }
                        break;
                    case eConnection.SerialPort:
                        viewmodel.SerialListViewEnable = false;
                        // The serial device object is reset before the selection is read, so an
                        // earlier Id and Name are cleared even when no row is selected.
                        App.DevAccess.SerialDevice.Initialize();
                        {
                            var item = SerialResultsListView.SelectedItems;
                            SerialDeviceDisplay serialentry = null;
                            if (item.Count > 0)
                            {
                                serialentry = (SerialDeviceDisplay)item[0];

                                if (serialentry != null)
                                {
                                    App.DevAccess.SerialDevice.Id=serialentry.Id;
                                    App.DevAccess.SerialDevice.Name = serialentry.Name;

                                    rootPage.DisablePages(ePages.HomePage);
                                    rootPage.NotifyUser($"Connecting to {serialentry.Name}", NotifyType.StatusMessage);
                                    // Between failed opens, FindDevices scans for devices again;
                                    // there is no delay between attempts. If all four attempts
                                    // fail, the message stays empty, and NotifyUser below clears
                                    // the status line.
                                    do
                                    {
                                        openSuccess=App.DevAccess.SerialDevice.OpenDevice();
                                        if (!openSuccess) { App.DevAccess.SerialDevice.FindDevices(); }
                                        ntimes++;
                                    } while ((!openSuccess) && (ntimes <= 3));
                                    if (openSuccess)
                                    {
                                        // Bit-bang mode 1 is set before the handshake;
                                        // DisconnectButton_Click clears it with CleanBitBang(1)
                                        // before closing.
                                        App.DevAccess.SerialDevice.SetBitBang(1);
                                        App.SerialDeviceSelected= serialentry;
                                        bool initialized;
                                        try { await InitializeDevice(); initialized = await Setting.IsPulseDefinitionCompletedAsync(); }
                                        catch (Exception) { initialized = false; }

                                        if (!initialized)
                                        {
                                            notificationMessage = $"Initialization Failed";
                                            notificationStatus = NotifyType.ErrorMessage;
                                        }
                                        else
                                        {
                                            notificationMessage = $"Connected to {App.DevAccess.SerialDevice.Name}";
                                            notificationStatus = NotifyType.StatusMessage;
                                        }

                                    }
                                    rootPage.NotifyUser(notificationMessage, notificationStatus);
                                    rootPage.EnablePages(ePages.HomePage);
                                }
                            }
                        }
                        break;
                }
            }
            // Runs after the wait cursor is gone, for both link types.
            UpdateConnectDisconnectButtonsAndList(!openSuccess);
        }
        /// <summary>
        /// Stops any transmission first, then closes the link of the current type, and then returns
        /// the page and the main view model to the disconnected state. That final reset runs even
        /// when no list row was selected and nothing was closed.
        /// </summary>
        private async void DisconnectButton_Click(object sender, RoutedEventArgs e)
        {
            using (new WaitCursor())
            {
                await rootPage.ClearTransmission();
                switch (App.DevAccess.Connection)
                {
                    case eConnection.BLE:
                        var bleItems = ResultsListView.SelectedItems;
                        // Auto-reconnect is turned off before closing. DoDeviceWatcher treats an
                        // enabled auto-reconnect with stored device information as connected, so
                        // leaving it on would show the connected state again.
                        EventHandlerForDevice.Current.IsEnabledAutoReconnect = false;
                        if (bleItems.Count > 0)
                        {
                            var bleDeviceDisplay = (BluetoothLEDeviceDisplay)bleItems[0];
                            if (bleDeviceDisplay != null)
                            {
                                await App.DevAccess.UnSubscribeNotifyCharacteristic();
                                EventHandlerForDevice.Current.CloseDevice();
                            }
                        }
                        break;
                    case eConnection.SerialPort:
                        {
                            var item = SerialResultsListView.SelectedItems;
                            SerialDeviceDisplay serialentry = null;
                            if (item.Count > 0)
                            {
                                serialentry = (SerialDeviceDisplay)item[0];
                                if (serialentry != null)
                                {
                                    // Undoes the SetBitBang(1) from connecting before the port is
                                    // closed.
                                    App.DevAccess.SerialDevice.CleanBitBang(1);
                                    App.DevAccess.SerialDevice.CloseDevice();

                                    await rootPage.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatchedHandler(() =>
                                    {
                                        rootPage.NotifyUser($"Disconnected from {serialentry.Name}", NotifyType.StatusMessage);
                                    }));
                                }
                            }
                        }
                        break;
                }

            }
            // The version fields show "??.??" until the next GetVersions succeeds, and FPGA slots
            // 24 to 28 are set back to -1.
            UpdateConnectDisconnectButtonsAndList(true);
            rootPage.ViewModel.HardwareVersion = "??.??";
            rootPage.ViewModel.FirmwareVersion = "??.??";
            rootPage.ViewModel.ProgrammingVisible = Visibility.Hidden;
            Setting.FPGAMemory[24].Content = -1;
            Setting.FPGAMemory[25].Content = -1;
            Setting.FPGAMemory[26].Content = -1;
            Setting.FPGAMemory[27].Content = -1;
            Setting.FPGAMemory[28].Content = -1;
            // The product key and simulation visibility are read again from Setting after those
            // slots were cleared, and product-key editing is turned off.
            rootPage.ViewModel.ProductKey = Setting.ProductKey;

            rootPage.ViewModel.SimulationVisible = (Setting.IsSimulationIncluded) ? Visibility.Visible : Visibility.Hidden;
            rootPage.ViewModel.ProductKeyEnable = false;
        }

        /// <summary>
        /// A new selection is copied straight into the app-wide state and the BLE device object, so
        /// RemoveDeviceFromList can tell whether a removed device is the chosen one. When the
        /// selection is cleared, SelectedItem is null and the previous values stay.
        /// </summary>
        private void ResultsListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BluetoothLEDeviceDisplay bleDeviceDisplay = ResultsListView.SelectedItem as BluetoothLEDeviceDisplay;
            if (bleDeviceDisplay != null)
            {
                viewmodel.ConnectEnable = true;
                App.BLEDeviceSelected = bleDeviceDisplay;
                App.DevAccess.BLEDevice.Id = bleDeviceDisplay.Id;
                App.DevAccess.BLEDevice.Name = bleDeviceDisplay.Name;
            }
        }

        /// <summary>
        /// Serial counterpart of ResultsListView_SelectionChanged, with the same rule that a
        /// cleared selection leaves the previous values.
        /// </summary>
        private void SerialResultsListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SerialDeviceDisplay serialeDeviceDisplay = SerialResultsListView.SelectedItem as SerialDeviceDisplay;
            if (serialeDeviceDisplay != null)
            {
                viewmodel.ConnectEnable = true;
                App.SerialDeviceSelected = serialeDeviceDisplay;
                App.DevAccess.SerialDevice.Id = serialeDeviceDisplay.Id;
                App.DevAccess.SerialDevice.Name = serialeDeviceDisplay.Name;
            }
        }

        private void SelectDeviceInList(string deviceIdToSelect)
        {
            switch (App.DevAccess.Connection)
            {
                case eConnection.BLE:
                    for (int i = 0; i < App.KnownDevices.Count; i++)
                    {
                        if (App.KnownDevices[i].DeviceInformation.Id == deviceIdToSelect)
                        {
                            break;
                        }
                    }
                    break;
                case eConnection.SerialPort:
                    for (int i = 0; i < App.KnownSerialDevices.Count; i++)
                    {
                        if (App.KnownSerialDevices[i].DeviceInformation.Id == deviceIdToSelect)
                        {
                            break;
                        }
                    }
                    break;
            }
        }

        private void OnDeviceConnected(EventHandlerForDevice sender, DeviceInformation deviceInformation)
        {
            if (isAllDevicesEnumerated) { SelectDeviceInList(EventHandlerForDevice.Current.DeviceInformation.Id); }
            if (EventHandlerForDevice.Current.Device != null)
            {
                if (EventHandlerForDevice.Current.Device.PortName != "")
                {

                }
            }

        }

        private async void OnDeviceClosing(EventHandlerForDevice sender, DeviceInformation deviceInformation)
        {
            await rootPage.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatchedHandler(() =>
             {
             }));
        }

        /// <summary>
        /// Linear search of the known serial devices by DeviceInformation.Id; the first match is
        /// returned, and a null id or no match gives null.
        /// </summary>
        private SerialDeviceDisplay FindDevice(string deviceId)
        {
            if (deviceId != null)
            {
                foreach (SerialDeviceDisplay result in App.KnownSerialDevices)
                {
                    if (result.DeviceInformation.Id == deviceId)
                    {
                        return result;
                    }
                }
            }
            return null;
        }
        private BluetoothLEDeviceDisplay FindBLEDevice(string deviceId)
        {
            if (deviceId != null)
            {
                foreach (BluetoothLEDeviceDisplay result in App.KnownDevices)
                {
                    if (result.DeviceInformation.Id == deviceId)
                    {
                        return result;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Adds an entry only when no known entry has the same Id, so restarting the watcher and
        /// enumerating again does not create duplicates.
        /// </summary>
        private void AddDeviceToList(DeviceInformation deviceInformation, string deviceSelector)
        {
            SerialDeviceDisplay serialDeviceDisplay = FindDevice(deviceInformation.Id);
            if (serialDeviceDisplay == null)
            {
                serialDeviceDisplay = new SerialDeviceDisplay(deviceInformation, deviceSelector);
                App.KnownSerialDevices.Add(serialDeviceDisplay);
            }
        }
        private void AddBLEDeviceToList(DeviceInformation deviceInformation, string deviceSelector)
        {
            BluetoothLEDeviceDisplay bleDeviceDisplay = FindBLEDevice(deviceInformation.Id);
            if (bleDeviceDisplay == null)
            {
                bleDeviceDisplay = new BluetoothLEDeviceDisplay(deviceInformation, deviceSelector);

                App.KnownDevices.Add(bleDeviceDisplay);
            }
        }

        /// <summary>
        /// Watcher events arrive off the UI thread, so the list change is queued on the window's
        /// dispatcher. The selector comes from the map entry for the sending watcher.
        /// </summary>
        private async void OnDeviceAdded(DeviceWatcher sender, DeviceInformation deviceInformation)
        {
            await rootPage.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatchedHandler(() =>
            {
                // A device is listed when its Id contains DEVICE_PREFIX, or when its non-empty
                // name contains DEVICE_NAME anywhere. For example, a name with DEVICE_NAME
                // followed by a suffix passes, while a device that matches neither test is
                // ignored.
                if ((deviceInformation.Id.Contains(DEVICE_PREFIX)) || (((deviceInformation.Name != string.Empty) && deviceInformation.Name.Contains(DEVICE_NAME))))
                {
                    switch (App.DevAccess.Connection)
                    {
                        case eConnection.BLE:
                            AddBLEDeviceToList(deviceInformation, mapDeviceWatchersToDeviceSelector[sender]);
                            break;
                        case eConnection.SerialPort:
                            AddDeviceToList(deviceInformation, mapDeviceWatchersToDeviceSelector[sender]);
                            break;
                    }
                }
            }));
        }

        /// <summary>
        /// Removes a device from the list for the current link type. If it was the chosen device,
        /// the app selection is cleared and the device object is reset, so later code does not hold
        /// an Id that no longer exists.
        /// </summary>
        private void RemoveDeviceFromList(string deviceId)
        {
            switch (App.DevAccess.Connection)
            {
                case eConnection.BLE:
                    BluetoothLEDeviceDisplay bleDeviceDisplay = FindBLEDevice(deviceId);
                    if (deviceId == App.DevAccess.BLEDevice.Id)
                    {
                        App.BLEDeviceSelected = null;
                        App.DevAccess.BLEDevice.Initialize();
                    }
                    App.KnownDevices.Remove(bleDeviceDisplay);
                    break;
                case eConnection.SerialPort:
                    SerialDeviceDisplay serialDeviceDisplay = FindDevice(deviceId);
                    if (deviceId == App.DevAccess.SerialDevice.Id)
                    {
                        App.SerialDeviceSelected = null;
                        App.DevAccess.SerialDevice.Initialize();
                    }
                    App.KnownSerialDevices.Remove(serialDeviceDisplay);
                    break;
            }
        }

        /// <summary>
        /// The removal is queued on the dispatcher, like additions, so list changes happen on the
        /// UI thread in the order they are queued.
        /// </summary>
        private async void OnDeviceRemoved(DeviceWatcher sender, DeviceInformationUpdate deviceInformationUpdate)
        {
            await rootPage.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatchedHandler(() =>
            {
                RemoveDeviceFromList(deviceInformationUpdate.Id);
            }));
        }

        private void UpdateDeviceFromList(DeviceInformationUpdate deviceInfoUpdate)
        {
            switch (App.DevAccess.Connection)
            {
                case eConnection.BLE:
                    BluetoothLEDeviceDisplay bleDeviceDisplay = FindBLEDevice(deviceInfoUpdate.Id);

                    if (bleDeviceDisplay != null)
                    {
                        bleDeviceDisplay.Update(deviceInfoUpdate);
                    }
                    break;
                case eConnection.SerialPort:
                    SerialDeviceDisplay serialDeviceDisplay = FindDevice(deviceInfoUpdate.Id);
                    if (serialDeviceDisplay != null)
                    {
                        serialDeviceDisplay.Update(deviceInfoUpdate);
                    }
                    break;
            }

        }

        /// <summary>
        /// Updates are dropped once the dispatcher has started shutting down, and also when they
        /// come from a watcher other than the current deviceWatcher.
        /// </summary>
        private async void OnDeviceUpdated(DeviceWatcher sender, DeviceInformationUpdate deviceInfoUpdate)
        {
            if (!rootPage.Dispatcher.HasShutdownFinished && !rootPage.Dispatcher.HasShutdownStarted)
            {
                await rootPage.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatchedHandler(() =>
                {
                    // The sender is compared with the deviceWatcher field under the page lock.
                    // InitializeDeviceWatchers replaces that field, and events from the old
                    // watcher must not update the list.
                    lock (this)
                    {
                        if (sender == deviceWatcher)
                        {
                            UpdateDeviceFromList(deviceInfoUpdate);
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Marks the first enumeration pass as finished; the flag is reset the next time
        /// StartDeviceWatchers runs.
        /// </summary>
        private async void OnDeviceEnumerationComplete(DeviceWatcher sender, object e)
        {
            await rootPage.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatchedHandler(() =>
            {
                isAllDevicesEnumerated = true;

                switch (App.DevAccess.Connection)
                {
                    case eConnection.BLE:
                        if (EventHandlerForDevice.Current.IsDeviceConnected)
                        {
                            SelectDeviceInList(EventHandlerForDevice.Current.DeviceInformation.Id);
                            if (EventHandlerForDevice.Current.Device != null)
                            {
                                if (EventHandlerForDevice.Current.Device.PortName != "")
                                {

                                }
                            }
                        }
                        else
                        {
                            if (EventHandlerForDevice.Current.IsEnabledAutoReconnect)
                            {
                                DeviceInformation deviceInformation = EventHandlerForDevice.Current.DeviceInformation;
                                if (deviceInformation != null)
                                {
                                }
                            }
                        }
                        break;
                    case eConnection.SerialPort:
                        if (App.DevAccess.SerialDevice.IsDeviceConnected && App.SerialDeviceSelected != null)
                        { SelectDeviceInList(App.SerialDeviceSelected.Id); }
                        break;
                }
            }));
        }

        /// <summary>
        /// Attaches all four watcher events and records the selector. Dictionary.Add throws on a
        /// duplicate key, so each watcher may be added only once; InitializeDeviceWatchers creates
        /// a new one each call.
        /// </summary>
        private void AddDeviceWatcher(DeviceWatcher deviceWatcher, String deviceSelector)
        {
            deviceWatcher.Added += OnDeviceAdded;
            deviceWatcher.Removed += OnDeviceRemoved;
            deviceWatcher.Updated += OnDeviceUpdated;
            deviceWatcher.EnumerationCompleted += OnDeviceEnumerationComplete;
            mapDeviceWatchersToDeviceSelector.Add(deviceWatcher, deviceSelector);
        }

        /// <summary>
        /// The counterpart of AddDeviceWatcher: stops the watchers, detaches their handlers and
        /// drops them from the map.
        /// </summary>
        private void UnsubcribeDeviceWatcher()
        {
            if (mapDeviceWatchersToDeviceSelector == null) return;
            // Watchers are stopped before their handlers are detached and the map is cleared.
            // Clearing the map also makes the next DoDeviceWatcher reset the started, suspended
            // and enumerated flags.
            StopDeviceWatchers();
            foreach (DeviceWatcher deviceWatcher in mapDeviceWatchersToDeviceSelector.Keys)
            {
                deviceWatcher.Added -= OnDeviceAdded;
                deviceWatcher.Removed -= OnDeviceRemoved;
                deviceWatcher.Updated -= OnDeviceUpdated;
                deviceWatcher.EnumerationCompleted -= OnDeviceEnumerationComplete;
            }
            mapDeviceWatchersToDeviceSelector.Clear();
        }

        /// <summary>
        /// Builds one watcher for the current link type and registers it. BLE uses association
        /// endpoints with extra requested properties; serial uses the selector from
        /// SerialDevice.GetDeviceSelector with the default device kind.
        /// </summary>
        private void InitializeDeviceWatchers()
        {
            string deviceSelector = String.Empty;
            switch (App.DevAccess.Connection)
            {
                case eConnection.BLE:
                    // Additional properties we would like about the device.
                    String[] requestedProperties = { "System.Devices.Aep.DeviceAddress", "System.Devices.Aep.IsConnected",
                                                 "System.Devices.Aep.Bluetooth.Le.IsConnectable", "System.Devices.Aep.SignalStrength", "System.Devices.Aep.IsPresent" };
                    deviceSelector = "(System.Devices.Aep.ProtocolId:=\"{bb7bb05e-5972-42b5-94fc-76eaa7084d49}\")";
                    deviceWatcher = DeviceInformation.CreateWatcher(deviceSelector, requestedProperties, DeviceInformationKind.AssociationEndpoint);
                    break;
                case eConnection.SerialPort:
                    deviceSelector =  SerialDevice.GetDeviceSelector();
                    deviceWatcher = DeviceInformation.CreateWatcher(deviceSelector);
                    break;
            }

            AddDeviceWatcher(deviceWatcher, deviceSelector);
        }

        /// <summary>
        /// Clears only the list for the current link type and resets that device object; the other
        /// type's list is kept.
        /// </summary>
        private void ClearDeviceEntries()
        {
            switch (App.DevAccess.Connection)
            {
                case eConnection.BLE:
                    App.KnownDevices.Clear();
                    App.DevAccess.BLEDevice.Initialize();
                    break;
                case eConnection.SerialPort:
                    App.KnownSerialDevices.Clear();
                    App.DevAccess.SerialDevice.Initialize();
                    break;
            }

        }

        /// <summary>
        /// DeviceWatcher.Stop is valid only in the Started or EnumerationCompleted states, so
        /// watchers in any other state are skipped. watchersStarted is cleared either way.
        /// </summary>
        private void StopDeviceWatchers()
        {
            // Stop all device watchers;
            foreach (DeviceWatcher deviceWatcher in mapDeviceWatchersToDeviceSelector.Keys)
            {
                if ((deviceWatcher.Status == DeviceWatcherStatus.Started) ||
                    (deviceWatcher.Status == DeviceWatcherStatus.EnumerationCompleted))
                {
                    deviceWatcher.Stop();
                }
            }
            watchersStarted = false;
        }

        private void OnAppSuspension(Object sender, Windows.ApplicationModel.SuspendingEventArgs args)
        {
            // Stop enumerating devices if the app is suspended
            if (watchersStarted)
            {
                watchersSuspended = true;
                StopDeviceWatchers();
                ClearDeviceEntries();
            }
            else
            {
                watchersSuspended = false;
            }
        }

        // We must restart/resume our enumeration in the app resume event handler
        private void OnAppResume(Object sender, Object args)
        {
            if (watchersSuspended)
            {
                watchersSuspended = false;
                StartDeviceWatchers();
            }
        }

        private void StartHandlingAppEvents()
        {
            appSuspendEventHandler = new EventHandler<Windows.ApplicationModel.SuspendingEventArgs>(OnAppSuspension);
            appResumeEventHandler = new EventHandler<Object>(OnAppResume);
        }

        private void StopHandlingAppEvents()
        {
        }

        private void OnAdvertisementReceived(BluetoothLEAdvertisementWatcher watcher, BluetoothLEAdvertisementReceivedEventArgs eventArgs)
        {
            if (eventArgs.Advertisement.LocalName.Contains(DEVICE_NAME))
            {
                String strBluetoothAddress = eventArgs.BluetoothAddress.ToString();
                for (int i = 0; i < eventArgs.Advertisement.DataSections.Count; i++)
                {
                    CryptographicBuffer.CopyToByteArray(eventArgs.Advertisement.DataSections[i].Data, out byte[] ManufacturerData);
                }
            }
        }

        private void StartAdvertisementWatcher()
        {
            watcher = new BluetoothLEAdvertisementWatcher();

            watcher.ScanningMode = BluetoothLEScanningMode.Active;

            // Filter based on received signal strength (RSSI)
            watcher.SignalStrengthFilter.InRangeThresholdInDBm = -80;
            watcher.SignalStrengthFilter.OutOfRangeThresholdInDBm = -90;

            watcher.Received += OnAdvertisementReceived;

            watcher.SignalStrengthFilter.OutOfRangeTimeout = TimeSpan.FromMilliseconds(5000);
            watcher.SignalStrengthFilter.SamplingInterval = TimeSpan.FromMilliseconds(2000);
            watcher.Start();
        }


        /// <summary>
        /// Clears the enumerated flag before starting, so it becomes true only after this run
        /// completes. Watchers that are already Started or EnumerationCompleted are left running.
        /// </summary>
        private void StartDeviceWatchers()
        {
            watchersStarted = true;

            isAllDevicesEnumerated = false;

            // Start all device watchers
            foreach (DeviceWatcher deviceWatcher in mapDeviceWatchersToDeviceSelector.Keys)
            {
                if ((deviceWatcher.Status != DeviceWatcherStatus.Started) && (deviceWatcher.Status != DeviceWatcherStatus.EnumerationCompleted))
                {
                    deviceWatcher.Start();
                }
            }
        }

        /// <summary>
        /// Entry point used by both radio handlers. It creates the map if needed, shows the list
        /// for the current link type, shows the connected state if a link is already up, and then
        /// creates and starts a fresh watcher. InitializeDeviceWatchers must run before
        /// StartDeviceWatchers, because starting goes through the watchers in the map.
        /// </summary>
        private void DoDeviceWatcher()
        {
            if (mapDeviceWatchersToDeviceSelector == null)
            {
                mapDeviceWatchersToDeviceSelector = new Dictionary<DeviceWatcher, String>();
            }

            // An empty map means no watcher is registered, so the started, suspended and
            // enumerated flags are reset to match.
            if (mapDeviceWatchersToDeviceSelector.Count <= 0)
            {
                watchersStarted = false; watchersSuspended = false; isAllDevicesEnumerated = false;
            }
            viewmodel.SerialListViewVisible = (App.DevAccess.Connection == eConnection.BLE) ? Visibility.Hidden : Visibility.Visible;
            viewmodel.BLEListViewVisible = (App.DevAccess.Connection == eConnection.BLE) ? Visibility.Visible : Visibility.Hidden;

            // The event handler is given the current link type before the checks below read its
            // connection state.
            EventHandlerForDevice.Current.Connection = App.DevAccess.Connection;
            switch (App.DevAccess.Connection)
            {
                case eConnection.BLE:
                    // BLE counts as connected when the link is up, or when auto-reconnect is on
                    // and device information is still stored. The connect and close callbacks are
                    // attached again to this page instance.
                    if ((EventHandlerForDevice.Current.IsDeviceConnected) ||
                        ((EventHandlerForDevice.Current.IsEnabledAutoReconnect) && (EventHandlerForDevice.Current.DeviceInformation != null)))
                    {
                        UpdateConnectDisconnectButtonsAndList(false);
                        EventHandlerForDevice.Current.OnDeviceConnected = this.OnDeviceConnected;
                        EventHandlerForDevice.Current.OnDeviceClose = this.OnDeviceClosing;
                    }
                    break;
                case eConnection.SerialPort:
                    if (App.DevAccess.SerialDevice.IsDeviceConnected)
                    { UpdateConnectDisconnectButtonsAndList(false); }
                    break;
            }

            StartHandlingAppEvents();

            InitializeDeviceWatchers();
            StartDeviceWatchers();
        }
    }
}
