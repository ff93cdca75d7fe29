/*
 * Drives a receiver page: it binds a view model, mirrors stored receiver settings into radio
 * buttons and check boxes, and sends output-mode and capture commands to the device whenever a BLE
 * or serial link is connected. After loading the selected labels, Page_Loaded starts a worker
 * thread that repeatedly hands a pass to the UI dispatcher; each pass merges the entries of
 * App.DevAccess.CDARINC429 into viewmodel.Source and refreshes their engineering data. The flag
 * _done is shared between the UI thread and that loop: StartParsing clears it, StopParsing sets
 * it, and the loop checks it before each pass. Page_Unloaded puts both receivers back into Scope
 * mode, removes the event subscriptions, saves, and then stops the loop.
 */
using arinc429.Helpers;
using arinc429.Models;
using arinc429.ViewModels;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Xceed.Wpf.Toolkit.Primitives;

namespace arinc429.Views
{
    public partial class ReceiverView : Page
    {
        /// <summary>
        /// Serves as the page's DataContext, so bindings, event handlers and the polling loop all
        /// read and write this same instance.
        /// </summary>
        ReceiverViewModel viewmodel = new ReceiverViewModel();
        /// <summary>
        /// Captured when the page is constructed and used for the header text and for user
        /// notifications.
        /// </summary>
        private MainWindow rootPage = MainWindow.Current;
        /// <summary>
        /// Read by the polling loop at the start of every iteration. When it is true, the loop ends
        /// before queuing another dispatcher pass, but a pass already running still finishes.
        /// </summary>
        private bool _done;
        public ReceiverView()
        {
            this.InitializeComponent();
            
            this.DataContext = viewmodel;
            // Both subscriptions are removed again in Page_Unloaded.
            viewmodel.PropertyChanged += HandleSettingChanged;
            viewmodel.EventPropertyOnChanged += HandleEventPropertyOnChanged;
        }

