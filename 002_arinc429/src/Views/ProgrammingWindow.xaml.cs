/*
 * Flashes a word image read from an .rpd file into the device's FPGA memory over the serial link,
 * then guides the user through replugging and re-initialising the device. SelectButton_Click loads
 * the file into the view model's Source list. It offers the update step only when the file's word
 * count matches FileSize and a device is connected. SelectStart_Click parks the ARINC 429
 * channels, resets and erases memory, and sends each word with retries. It then closes the device
 * and calls ReConnectToSerialDevice and then InitializeSerialDevice. The channel flags and device
 * identity saved by Disable429Channels link these steps, because they are read back during
 * reconnection and restoring.
 */
using arinc429.Helpers;
using arinc429.Models;
using arinc429.ViewModels;
using HamburgerMenu;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace arinc429.Views
{
    public partial class ProgrammingWindow : Window
    {
        private ProgrammingViewModel viewmodel = new ProgrammingViewModel();
        /// <summary>
        /// Channel on/off flags saved by Disable429Channels before programming and written back by
        /// Restore429Channels.
        /// </summary>
        bool rx1;
        bool rx2;
        bool tx;
        /// <summary>
        /// Identity of the open device, saved before programming closes it; ReConnectToSerialDevice
        /// puts these back before reopening.
        /// </summary>
        private string deviceid = string.Empty;
        private string devicename = string.Empty;
        SerialDeviceDisplay device;
        /// <summary>
        /// Main window taken at construction; its header, menu and page container are driven from
        /// here, and its content is cast to HomePage once Home is shown.
        /// </summary>
        private MainWindow rootPage = MainWindow.Current;

        public ProgrammingWindow()
        {
            InitializeComponent();
            DataContext = viewmodel;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void SelectButton_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new()
            {
                Title = "Read File...",
                Filter = "RPD File (*.rpd)|*.rpd",
                InitialDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location),
            };
            bool? b = openFileDialog.ShowDialog();
            if(b == true) 
            { 
                viewmodel.PathFileName = openFileDialog.FileName;
                // Each choice starts afresh: only the words of a file that is accepted are kept.
                viewmodel.Source.Clear();
                viewmodel.UpdateVisibility = Visibility.Hidden;
                byte[] bytes = File.ReadAllBytes(openFileDialog.FileName);
                // The file is accepted only when its size in 32-bit words equals FileSize; the
                // integer division lets up to three extra bytes pass. Otherwise Source stays empty
                // and the update step stays hidden.
                if (viewmodel.FileSize == bytes.Length / 4)
                {
                    // Trailing 0xFF bytes are dropped: the index of the first non-0xFF byte in the
                    // reversed array is the count of trailing 0xFF, and the rest is rounded up to
                    // whole words. For 16 bytes ending in five 0xFF, (16 - 5) / 4 = 2.75 gives 3
                    // words.
                    int Length = (int)Math.Ceiling((bytes.Length - ((IList<byte>)bytes).Reverse().ToList().FindIndex(i => i != 0xFF)) / 4d);
                    int Value = 0;
                    for (int i = 0; i < Length; i++)
                    {
                        // Each word is built most significant byte first: bytes 0x12, 0x34, 0x56,
                        // 0x78 give 0x12345678.
                        Value = bytes[i * 4];
                        Value <<= 8;
                        Value |= bytes[(i * 4) + 1];
                        Value <<= 8;
                        Value |= bytes[(i * 4) + 2];
                        Value <<= 8;
                        Value |= bytes[(i * 4) + 3];
                        viewmodel.Source.Add(Value);
                    }
                    // The update step is offered only if a device is connected when the file is
                    // loaded.
                    viewmodel.UpdateVisibility = App.DevAccess.SerialDevice.IsDeviceConnected ? Visibility.Visible : Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Saves the channel flags and device identity, switches all three channels off and sends
        /// both output modes. Being async void, its caller does not wait for these writes.
        /// </summary>
        private async void Disable429Channels()
        {
            rx1 = Setting.RX1OnOff;
            rx2 = Setting.RX2OnOff;
            tx = Setting.TXOnOff;
            deviceid = App.DevAccess.SerialDevice.Id;
            devicename = App.DevAccess.SerialDevice.Name;
            device = App.SerialDeviceSelected;

            Setting.RX1OnOff = false;
            Setting.RX2OnOff = false;
            Setting.TXOnOff = false;
            await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()), false);
            await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()), false);
        }
        /// <summary>
        /// Puts back the flags saved by Disable429Channels and resends both output modes; it holds
        /// meaningful values only after Disable429Channels has run.
        /// </summary>
        private async void Restore429Channels()
        {
            Setting.RX1OnOff = rx1;
            Setting.RX2OnOff = rx2;
            Setting.TXOnOff = tx;
            await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()), false);
            await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()), false);
        }

        private async void SelectStart_Click(object sender, RoutedEventArgs e)
        {
            // Words go to consecutive addresses starting at FPGA_UFM_Qty, one address for each
            // element of Source.
            int membaseaddress = viewmodel.FPGA_UFM_Qty;
            int membasemaxaddress = membaseaddress + viewmodel.Source.Count;
            int pageread = 0;
            byte a=0, ntimes = 0;
            byte[] data = new byte[8];
            bool ok = false, finished=false;

            // Home is made the current page because later steps cast PageContainer.Content to
            // HomePage.
            if (!rootPage.PageHeader.Text.Contains("Home"))
            {
                ((ListBoxItem)rootPage.MenuOptions.Content[0]).IsSelected = true;
                rootPage.PageHeader.Text = "Home";
                rootPage.PageContainer.NavigationService.Navigate(new Uri("/Views/HomePage.xaml", UriKind.RelativeOrAbsolute));
            }
            viewmodel.UpdateVisibility = Visibility.Hidden;
            viewmodel.SelectEnable = false;
            viewmodel.StartVisibility = Visibility.Hidden;
            viewmodel.EraseVisibility = Visibility.Hidden;
            viewmodel.PagesVisibility = Visibility.Hidden;
            viewmodel.ReConnectVisibility = Visibility.Hidden;
            viewmodel.ReConnectSuccessVisibility = Visibility.Hidden;
            viewmodel.ReConnectFailVisibility = Visibility.Hidden;
            viewmodel.InitializeVisibility = Visibility.Hidden;
            viewmodel.InitializeSuccessVisibility = Visibility.Hidden;
            viewmodel.InitializeFailVisibility = Visibility.Hidden;
            // The device identity is saved here, before anything is written, because the device is
            // closed after programming and reopened from these values.
            Disable429Channels();
            //Resets the UFM pointers
            await App.DevAccess.WriteAsync(Message.SetFPGAMemory(eFPGAMemoryFunction.ResetUFMCFM, new byte[6]), false);
            // Each memory command is followed by a 100 ms pause on the calling thread.
            Thread.Sleep(100);
            viewmodel.StartVisibility = Visibility.Visible;
            viewmodel.EraseVisibility = Visibility.Visible;
            await App.DevAccess.WriteAsync(Message.SetFPGAMemory(eFPGAMemoryFunction.EraseCFM, new byte[6]), false);
            Thread.Sleep(100);
            viewmodel.EraseDone = true;
            viewmodel.PageCount = viewmodel.Source.Count.ToString();
            viewmodel.PagesVisibility = Visibility.Visible;
            viewmodel.WarningVisibility = Visibility.Visible;
            // Every write packet starts with 0x1F 0x70, and bit 16 of the address is ORed into the
            // low bit of the second byte.
            data[0] = 0x1F;
            data[1] = 0x70;
            for (int address = membaseaddress; address < membasemaxaddress; address++)
            {
                do
                {
                    // ntimes counts attempts for the current word. It is raised before sending, so
                    // the loop gives up after the fourth failed attempt.
                    ntimes++;
                    // Address 0x12345 gives data[1] = 0x71, data[2] = 0x23, data[3] = 0x45; the
                    // word follows in data[4] to data[7], most significant byte first.
                    a = (byte)(address >> 16);
                    a &= 1;
                    data[1] |= a;
                    a = (byte)(address >> 8);
                    data[2] = a;
                    a = (byte)address;
                    data[3] = a;
                    a = (byte)(viewmodel.Source[address - membaseaddress] >> 24);
                    data[4] = a;
                    a = (byte)(viewmodel.Source[address - membaseaddress] >> 16);
                    data[5] = a;
                    a = (byte)(viewmodel.Source[address - membaseaddress] >> 8);
                    data[6] = a;
                    a = (byte)(viewmodel.Source[address - membaseaddress]);
                    data[7] = a;

                    // The acknowledge flag and received checksum are cleared before each send. The
                    // expected checksum is the low byte of the sum of all eight packet bytes, and
                    // WasFPGSMemoryWritten is awaited for the outcome.
                    Setting.ACKFPGAMemory = false;
                    Setting.SendCheckSumFPGAMemory = (byte)(data.Select(x => (int)x).Sum() & 0xFF);
                    Setting.ReceiveCheckSumFPGAMemory = 0;
                    await App.DevAccess.WriteAsync(data, false);
                    ok = await Setting.WasFPGSMemoryWritten();
                    finished = ok || ntimes > 3;
                } while (!finished);
                // When one word fails four times the loop stops and ok stays false. The device is
                // then left open, and only the end state is shown.
                if (!ok)
                {
                    MessageBox.Show("Fatal Error. Contact technical support.", "DataX-100 Update Firmware Software",
                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    break;
                }
                ntimes = 0;
                // PageNumber counts the words confirmed so far, against the PageCount taken from
                // Source.Count.
                viewmodel.PageNumber = (++pageread).ToString();
            }
            if (ok)
            {
                // After a full write the device is disconnected: pending transmission cleared,
                // bit-bang reset, port closed, and the Home page and status line updated.
                if (App.DevAccess.SerialDevice.IsDeviceConnected)
                {
                    await rootPage.ClearTransmission();
                    App.DevAccess.SerialDevice.CleanBitBang(1);
                    App.DevAccess.SerialDevice.CloseDevice();

                    if (rootPage.PageHeader.Text.Contains("Home"))
                    {
                        ((HomePage)rootPage.PageContainer.Content).UpdateConnectDisconnectButtonsAndList(true);
                    }
                    await rootPage.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, 
                        new Windows.UI.Core.DispatchedHandler(() =>
                    {
                        rootPage.NotifyUser("Disconnected from " + devicename, NotifyType.StatusMessage);
                    }));
                }

                // Home's selected list index is kept so it can be reselected once the device is
                // back.
                int sel = ((HomePage)rootPage.PageContainer.Content).SerialResultsListView.SelectedIndex;
                // The box blocks until it is dismissed, which is the cue that the device has been
                // replugged.
                if (MessageBox.Show("Unplug and plug the USB Serial Device.\nPress Ok. ", "DataX-100 Update Firmware Software",
                           MessageBoxButton.OK, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
                {
                    viewmodel.ReConnectVisibility = Visibility.Visible;
                    Mouse.OverrideCursor = Cursors.Wait;
                    // The wait cursor is cleared in finally, even if reconnection or
                    // initialisation throws.
                    try
                    {
                        ok = await ReConnectToSerialDevice();

                        if (ok)
                        {
                            viewmodel.ReConnectSuccessVisibility = Visibility.Visible;
                            viewmodel.ReConnectFailVisibility = Visibility.Hidden;
                            viewmodel.InitializeVisibility = Visibility.Visible;

                            ok = await InitializeSerialDevice();
                            viewmodel.InitializeSuccessVisibility = ok ? Visibility.Visible : Visibility.Hidden;
                            viewmodel.InitializeFailVisibility = ok ? Visibility.Hidden : Visibility.Visible;

                            if (rootPage.PageHeader.Text.Contains("Home"))
                            {
                                ((HomePage)rootPage.PageContainer.Content).SerialResultsListView.SelectedIndex = sel;
                                ((HomePage)rootPage.PageContainer.Content).UpdateConnectDisconnectButtonsAndList(false);
                            }
                        }
                        else
                        {
                            // When the reopen fails, initialisation is not tried, so both steps
                            // show as failed.
                            viewmodel.ReConnectSuccessVisibility = Visibility.Hidden;
                            viewmodel.ReConnectFailVisibility = Visibility.Visible;
                            viewmodel.InitializeVisibility = Visibility.Visible;
                            viewmodel.InitializeSuccessVisibility = Visibility.Hidden;
                            viewmodel.InitializeFailVisibility = Visibility.Visible;
                        }
                    }
                    finally { Mouse.OverrideCursor = null; }
                }
            }
            // These run in every outcome: full success, a failed word, or a failed reconnect.
            viewmodel.EndVisibility = Visibility.Visible;
            viewmodel.WarningVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// Sends the pulse setup: point count, then the high-level and low-level pulse tables. It
        /// puts both receivers in Scope mode, sends the output modes and takes success from
        /// IsPulseDefinitionCompletedAsync. In either case the user is notified and the saved
        /// channel flags are restored.
        /// </summary>
        private async Task<bool> InitializeSerialDevice()
        {
            NotifyType ntype = NotifyType.StatusMessage;
            string notification = string.Empty;

           await App.DevAccess.WriteAsync(Message.SetShapeMemoryNumberOfPoints((byte)Setting.NumberOfPoints), false);
            int[] shape = Setting.GetPulse(ePulseLevel.High, Setting.NumberOfPoints);
            await App.DevAccess.WriteAsync(Message.Set429HighLevelPulse(Setting.NumberOfPoints, shape), false);
            // A 50 ms pause separates the high-level and low-level pulse tables.
            Thread.Sleep(50);
            shape = Setting.GetPulse(ePulseLevel.Low, Setting.NumberOfPoints);
            await App.DevAccess.WriteAsync(Message.Set429LowLevelPulse(Setting.NumberOfPoints, shape), false);

            Setting.RX1Mode = eReceiverMode.Scope;
            Setting.RX2Mode = eReceiverMode.Scope;
            await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()), false);
            await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()), false);

            bool success = await Setting.IsPulseDefinitionCompletedAsync();
            if (!success)
            {
                notification = "Initialization Failed";
                ntype = NotifyType.ErrorMessage;
            }
            else
            {
                notification = "Connected to " + App.DevAccess.SerialDevice.Name;
                ntype = NotifyType.StatusMessage;
            }
            rootPage.NotifyUser(notification, ntype);
            Restore429Channels();
            return success;
        }

        /// <summary>
        /// Restores the saved device identity and tries to open the device up to 101 times. After
        /// each failure it pauses 100 ms and rescans with FindDevices, about ten seconds of pauses
        /// in all.
        /// </summary>
        private async Task<bool> ReConnectToSerialDevice()
        {
            bool success = false;
            byte ntimes = 0;

            App.DevAccess.SerialDevice.Id = deviceid;
            App.DevAccess.SerialDevice.Name = devicename;
            App.SerialDeviceSelected = device;
            do
            {
                success = App.DevAccess.SerialDevice.OpenDevice();
                if (!success)
                {
                    Thread.Sleep(100);
                    App.DevAccess.SerialDevice.FindDevices();
                }
                ntimes++;
            } while (!success && ntimes <= 100);
            if (success)
            {
                // The reopened link starts as Home's does: nothing left of the last one.
                App.DevAccess.ClearBuffer();
                // The acknowledge flags start false on the reopened link, and bit-bang is set
                // again after CleanBitBang ran on close.
                Setting.ACKHighLevel = false;
                Setting.ACKLowLevel = false;
                App.DevAccess.SerialDevice.SetBitBang(1);
                Setting.ACKMode = false;
                await App.DevAccess.WriteAsync(Message.GetVersion(), false);
                // Versions and the programming option are updated only if the device answers; the
                // output mode is sent either way.
                if (await Setting.IsGetVersionsAsync())
                {
                    rootPage.ViewModel.HardwareVersion = Setting.HardwareVersion;
                    rootPage.ViewModel.FirmwareVersion = Setting.FirmwareVersion;
                    if (App.DevAccess.Connection == eConnection.SerialPort)
                    {
                        rootPage.ViewModel.ProgrammingVisible = Visibility.Visible;
                    }
                }
                await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()), false);
            }
            // The result reflects only whether the port opened, not the version reply.
            return success;
        }
    }
}
