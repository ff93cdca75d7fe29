/*
 * Code-behind for a settings page that keeps a device's signal settings in step with the user's
 * choices. Page_Loaded copies stored values from the static Setting class into the radio buttons.
 * The radio handlers write into the viewmodel, whose PropertyChanged events reach
 * HandleSettingChanged, which sends the matching Message frames through App.DevAccess.
 * Default_Click raises viewmodel.UseDefault to silence that handler while it resets everything,
 * then sends each message once itself. Writes clear an acknowledgement flag in Setting, send, then
 * await a check on Setting; EEPROM_Click also writes the FPGA memory image word by word, and
 * GetMode polls the device mode.
 */
using arinc429.Helpers;
using arinc429.Models;
using arinc429.ViewModels;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace arinc429.Views
{
   
    public partial class SettingView : Page
    {
        /// <summary>
        /// The page's DataContext and the source of the PropertyChanged events that drive device
        /// writes; each page instance creates its own.
        /// </summary>
        private SettingViewModel viewmodel = new SettingViewModel();
        /// <summary>
        /// Read once when the page is constructed; used for status messages and for disabling and
        /// re-enabling pages during device exchanges.
        /// </summary>
        private MainWindow rootPage = MainWindow.Current;
        /// <summary>
        /// Static, so this guard is shared by every SettingView instance: once any page starts the
        /// polling loop, GetMode on any later page returns at once.
        /// </summary>
        private static bool isGetModeRunning = false;

        public SettingView()
        {
            InitializeComponent();
            DataContext = viewmodel;
            // Subscribed in the constructor, so every viewmodel change made through bindings or
            // the radio handlers below can reach the device.
            viewmodel.PropertyChanged += HandleSettingChanged;
        }

        /// <summary>
        /// Sends the pulse definition in a fixed order: point count, then high-level samples, then
        /// low-level samples, then a completion check. Being async void, callers cannot await it;
        /// the caller's next statement runs as soon as this method reaches its first await.
        /// </summary>
        private async void SetPulseLevelShape()
        {
            // Inputs stay disabled for the whole sequence, so no further edit can start a second
            // definition part way through.
            Enabled(false);
            using (new WaitCursor())
            {
                // Paired with the EnablePages call below that takes the same argument.
                rootPage.DisablePages(ePages.SettingPage);
                // Both level acknowledgement flags are cleared before any frame is sent.
                Setting.ACKHighLevel = false;
                Setting.ACKLowLevel = false;
                await App.DevAccess.WriteAsync(Message.SetShapeMemoryNumberOfPoints((byte)Setting.NumberOfPoints), false);
                // Both sample arrays are built with Setting.NumberOfPoints, the same count sent in
                // the point-count message just before.
                int[] HighLevel = Setting.GetPulse(ePulseLevel.High, Setting.NumberOfPoints);
                await App.DevAccess.WriteAsync(Message.Set429HighLevelPulse(Setting.NumberOfPoints, HighLevel), false);
                // Fixed 150 ms pause between the high and low pulse frames; Thread.Sleep blocks
                // the thread instead of yielding.
                Thread.Sleep(150);
                int[] LowLevel = Setting.GetPulse(ePulseLevel.Low, Setting.NumberOfPoints);
                await App.DevAccess.WriteAsync(Message.Set429LowLevelPulse(Setting.NumberOfPoints, LowLevel), false);
                // A failed definition shows an error; success clears the status line.
                if (!await Setting.IsPulseDefinitionCompletedAsync())
                    rootPage.NotifyUser("Pulse Level Shape definition failed.", NotifyType.ErrorMessage);
                else
                    rootPage.NotifyUser("", NotifyType.StatusMessage);
                Thread.Sleep(100);
                rootPage.EnablePages(ePages.SettingPage);
                
            }
            // As on Page_Loaded: inputs are usable only while a BLE or serial device is connected.
            Enabled(App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected);
        }

        /// <summary>
        /// Runs only while a device is connected and UseDefault is false. The property name is
        /// matched to an eSettingProperties member; pulse-shape properties resend the shape, speed
        /// properties resend the shape and the output mode, mode flags resend only the output mode,
        /// second-channel properties send the Rx2 output mode, and each transition property sends
        /// its own message.
        /// </summary>
        private async void HandleSettingChanged(object sender, PropertyChangedEventArgs e)
        {
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                // Default_Click sets UseDefault while it rewrites every value, so its burst of
                // property changes sends nothing here; it sends each message once itself.
                if (!viewmodel.UseDefault)
                {
                    // Enum.IsDefined with a string matches member names exactly and
                    // case-sensitively; other names, such as the visibility properties, fall
                    // through without sending.
                    if (Enum.IsDefined(typeof(eSettingProperties), e.PropertyName))
                    {
                        object value = Enum.Parse(typeof(eSettingProperties), e.PropertyName);
                        if (value is eSettingProperties)
                        {
                            switch ((eSettingProperties)value)
                            {
                                case eSettingProperties.HighVoltage:
                                case eSettingProperties.LowVoltage:
                                case eSettingProperties.NULLLevel:
                                case eSettingProperties.DutyCycle:
                                case eSettingProperties.HighRiseFallTime:
                                case eSettingProperties.LowRiseFallTime:
                                    SetPulseLevelShape();
                                    break;
                                case eSettingProperties.HighSpeedFreq:
                                case eSettingProperties.LowSpeedFreq:
                                case eSettingProperties.TxSpeed:
                                    // SetPulseLevelShape is not awaited, so the output-mode write
                                    // below starts once that method reaches its first await.
                                    SetPulseLevelShape();
                                    await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()), false);
                                    break;
                                case eSettingProperties.XMT429Enable:
                                case eSettingProperties.RCV429Enable:
                                case eSettingProperties.Master:
                                case eSettingProperties.LevelShifting:
                                case eSettingProperties.OneFullLoad:
                                    await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()), false);
                                    break;
                                case eSettingProperties.Tx2Speed:
                                case eSettingProperties.XMT2429Enable:
                                case eSettingProperties.RCV2429Enable:
                                    await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()), false);
                                    break;
                                case eSettingProperties.NullToOne:
                                    await App.DevAccess.WriteAsync(Message.SetNullToOne(Setting.GetNulltoOne()), false);
                                    break;
                                case eSettingProperties.OneToNull:
                                    await App.DevAccess.WriteAsync(Message.SetOneToNull(Setting.GetOneToNull()), false);
                                    break;
                                case eSettingProperties.NullToZero:
                                    await App.DevAccess.WriteAsync(Message.SetNullToZero(Setting.GetNullToZero()), false);
                                    break;
                                case eSettingProperties.ZeroToNull:
                                    await App.DevAccess.WriteAsync(Message.SetZeroToNull(Setting.GetZetoToNull()), false);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the radio buttons from the stored Setting values, not from the viewmodel, then
        /// enables inputs only if a device is connected.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            App.DevAccess.PageHeader = rootPage.PageHeader.Text;
            // Any connection other than BLE shows the serial device's name.
            SelectedDeviceRun.Text = App.DevAccess.Connection == eConnection.BLE ? App.DevAccess.BLEDevice.Name : App.DevAccess.SerialDevice.Name;
            rdLShiftingYes.IsChecked = Setting.LevelShifting;
            rdLShiftingNo.IsChecked = !Setting.LevelShifting;
            rdMaster.IsChecked = Setting.Master;
            rdSlave.IsChecked = !Setting.Master;
            // The LO and HI buttons are set separately; if TXSpeed is neither value, both stay
            // unchecked.
            rdLOFreq.IsChecked = (Setting.TXSpeed == eFreqMode.LO) ? true : false;
            rdHIFreq.IsChecked = (Setting.TXSpeed == eFreqMode.HI) ? true : false;
            rdXMT429Off.IsChecked = !Setting.TXOnOff;
            rdXMT429On.IsChecked = Setting.TXOnOff;          
            rdRCV429Off.IsChecked = !Setting.RX1OnOff;
            rdRCV429On.IsChecked = Setting.RX1OnOff;
            rdRCV2429Off.IsChecked = !Setting.RX2OnOff;
            rdRCV2429On.IsChecked = Setting.RX2OnOff;
            rdOneLoad.IsChecked = (Setting.OneFullLoad == e429Load.OneLoad) ? true : false;
            rdFullLoad.IsChecked = (Setting.OneFullLoad == e429Load.FullLoad) ? true : false;
            rdTx2Off.IsChecked = !Setting.TX2OnOff;
            rdTx2On.IsChecked = Setting.TX2OnOff;
            rdTx2LOFreq.IsChecked = (Setting.TX2Speed == eFreqMode.LO) ? true : false;
            rdTx2HIFreq.IsChecked = (Setting.TX2Speed == eFreqMode.HI) ? true : false;
            Enabled(App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected);
        }

        /// <summary>
        /// Called with false while the pulse definition is being sent and with the connection state
        /// elsewhere; it covers every input group, the EEPROM button included.
        /// </summary>
        private void Enabled (bool value)
        {
            Mode.IsEnabled = value;
            LevelShifting.IsEnabled = value;
            PulseHighLevel.IsEnabled = value;
            PulseNullLevel.IsEnabled = value;
            PulseLowlevel.IsEnabled = value;
            DutyCycle.IsEnabled = value;
            TXSpeed.IsEnabled = value;
            HiSpeedFreq.IsEnabled = value;
            HIRiseFallTime.IsEnabled = value;
            LOSpeedFreq.IsEnabled = value;
            LORiseFallTime.IsEnabled = value;
            XMT429Enable.IsEnabled = value;
            RCV429Enable.IsEnabled = value;
            RCV2429Enable.IsEnabled = value;
            OneFullLoad.IsEnabled = value;
            StoreEEPROM.IsEnabled = value;
            NullToOne.IsEnabled = value;
            OneToNull.IsEnabled = value;
            ZeroToNull.IsEnabled = value;
            NullToZero.IsEnabled = value;
            TX2Speed.IsEnabled = value;
            Tx2Enable.IsEnabled = value;
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void rdSlave_Checked(object sender, RoutedEventArgs e)
        {
            // Slave checked stores Master as false; the level-shifting choice is shown only in
            // slave mode and hidden in master mode.
            viewmodel.Master = (rdSlave.IsChecked == true)? false: true;
            viewmodel.LevelShiftingVisibility = System.Windows.Visibility.Visible;
        }

        private void rdMaster_Checked(object sender, RoutedEventArgs e)
        {
            viewmodel.Master = (rdMaster.IsChecked == true) ? true : false;
            viewmodel.LevelShiftingVisibility = System.Windows.Visibility.Hidden;
        }

        private void rdTxSpeed_Checked(object sender, RoutedEventArgs e)
        {
            // The speed comes from whichever button is checked; if neither is, it falls back to
            // Setting.RX1Speed.
            eFreqMode speed = ((rdLOFreq.IsChecked == true)) ? eFreqMode.LO : ((rdHIFreq.IsChecked == true) ? eFreqMode.HI : Setting.RX1Speed);
            viewmodel.TxSpeed = speed;
            // A speed the pulse can't take is not kept; the button of the kept speed is shown.
            if (viewmodel.TxSpeed != speed)
                (viewmodel.TxSpeed == eFreqMode.LO ? rdLOFreq : rdHIFreq).IsChecked = true;
            // Shows the frequency and rise/fall inputs of the kept speed and hides the other pair;
            // any other speed value leaves visibility unchanged.
            switch (viewmodel.TxSpeed)
            {
                case eFreqMode.HI:
                    viewmodel.LOSpeedFreqVisible = System.Windows.Visibility.Hidden;
                    viewmodel.LORiseFallTimeVisible = System.Windows.Visibility.Hidden;
                    viewmodel.HISpeedFreqVisible = System.Windows.Visibility.Visible;
                    viewmodel.HIRiseFallTimeVisible = System.Windows.Visibility.Visible;
                    break;
                case eFreqMode.LO:
                    viewmodel.LOSpeedFreqVisible = System.Windows.Visibility.Visible;
                    viewmodel.LORiseFallTimeVisible = System.Windows.Visibility.Visible;
                    viewmodel.HISpeedFreqVisible = System.Windows.Visibility.Hidden;
                    viewmodel.HIRiseFallTimeVisible = System.Windows.Visibility.Hidden;
                    break;
            }
        }

        private void rdXMT429Off_Checked(object sender, RoutedEventArgs e)
        {
            // Each On/Off pair writes one property: the Off handler stores the inverse of its own
            // button, so whichever handler fires, the value matches the checked button.
            viewmodel.XMT429Enable = (rdXMT429Off.IsChecked == true) ? false : true;
        }

        private void rdXMT429On_Checked(object sender, RoutedEventArgs e)
        {
            viewmodel.XMT429Enable =  (rdXMT429On.IsChecked == true) ? true : false; 
        }

        private void rdRCV429Off_Checked(object sender, RoutedEventArgs e)
        {
            viewmodel.RCV429Enable = (rdRCV429Off.IsChecked == true) ? false : true;
        }

        private void rdRCV429On_Checked(object sender, RoutedEventArgs e)
        {
            viewmodel.RCV429Enable = (rdRCV429On.IsChecked == true) ? true : false;
        }

        private void rdRCV2429Off_Checked(object sender, RoutedEventArgs e)
        {
            viewmodel.RCV2429Enable = (rdRCV2429Off.IsChecked == true) ? false : true;
        }

        private void rdRCV2429On_Checked(object sender, RoutedEventArgs e)
        {
            viewmodel.RCV2429Enable = (rdRCV2429On.IsChecked == true) ? true : false;
        }

        private void rdLShiftingYes_Checked(object sender, RoutedEventArgs e)
        {
            viewmodel.LevelShifting = (rdLShiftingYes.IsChecked == true) ? true : false;
        }

        private void rdLShiftingNo_Checked(object sender, RoutedEventArgs e)
        {
            viewmodel.LevelShifting = (rdLShiftingNo.IsChecked == true) ? false : true;
        }

        /// <summary>
        /// Polls the device mode every 500 ms. The loop has no exit; further calls while it runs
        /// return at once.
        /// </summary>
        private async void GetMode()
        {
            // The guard is set before the first await and never cleared, so the loop below runs
            // once for the life of the process.
            if (isGetModeRunning)
                return;
            isGetModeRunning = true;
            while (true)
            {
                // The status line is cleared at the start of every cycle.
                rootPage.NotifyUser("", NotifyType.StatusMessage);
                using (WaitCursor waitCursor = new WaitCursor())
                {
                    // With no device connected a cycle only waits and tries again, so polling
                    // resumes by itself once a device connects.
                    if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                    {
                        rootPage.DisablePages(ePages.MeasurementPage);
                        // The mode acknowledgement is cleared before the request; the awaited
                        // check decides between the timeout message and a cleared status.
                        Setting.ACKMode = false;
                        await App.DevAccess.WriteAsync(Message.GetMode(), false);
                        if (await Setting.IsGetModedAsync() == false)
                            rootPage.NotifyUser("Get Mode timeout", NotifyType.ErrorMessage);
                        else
                            rootPage.NotifyUser("", NotifyType.StatusMessage);
                        rootPage.EnablePages(ePages.MeasurementPage);

                    }
                }
                // Task.Delay yields between polls instead of blocking the thread.
                await Task.Delay(500);
            }
        }

        private void GetMode_Click(object sender, RoutedEventArgs e)
        {
            GetMode();
        }

        private void rdOneFullLoad_Checked(object sender, RoutedEventArgs e)
        {
            viewmodel.OneFullLoad = (rdOneLoad.IsChecked == true) ? e429Load.OneLoad: e429Load.FullLoad;
        }

        /// <summary>
        /// Builds an 8-byte frame: byte 0 fixed at 31, byte 1 holding 0x70 with bit 16 of the
        /// address, bytes 2–3 the low 16 address bits, bytes 4–7 the content, most significant byte
        /// first. Address bits above 16 are dropped. Example: address 0x1ABCD with content
        /// 0x12345678 gives 31, 0x71, 0xAB, 0xCD, 0x12, 0x34, 0x56, 0x78.
        /// </summary>
        private async Task<bool> WriteFPGAMemContent(int address, int content)
        {
            byte[] message = new byte[8];

            // Both acknowledgement fields are reset before each frame is sent.
            Setting.ACKFPGAMemory = false;
            Setting.ACKFPGACommand = 0;
            message[0] = 31;
            message[1] = (byte)( 0x70 | (byte)((address >> 16) & 0x01) );
            message[2] = (byte)(address >> 8);
            message[3] = (byte)address;
            message[4] = (byte)(content >> 24);
            message[5] = (byte)(content >> 16);
            message[6] = (byte)(content >> 8);
            message[7] = (byte)(content);
            // The checksum is the sum of all eight bytes cut to its low 8 bits. For the example
            // frame above the sum is 796, stored as 796 − 768 = 28 (0x1C).
            Setting.SendCheckSumFPGAMemory = (byte)message.Sum(b => b);
            await App.DevAccess.WriteAsync(message, false);
            // Waits for an acknowledgement tagged 0x70, the same tag placed in byte 1 above, whose
            // echo carries the checksum sent.
            return await Setting.WasFPGAMemoryAddressReceived(0x70) && await Setting.WasFPGSMemoryWritten();
        }
        /// <summary>
        /// Copies the settings into the FPGA memory image, sends a reset and then an erase with 100
        /// ms pauses, then writes one word for each eFPGAMapMemory member. Every word is attempted
        /// even after a failure, and a single error is reported at the end.
        /// </summary>
        private async void EEPROM_Click(object sender, RoutedEventArgs e)
        {
			bool okwriting = true;
            using (new WaitCursor())
            {
                Setting.UpdateFPGAMemoryContent();
                Setting.ACKMode = false;
                await App.DevAccess.WriteAsync(Message.SetFPGAMemory(eFPGAMemoryFunction.ResetUFMCFM, new byte[6]), false);
                Thread.Sleep(100);
                await App.DevAccess.WriteAsync(Message.SetFPGAMemory(eFPGAMemoryFunction.EraseUFM, new byte[6]), false);
                Thread.Sleep(100);
                foreach (eFPGAMapMemory fpgaMem in Enum.GetValues(typeof(eFPGAMapMemory)))
                {
                    // Each enum value serves both as the device address and as the index into
                    // Setting.FPGAMemory.
                    bool wasWriteOK = await WriteFPGAMemContent((int)fpgaMem, (int)Setting.FPGAMemory[(int)fpgaMem].Content);
                    // The write is awaited before this line, so a false okwriting never skips
                    // later writes; it only keeps the result false.
                    okwriting = okwriting && wasWriteOK;
                }

            }
			if(!okwriting)
                rootPage.NotifyUser("EEPROM write error", NotifyType.ErrorMessage);
			else
                rootPage.NotifyUser("", NotifyType.StatusMessage);
		}

        /// <summary>
        /// Resets the viewmodel to defaults with UseDefault raised, sets one radio button of each
        /// pair to match, sends the pulse shape and every output and transition message once, then
        /// clears UseDefault.
        /// </summary>
        private async void Default_Click(object sender, RoutedEventArgs e)
        {
            viewmodel.UseDefault = true;
            viewmodel.SetDefaultValues();
            rdMaster.IsChecked = viewmodel.Master;
            rdLShiftingYes.IsChecked = viewmodel.LevelShifting;
            rdLOFreq.IsChecked = (viewmodel.TxSpeed == eFreqMode.LO) ? true : false;
            rdXMT429On.IsChecked = viewmodel.XMT429Enable;
            rdRCV429On.IsChecked = viewmodel.RCV429Enable;
            rdRCV2429On.IsChecked = viewmodel.RCV2429Enable;
            rdOneLoad.IsChecked = (viewmodel.OneFullLoad == e429Load.OneLoad) ? true: false;
            rdTx2LOFreq.IsChecked = (viewmodel.Tx2Speed == eFreqMode.LO) ? true : false;
            rdTx2On.IsChecked = viewmodel.XMT2429Enable;
            // Not awaited, so the writes below start once SetPulseLevelShape reaches its first
            // await, and UseDefault is cleared before the pulse sequence finishes.
            SetPulseLevelShape();
            await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()), false);
            await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()), false);
            await App.DevAccess.WriteAsync(Message.SetNullToOne(Setting.GetNulltoOne()), false);
            await App.DevAccess.WriteAsync(Message.SetOneToNull(Setting.GetOneToNull()), false);
            await App.DevAccess.WriteAsync(Message.SetNullToZero(Setting.GetNullToZero()), false);
            await App.DevAccess.WriteAsync(Message.SetZeroToNull(Setting.GetZetoToNull()), false);
            viewmodel.UseDefault = false;
        }

        private void rdTx2Speed_Checked(object sender, RoutedEventArgs e)
        {
            // Any state other than the LO button being checked stores HI.
            viewmodel.Tx2Speed = (rdTx2LOFreq.IsChecked == true) ? eFreqMode.LO : eFreqMode.HI;
        }

        private void rdTx2Off_Checked(object sender, RoutedEventArgs e)
        {
            viewmodel.XMT2429Enable = (rdTx2Off.IsChecked == true) ? false : true;
        }

        private void rdTx2On_Checked(object sender, RoutedEventArgs e)
        {
            viewmodel.XMT2429Enable = (rdTx2On.IsChecked == true) ? true : false;
        }
    }
}
