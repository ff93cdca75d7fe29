/*
 * Hosts the application shell: a menu that swaps pages in a frame, a status bar, and the shutdown
 * of the device connection. The constructor publishes the window through the static Current, so
 * other windows can call NotifyUser and reach its view model. On load it searches for serial
 * devices and fills App.XMTARINC429 with a single placeholder row. The first close attempt is
 * cancelled while CloseConnection stops transmission and closes the device. CloseConnection then
 * sets _connectionClosed and closes the window again, and this time Closing lets it through. On
 * BLE the user is told to disconnect first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using arinc429.Helpers;
using arinc429.Models;
using arinc429.ViewModels;
using arinc429.Views;
using HamburgerMenu;

namespace arinc429
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, ICommand
    {
        /// <summary>
        /// Set in the constructor and read by other windows such as PKeyWindow.
        /// </summary>
        public static MainWindow Current;
        /// <summary>
        /// Cancelled from Closing when TransmitterSetting.RunningLoop is set, so it must be
        /// non-null whenever that flag is true.
        /// </summary>
        public CancellationTokenSource LoopTokenSource;

        /// <summary>
        /// _closeRequested marks a shutdown already in progress so repeated close attempts return
        /// early; _connectionClosed is set once the device is closed and lets the next Closing pass
        /// through.
        /// </summary>
        private bool _closeRequested;
        private bool _connectionClosed;

        public MainViewModel ViewModel = new MainViewModel();

        public MainWindow()
        {
            InitializeComponent();
            MaxHeight = SystemParameters.MaximizedPrimaryScreenHeight;
            DataContext = ViewModel;
            Current = this;

            // Stored once at startup in the shared Setting.
            Setting.SpinTick = Utilities.GetSpinTick();
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// As an ICommand the window always allows Execute, which returns to the home page.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            PageHeader.Text = "Home";
            PageContainer.Navigate(new Uri("/Views/HomePage.xaml", UriKind.RelativeOrAbsolute));
        }

        private void Scan_ClickOn(object sender, RoutedEventArgs e)
        {
        }

        private void HamburgerMenuItem_Selected(object sender, RoutedEventArgs e)
        {
            // Matching uses Contains and every test runs, so an item text holding two keywords
            // navigates twice and the last match wins. The header text set here is what
            // ClearTransmission and Closing compare against, so "Transmitter" and "Receiver" must
            // stay exact.
            var send = ((HamburgerMenuItem) sender).Text;

            if (send.Contains("Home"))
            {
                PageHeader.Text = "Home";
                PageContainer.NavigationService.Navigate(new Uri("/Views/HomePage.xaml", UriKind.RelativeOrAbsolute));
            }

            if (send.Contains("Settings"))
            {
                PageHeader.Text = "Settings";
                PageContainer.NavigationService.Navigate(new Uri("/Views/SettingView.xaml", UriKind.RelativeOrAbsolute));
            }

            if (send.Contains("Transmitter"))
            {
                PageHeader.Text = "Transmitter";
                PageContainer.NavigationService.Navigate(new Uri("/Views/TransmitterView.xaml", UriKind.RelativeOrAbsolute));
            }

            if (send.Contains("Receiver"))
            {
                PageHeader.Text = "Receiver";
                PageContainer.NavigationService.Navigate(new Uri("/Views/ReceiverView.xaml", UriKind.RelativeOrAbsolute));
            }

            if (send.Contains("Measurement"))
            {
                PageHeader.Text = "Measurement";
                PageContainer.NavigationService.Navigate(new Uri("/Views/ScopeView.xaml", UriKind.RelativeOrAbsolute));
            }

            if (send.Contains("Simulation"))
            {
                PageHeader.Text = "Instruments Simulation";
                PageContainer.NavigationService.Navigate(new Uri("/Views/SimulationView.xaml", UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// Turns off every menu entry except the one for frompage; EnablePages mirrors it. A value
        /// not listed in the switch changes nothing.
        /// </summary>
        public void DisablePages(ePages frompage)
        {
            switch (frompage)
            {
                case ePages.HomePage:
                    ViewModel.TransmitterEnable = false;
                    ViewModel.ReceiverEnable = false;
                    ViewModel.MeasurementEnable = false;
                    ViewModel.SettingEnable = false;
                    break;

                case ePages.TransmitterPage:
                    ViewModel.HomeEnable = false;
                    ViewModel.ReceiverEnable = false;
                    ViewModel.MeasurementEnable = false;
                    ViewModel.SettingEnable = false;
                    break;
                case ePages.ReceiverPage:
                    ViewModel.HomeEnable = false;
                    ViewModel.TransmitterEnable = false;
                    ViewModel.MeasurementEnable = false;
                    ViewModel.SettingEnable = false;
                    break;
                case ePages.MeasurementPage:
                    ViewModel.HomeEnable = false;
                    ViewModel.TransmitterEnable = false;
                    ViewModel.ReceiverEnable = false;
                    ViewModel.SettingEnable = false;
                    break;
                case ePages.SettingPage:
                    ViewModel.HomeEnable = false;
                    ViewModel.TransmitterEnable = false;
                    ViewModel.ReceiverEnable = false;
                    ViewModel.MeasurementEnable = false;
                    break;

            }
        }

        public void EnablePages(ePages frompage)
        {
            switch (frompage)
            {
                case ePages.HomePage:
                    ViewModel.TransmitterEnable = true;
                    ViewModel.ReceiverEnable = true;
                    ViewModel.MeasurementEnable = true;
                    ViewModel.SettingEnable = true;
                    break;

                case ePages.TransmitterPage:
                    ViewModel.HomeEnable = true;
                    ViewModel.ReceiverEnable = true;
                    ViewModel.MeasurementEnable = true;
                    ViewModel.SettingEnable = true;
                    break;
                case ePages.ReceiverPage:
                    ViewModel.HomeEnable = true;
                    ViewModel.TransmitterEnable = true;
                    ViewModel.MeasurementEnable = true;
                    ViewModel.SettingEnable = true;
                    break;
                case ePages.MeasurementPage:
                    ViewModel.HomeEnable = true;
                    ViewModel.TransmitterEnable = true;
                    ViewModel.ReceiverEnable = true;
                    ViewModel.SettingEnable = true;
                    break;
                case ePages.SettingPage:
                    ViewModel.HomeEnable = true;
                    ViewModel.TransmitterEnable = true;
                    ViewModel.ReceiverEnable = true;
                    ViewModel.MeasurementEnable = true;
                    break;
            }
        }

        public void NotifyUser(string strMessage, NotifyType type)
        {
            UpdateStatus(strMessage, type);
        }

        /// <summary>
        /// StatusMessage paints the bar green and ErrorMessage red; any other type keeps the
        /// current colour.
        /// </summary>
        private void UpdateStatus(string strMessage, NotifyType type)
        {
            switch (type)
            {
                case NotifyType.StatusMessage:
                    StatusBorder.Background = new SolidColorBrush(Colors.Green);
                    break;
                case NotifyType.ErrorMessage:
                    StatusBorder.Background = new SolidColorBrush(Colors.Red);
                    break;
            }
            StatusBlock.Text = strMessage;

            // Collapse the StatusBlock if it has no text to conserve real estate.
            StatusBorder.Visibility = StatusBlock.Text != string.Empty ? Visibility.Visible : Visibility.Collapsed;
            // The panel follows the border, so an empty message, as sent after a successful key
            // update, hides the whole status area.
            if (StatusBlock.Text != string.Empty)
            {
                StatusBorder.Visibility = Visibility.Visible;
                StatusPanel.Visibility = Visibility.Visible;
            }
            else
            {
                StatusBorder.Visibility = Visibility.Collapsed;
                StatusPanel.Visibility = Visibility.Collapsed;
            }
        }

        private async void this__Loaded(object sender, RoutedEventArgs e)
        {
            // Serial devices are searched before the transmit list is reset to its placeholder
            // row.
            App.DevAccess.SerialDevice.FindDevices();

            await LoadDataAsync();
        }

        private void this__Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Touches the device only when BLE or serial is connected. It first saves pending edits if
        /// the transmitter page is shown. It then queues each real row once more with a final
        /// argument of 0, marks it not transmitting and sends all frames in one write, with
        /// CleanningTransmission raised throughout. LastData and LastRate are reset even with no
        /// device. Returns WriteAsync's value, or 0 when nothing was written.
        /// </summary>
        public async Task<int> ClearTransmission()
        {
            int sent = 0;
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                App.DevAccess.CleanningTransmission = true;
                if (PageHeader.Text == "Transmitter")
                    await ((TransmitterView) PageContainer.Content).viewmodel.SaveDataAsync();
                var buffers = new List<byte[]>();
                // Rows whose Label contains "Add" are the placeholder entry from All429Labels and
                // are skipped.
                foreach (var arinc in App.XMTARINC429)
                    if (!arinc.Label.Contains("Add"))
                    {
                        buffers.Add(Message.SendQueue429(arinc.Channel, (byte) arinc.Index, arinc.GetArinc429(), 0));
                        arinc.Transmitting = false;
                    }

                if (buffers.Count > 0)
                    sent = await App.DevAccess.WriteAsync(buffers.SelectMany(byteArr => byteArr).ToArray(), true);
                App.DevAccess.CDARINC429.Clear();
                App.DevAccess.CleanningTransmission = false;
            }

            App.DevAccess.LastData = 0;
            App.DevAccess.LastRate = 0;
            return sent;
        }

        /// <summary>
        /// This is async void, so callers cannot await it. Closing cancels the close and starts it;
        /// once the device is closed it closes the window again.
        /// </summary>
        private async void CloseConnection()
        {
            using (new WaitCursor())
            {
                await ClearTransmission();
                switch (App.DevAccess.Connection)
                {
                    case eConnection.BLE:
                        // Auto-reconnect is switched off before anything else, even when the
                        // device is no longer connected.
                        EventHandlerForDevice.Current.IsEnabledAutoReconnect = false;
                        if (App.DevAccess.BLEDevice.IsDeviceConnected)
                        {
                            await App.DevAccess.UnSubscribeNotifyCharacteristic();
                            EventHandlerForDevice.Current.CloseDevice();
                        }

                        break;

                    case eConnection.SerialPort:
                        if (App.DevAccess.SerialDevice.IsDeviceConnected)
                        {
                            App.DevAccess.SerialDevice.CleanBitBang(1);
                            App.DevAccess.SerialDevice.CloseDevice();
                        }

                        break;
                }
            }

            // True only when Closing started this; Close is queued on the dispatcher, and Closing
            // then sees _connectionClosed and allows it.
            if (_closeRequested)
            {
                _connectionClosed = true;
                Dispatcher.BeginInvoke(new Action(Close));
            }
        }

        private void this__Closing(object sender, CancelEventArgs e)
        {
            // Runs on every close attempt, including the repeat queued by CloseConnection.
            if (PageHeader.Text == "Receiver")
                ((ReceiverView) PageContainer.Content).StopParsing();
            if (PageHeader.Text == "Transmitter")
                ((TransmitterView) PageContainer.Content).StopParsing();
            // With no device connected the close goes ahead at once.
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                // A BLE connection is not closed from here: the user is warned and each close
                // attempt is cancelled.
                if (App.DevAccess.Connection == eConnection.BLE)
                {
                    MessageBox.Show("Disconnect from device before clossing", Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    e.Cancel = true;
                }
                else if (!_connectionClosed)
                {
                    // The first attempt cancels the close and starts the shutdown; later attempts
                    // while it runs are cancelled and return.
                    e.Cancel = true;
                    if (_closeRequested)
                        return;
                    _closeRequested = true;
                    // The running transmit loop is cancelled and given 200 ms, blocking the UI
                    // thread, before the connection is torn down.
                    if (TransmitterSetting.RunningLoop)
                    {
                        LoopTokenSource.Cancel();
                        Thread.Sleep(200);
                    }

                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// One placeholder row with every bit "0", rate 100 and channel 1; EquipmentId is read from
        /// TransmitterSetting at call time.
        /// </summary>
        private static IEnumerable<ARINC429> All429Labels()
        {
            return new List<ARINC429>
            {
                new ARINC429
                {
                    Label = "[Add new Label]",
                    SDI = "00",
                    Data = "00000",
                    Bit11 = "0",
                    Bit12 = "0",
                    Bit13 = "0",
                    Bit14 = "0",
                    Bit15 = "0",
                    Bit16 = "0",
                    Bit17 = "0",
                    Bit18 = "0",
                    Bit19 = "0",
                    Bit20 = "0",
                    Bit21 = "0",
                    Bit22 = "0",
                    Bit23 = "0",
                    Bit24 = "0",
                    Bit25 = "0",
                    Bit26 = "0",
                    Bit27 = "0",
                    Bit28 = "0",
                    Bit29 = "0",
                    IData = 0,
                    DataFormat = eDataFormat.Binary,
                    SSM = "00",
                    Parity = "1",
                    Rate = "100",
                    IRate = 100,
                    ElapsedTime = 100,
                    TimeStamp = DateTime.Now,
                    Channel = "1",
                    EquipmentId = TransmitterSetting.EquipmentId
                }
            };
        }

        /// <summary>
        /// Completes synchronously and returns the same placeholder list.
        /// </summary>
        public static async Task<IEnumerable<ARINC429>> GetTxGridDataAsync()
        {
            await Task.CompletedTask;
            return All429Labels();
        }

        private async Task LoadDataAsync()
        {
            // Cleared first so a reload never leaves old rows in the transmit list.
            App.XMTARINC429.Clear();
            var products = await GetTxGridDataAsync();

            foreach (var product in products)
            {
                App.XMTARINC429.Add(product);
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the link's absolute URI with the system's default handler and marks the event
            // handled.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void MenuOptions_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The About area hides when the menu shrinks and shows when it grows or keeps its
            // width; its width always follows the menu.
            ViewModel.AboutVisible = e.NewSize.Width < e.PreviousSize.Width ? Visibility.Hidden : Visibility.Visible;
            About.Width = e.NewSize.Width;
        }

        private void FirmwareVersion_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void Programming_Click(object sender, RoutedEventArgs e)
        {
            var pwindow = new ProgrammingWindow();
            pwindow.ShowDialog();
        }

        /// <summary>
        /// The key window reads the device serial and writes device memory, so clicks do nothing
        /// unless BLE or serial is connected.
        /// </summary>
        private void ProductKey_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                var pkeyform = new PKeyWindow();
                pkeyform.ShowDialog();
            }
        }
    }
}