        private async void Page_Loaded(object sender, RoutedEventArgs e)
        {
            App.DevAccess.PageHeader = rootPage.PageHeader.Text;
            // Any connection kind other than BLE shows the serial device's name.
            this.SelectedDeviceRun.Text = App.DevAccess.Connection == eConnection.BLE ? App.DevAccess.BLEDevice.Name : App.DevAccess.SerialDevice.Name;

            rdLOFreq.IsChecked = (Setting.RX1Speed == eFreqMode.LO);
            rdHIFreq.IsChecked = (Setting.RX1Speed == eFreqMode.HI);
            rdCh2LOFreq.IsChecked = (Setting.RX2Speed == eFreqMode.LO);
            rdch2HIFreq.IsChecked = (Setting.RX2Speed == eFreqMode.HI);

            rdRCVChannel1.IsChecked = (ReceiverSetting.Channel == eChannels.Channel1);
            rdRCVChannel2.IsChecked = (ReceiverSetting.Channel == eChannels.Channel2);
            rdRCVChannelBoth.IsChecked = (ReceiverSetting.Channel == eChannels.Both);

            // A box is ticked only when capture is LabelSDI. A CaptureLabelSDIChannel of Both
            // ticks both boxes.
            chkLabelSDICH1.IsChecked = ((ReceiverSetting.Capture == eRcvrCapture.LabelSDI) && (ReceiverSetting.CaptureLabelSDIChannel == eChannels.Channel1 || ReceiverSetting.CaptureLabelSDIChannel == eChannels.Both));
            chkLabelSDICH2.IsChecked = ((ReceiverSetting.Capture == eRcvrCapture.LabelSDI) && (ReceiverSetting.CaptureLabelSDIChannel == eChannels.Channel2 || ReceiverSetting.CaptureLabelSDIChannel == eChannels.Both));

            // Set only after the check boxes above are initialised. The check box handlers do
            // nothing while this flag is false.
            viewmodel.EnableLabelSDI = true;
            // The parameter and equipment panels are visible only when DataFormat equals 4 and
            // hidden for every other value.
            viewmodel.ParameterVisibility = (ReceiverSetting.DataFormat == 4) ? Visibility.Visible : Visibility.Hidden;
            viewmodel.Equipment = (ReceiverSetting.DataFormat == 4) ? Visibility.Visible : Visibility.Hidden;

            // EngUnitAlllabels is stored as a Visibility: Hidden selects by-label mode and Visible
            // selects all-labels mode.
            rdBylabel.IsChecked = (ReceiverSetting.EngUnitAlllabels == Visibility.Hidden);
            rdAllLabels.IsChecked = (ReceiverSetting.EngUnitAlllabels == Visibility.Visible);
            // The equipment ID input is shown only in by-label mode, the inverse of the stored
            // value.
            viewmodel.EquipmentIDVisibility = (ReceiverSetting.EngUnitAlllabels == Visibility.Hidden) ? Visibility.Visible : Visibility.Hidden; ;

            // Each selected receiver listens and the other one goes to Scope. For example,
            // Channel2 gives RX1 Scope and RX2 Listening, while Both puts both into Listening.
            Setting.RX1Mode = (ReceiverSetting.Channel == eChannels.Channel1 || ReceiverSetting.Channel == eChannels.Both) ? eReceiverMode.Listening : eReceiverMode.Scope;
            Setting.RX2Mode = (ReceiverSetting.Channel == eChannels.Channel2 || ReceiverSetting.Channel == eChannels.Both) ? eReceiverMode.Listening : eReceiverMode.Scope;

            // With no BLE or serial link connected, the settings change only locally and no
            // command is sent.
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()),false);
                await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()),false);
                await App.DevAccess.WriteAsync(Message.SetRxCaptureLabel(ReceiverSetting.GetCaptureMode()),false);
            }

            // The labels must be loaded before parsing starts, because each loop pass filters
            // incoming words against viewmodel.SelectLabels.
            await viewmodel.LoadSelectLabelsAsync();
            StartParsing();
        }

        private async void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            App.DevAccess.NoParsing = false;
            // Both receivers return to Scope when the page leaves, and the device is told so if it
            // is still connected.
            Setting.RX1Mode = eReceiverMode.Scope;
            Setting.RX2Mode = eReceiverMode.Scope;
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()),false);
                await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()),false);
            }
            viewmodel.PropertyChanged -= HandleSettingChanged;
            viewmodel.EventPropertyOnChanged -= HandleEventPropertyOnChanged;
            await viewmodel.SaveDataAsync();
            // This only raises the stop flag. A pass that is already queued on the dispatcher may
            // still run after the data has been saved.
            StopParsing();
        }

        private async void SetPulseLevelShape()
        {
            using (new WaitCursor())
            {
                Setting.ACKHighLevel = false;
                Setting.ACKLowLevel = false;

                await App.DevAccess.WriteAsync(Message.SetShapeMemoryNumberOfPoints((byte)Setting.NumberOfPoints),false);

                int[] data;
                data = Setting.GetPulse(ePulseLevel.High, Setting.NumberOfPoints);
                await App.DevAccess.WriteAsync(Message.Set429HighLevelPulse(Setting.NumberOfPoints, data),false);
                Thread.Sleep(50);

                data = Setting.GetPulse(ePulseLevel.Low, Setting.NumberOfPoints);
                await App.DevAccess.WriteAsync(Message.Set429LowLevelPulse(Setting.NumberOfPoints, data),false);

                if (!await Setting.IsPulseDefinitionCompletedAsync())
                {
                    rootPage.NotifyUser("Pulse Level Shape definition failed.", NotifyType.ErrorMessage);
                }
                else
                    rootPage.NotifyUser("", NotifyType.StatusMessage);
            }
        }

        private void HandleSettingChanged(object sender, PropertyChangedEventArgs e)
        {
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                Enum.IsDefined(typeof(eReceiverProperties), e.PropertyName);
            }
        }

        /// <summary>
        /// The sender is cast directly to ARINC429, so a sender of any other type throws. The
        /// handler reacts only to a Label change whose name is defined in eTransmitterProperties
        /// and whose new label is octal. Only then does it add the entry and clear AddingNewlabel,
        /// so non-octal input leaves the add mode active.
        /// </summary>
        private async void HandleEventPropertyOnChanged(object sender, PropertyChangedEventArgs e)
        {
            ARINC429 arinc429 = (ARINC429)sender;
            if (Enum.IsDefined(typeof(eTransmitterProperties), e.PropertyName))
            {
                if (OctalToStringConverter.IsOctal(arinc429.Label))
                {
                    var result = Enum.Parse(typeof(eTransmitterProperties), e.PropertyName);
                    if (result is eTransmitterProperties && (eTransmitterProperties)result == eTransmitterProperties.Label)
                    {
                        await viewmodel.AddNewSelectLabel();
                        viewmodel.AddingNewlabel = false;
                    }
                }
            }
        }

        private void rdRCV429Off_Checked(object sender, RoutedEventArgs e)
        {
            
        }

        private void rdRCV429On_Checked(object sender, RoutedEventArgs e)
        {
            
        }
        private void rdLOFreq_Checked(object sender, RoutedEventArgs e)
        {
            
            // RX1Speed is derived from this button's own state: LO when it is checked, HI
            // otherwise.
            viewmodel.RX1Speed = (rdLOFreq.IsChecked == true) ? eFreqMode.LO : eFreqMode.HI;
        }

        private void rdHIFreq_Checked(object sender, RoutedEventArgs e)
        {
            viewmodel.RX1Speed = (rdHIFreq.IsChecked == true) ? eFreqMode.HI : eFreqMode.LO;
        }

        /// <summary>
        /// Checked fires only for the button that became checked. Each channel handler sets the
        /// channel, maps it to the two receiver modes the same way Page_Loaded does, and pushes
        /// both output modes.
        /// </summary>
        private async void rdRCVChannel1_Checked(object sender, RoutedEventArgs e)
        {
            if (rdRCVChannel1.IsChecked == true)
            {
                viewmodel.Channel = eChannels.Channel1;
                Setting.RX1Mode = eReceiverMode.Listening;
                Setting.RX2Mode = eReceiverMode.Scope;
                if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                {
                    await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()),false);
                    await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()),false);                
                }
            }
        }

        private async void rdRCVChannel2_Checked(object sender, RoutedEventArgs e)
        {
            if (rdRCVChannel2.IsChecked == true)
            {
                viewmodel.Channel = eChannels.Channel2;
                Setting.RX1Mode = eReceiverMode.Scope;
                Setting.RX2Mode = eReceiverMode.Listening;
                if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                {
                    await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()),false);
                    await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()),false);
                }
            }
        }

        private async void rdRCVChannelBoth_Checked(object sender, RoutedEventArgs e)
        {
            if (rdRCVChannelBoth.IsChecked == true)
            {
                viewmodel.Channel = eChannels.Both;
                Setting.RX1Mode = eReceiverMode.Listening;
                Setting.RX2Mode = eReceiverMode.Listening;
                if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                {
                    await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()),false);
                    await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()),false);
                }
            }
        }
        private void DataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Editing the Label cell of the "Add" row sets AddingNewlabel.
            // HandleEventPropertyOnChanged then adds the entry once an octal label has been typed.
            if (e.Column.Header.ToString().Contains("Label") && ((ARINC429)e.Row.Item).Label.Contains("Add"))
                viewmodel.AddingNewlabel = true;
            else
                viewmodel.AddingNewlabel = false;
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // At least one entry always stays in SelectLabels, and the placeholder row whose label
            // contains "Add" can never be deleted.
            if (viewmodel.SelectLabels.Count > 1)
            {
                var label = (sender as Button).DataContext as ARINC429;
                if (!label.Label.Contains("Add"))
                {
                    MessageBoxResult result = MessageBox.Show("Are you sure you want to delete?", "Warning", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result == MessageBoxResult.Yes)
                        viewmodel.SelectLabels.Remove(label);
                }
            }
        }

        /// <summary>
        /// Each iteration queues an async lambda on the UI dispatcher. The outer await gets the
        /// lambda's Task and the inner await waits for it to finish, so passes never overlap and
        /// all control access happens on the UI thread.
        /// </summary>
        private async void AddNewItemToSource()
        {
            int selectindex = 0;
            while (true)
            {
                if (_done)
                    break;

                await await this.Dispatcher.InvokeAsync(async () =>
                {
                    // The speed radio buttons are re-synced from Setting on every pass, so speed
                    // changes made elsewhere appear here.
                    rdLOFreq.IsChecked = (Setting.RX1Speed == eFreqMode.LO);
                    rdHIFreq.IsChecked = (Setting.RX1Speed == eFreqMode.HI);
                    rdCh2LOFreq.IsChecked = (Setting.RX2Speed == eFreqMode.LO);
                    rdch2HIFreq.IsChecked = (Setting.RX2Speed == eFreqMode.HI);

                    if (App.DevAccess.CDARINC429.Count > 0)
                    {
                        foreach (var data in App.DevAccess.CDARINC429)
                        {
                            // With at most one entry in SelectLabels, every word passes this
                            // filter. Otherwise only labels listed there pass. For example, with
                            // SelectLabels holding the "Add" row and "203", only words with label
                            // 203 are merged.
                            if (viewmodel.SelectLabels.Count <= 1 || (viewmodel.SelectLabels.Count > 1 && viewmodel.SelectLabels.FirstOrDefault(a => a.Label == data.Value.Label) != null))
                            {
                                // The match key depends on the capture mode. Label capture matches
                                // on label and channel. LabelSDI with Channel1 or Channel2 also
                                // matches on SDI, but only for words whose Channel text contains
                                // that channel's numeric enum value; other words match on label
                                // and channel. Both, or any other value, always matches on label,
                                // SDI and channel. For example, with Channel1 selected, a
                                // channel-2 word with label 203 updates the existing row for 203
                                // on that channel whatever its SDI is.
                                var arinc = (ReceiverSetting.Capture == eRcvrCapture.Label)
                                ? viewmodel.Source.Select((arinc, index) => new { arinc, index }).FirstOrDefault(a => a.arinc.Label == data.Value.Label && a.arinc.Channel == data.Value.Channel)
                                : ReceiverSetting.CaptureLabelSDIChannel == eChannels.Channel1
                                ? data.Value.Channel.Contains(((int)eChannels.Channel1).ToString())
                                    ? viewmodel.Source.Select((arinc, index) => new { arinc, index }).FirstOrDefault(a => a.arinc.Label == data.Value.Label && a.arinc.SDI == data.Value.SDI && a.arinc.Channel == data.Value.Channel)
                                    : viewmodel.Source.Select((arinc, index) => new { arinc, index }).FirstOrDefault(a => a.arinc.Label == data.Value.Label && a.arinc.Channel == data.Value.Channel)
                                : ReceiverSetting.CaptureLabelSDIChannel == eChannels.Channel2
                                   ? data.Value.Channel.Contains(((int)eChannels.Channel2).ToString())
                                     ? viewmodel.Source.Select((arinc, index) => new { arinc, index }).FirstOrDefault(a => a.arinc.Label == data.Value.Label && a.arinc.SDI == data.Value.SDI && a.arinc.Channel == data.Value.Channel)
                                     : viewmodel.Source.Select((arinc, index) => new { arinc, index }).FirstOrDefault(a => a.arinc.Label == data.Value.Label && a.arinc.Channel == data.Value.Channel)
                                   : viewmodel.Source.Select((arinc, index) => new { arinc, index }).FirstOrDefault(a => a.arinc.Label == data.Value.Label && a.arinc.SDI == data.Value.SDI && a.arinc.Channel == data.Value.Channel);
                                // A matching row is updated in place, field by field, so its
                                // position in Source stays the same.
                                if (arinc != null && arinc.index >= 0)
                                {
                                    arinc.arinc.RefreshingData = true;
                                    arinc.arinc.IData = data.Value.IData;
                                    arinc.arinc.SSM = data.Value.SSM;
                                    arinc.arinc.SDI = data.Value.SDI;
                                    arinc.arinc.Parity = data.Value.Parity;
                                    arinc.arinc.Rate = data.Value.Rate;
                                    arinc.arinc.ElapsedTime = data.Value.ElapsedTime;
                                    arinc.arinc.TimeStamp = data.Value.TimeStamp;
                                    arinc.arinc.RefreshingData = false;
                                    arinc.arinc.RowStatus = eRowStatus.Added.ToString();
                                    // The row's position is passed to RefreshEngDataAsync so that
                                    // only this row's engineering data is recomputed.
                                    selectindex = arinc.index;
                                    await viewmodel.RefreshEngDataAsync(selectindex);
                                }
                                else
                                {
                                    // With no matching row, the incoming object itself is added to
                                    // Source, tagged with the current EquipmentId as hex. Its
                                    // index is then the last position.
                                    data.Value.RowStatus = eRowStatus.Added.ToString();
                                    data.Value.EquipmentId = DisplayHelpers.GetHexValue(viewmodel.EquipmentId);
                                    viewmodel.Source.Add(data.Value);
                                    selectindex = viewmodel.Source.Count - 1;
                                    await viewmodel.RefreshEngDataAsync(selectindex);
                                }
                            }
                        }
                    }
                    // This runs on every pass, even when no data has arrived.
                    await viewmodel.RemoveDeadLabels();
                }, DispatcherPriority.Normal);
                // The 25 ms pause between passes runs off the UI thread, so the UI stays
                // responsive between passes.
                Thread.Sleep(25);
            }
        }
        /// <summary>
        /// This clears the stop flag before starting the thread. Calling it again without
        /// StopParsing would start a second loop, and both loops would share the same _done flag.
        /// </summary>
        private void StartParsing()
        {
            _done = false;
            var thread = new Thread(() =>
            {
                AddNewItemToSource();
            })
            { Priority = ThreadPriority.Highest };
            // The worker is an STA thread with the highest priority. It only queues work, because
            // every control access goes through Dispatcher.InvokeAsync.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// This sets the flag and returns without waiting for the loop to exit.
        /// </summary>
        public void StopParsing()
        {
            _done = true;
        }

        private void rdAllLabels_Checked(object sender, RoutedEventArgs e)
        {
            // EngAllLabels is Visible when this button is checked and Hidden otherwise.
            // rdBylabel_Checked applies the inverse.
            viewmodel.EngAllLabels = (rdAllLabels.IsChecked == true) ? Visibility.Visible : Visibility.Hidden;
        }

        private void rdBylabel_Checked(object sender, RoutedEventArgs e)
        {
            viewmodel.EngAllLabels = (rdBylabel.IsChecked == true) ? Visibility.Hidden : Visibility.Visible;
        }

        private async void chkLabelSDICH1_Checked(object sender, RoutedEventArgs e)
        {
            if (viewmodel.EnableLabelSDI)
            {
                // Capture is LabelSDI while either box is ticked and Label when both are clear.
                // For example, ticking CH1 while CH2 is ticked gives Both. Clearing CH1 while CH2
                // is ticked gives Channel2. Clearing both keeps the previous channel but switches
                // capture back to Label.
                ReceiverSetting.Capture = (chkLabelSDICH1.IsChecked == true || chkLabelSDICH2.IsChecked == true) ? eRcvrCapture.LabelSDI : eRcvrCapture.Label;
                if (chkLabelSDICH1.IsChecked == true)
                    viewmodel.CaptureLabelSDIChannel = (chkLabelSDICH2.IsChecked == true) ? eChannels.Both : eChannels.Channel1;
                else
                    viewmodel.CaptureLabelSDIChannel = (chkLabelSDICH2.IsChecked == true) ? eChannels.Channel2 : viewmodel.CaptureLabelSDIChannel;

                // The chosen channel is copied into the stored setting before the command is
                // built, because GetCaptureMode reads ReceiverSetting.
                ReceiverSetting.CaptureLabelSDIChannel = viewmodel.CaptureLabelSDIChannel;
                if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                {
                    await App.DevAccess.WriteAsync(Message.SetRxCaptureLabel(ReceiverSetting.GetCaptureMode()),false);
                }
            }
        }

        private async void chkLabelSDICH2_Checked(object sender, RoutedEventArgs e)
        {
            if (viewmodel.EnableLabelSDI)
            {
                // This mirrors chkLabelSDICH1_Checked with the roles of the two boxes swapped. For
                // example, clearing CH2 while CH1 is ticked gives Channel1.
                ReceiverSetting.Capture = (chkLabelSDICH1.IsChecked == true || chkLabelSDICH2.IsChecked == true) ? eRcvrCapture.LabelSDI : eRcvrCapture.Label;
                if (chkLabelSDICH2.IsChecked == true)
                    viewmodel.CaptureLabelSDIChannel = (chkLabelSDICH1.IsChecked == true) ? eChannels.Both : eChannels.Channel2;
                else
                    viewmodel.CaptureLabelSDIChannel = (chkLabelSDICH1.IsChecked == true) ? eChannels.Channel1 : viewmodel.CaptureLabelSDIChannel;

                ReceiverSetting.CaptureLabelSDIChannel = viewmodel.CaptureLabelSDIChannel;

                if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                {
                    await App.DevAccess.WriteAsync(Message.SetRxCaptureLabel(ReceiverSetting.GetCaptureMode()),false);
                }
            }
        }

        private void cmdRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Only the view model's Clean is called here. Parsing keeps running, so new words can
            // fill the grid again on the next pass.
            viewmodel.Clean();
        }

    }
}
