/*
 * Code-behind for a WPF page that edits a grid of ARINC 429 rows, with an optional receiver panel
 * on the same page. Edits to a row become queue commands sent through App.DevAccess to whichever
 * BLE or serial device is connected. It also saves and loads the rows and the two transmit channel
 * settings as XML, and runs loop simulations whose cancellation source lives on the main window.
 * Page_Loaded copies the static Setting, TransmitterSetting and ReceiverSetting values into the
 * controls and then into the device. A background polling loop, started and stopped through the
 * _done flag, merges received words into the receiver grid. Page_Unloaded saves both view models
 * and puts both receive channels back in scope mode.
 */
using arinc429.Helpers;
using arinc429.Models;
using arinc429.ViewModels;
using HamburgerMenu;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace arinc429.Views
{
    public partial class TransmitterView : Page
    {
        /// <summary>
        /// Used as the page's DataContext. Its PropertyChanged and EventPropertyOnChanged events
        /// are the page's main input from the grid and the settings controls.
        /// </summary>
        public TransmitterViewModel viewmodel = new TransmitterViewModel();
        /// <summary>
        /// Stop flag for the receiver polling loop. StartParsing clears it and StopParsing sets it,
        /// and the loop reads it once per pass.
        /// </summary>
        private bool _done;
        /// <summary>
        /// Captured once, when the page is constructed. It is used for notifications, the page
        /// header, enabling and disabling pages, and the shared loop cancellation source.
        /// </summary>
        private MainWindow rootPage = MainWindow.Current;

        /// <summary>
        /// Subscribes to the transmitter view model and to its receiver view model, which is cast
        /// to ReceiverViewModel. Page_Unloaded removes these same handlers.
        /// </summary>
        public TransmitterView()
        {
            this.InitializeComponent();
            DataContext = viewmodel;
            viewmodel.PropertyChanged += HandleSettingChanged;
            viewmodel.EventPropertyOnChanged += HandleEventPropertyOnChanged;
            ((ReceiverViewModel)viewmodel.RxViewModel).EventPropertyOnChanged += HandleRxEventPropertyOnChanged;
            // Lets the page take keyboard focus, which Page_Loaded requests first.
            Focusable = true;
        }

        /// <summary>
        /// Restores the controls from the static settings, loads the rows, and then pushes the
        /// receiver modes to the device. Device writes happen only when a BLE or serial device is
        /// connected.
        /// </summary>
        private async void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(this);
            App.DevAccess.PageHeader = rootPage.PageHeader.Text;
            // Shows the name of the device for whichever connection type is active. Any value
            // other than BLE is treated as serial.
            SelectedDeviceRun.Text = App.DevAccess.Connection == eConnection.BLE ? App.DevAccess.BLEDevice.Name : App.DevAccess.SerialDevice.Name;
            rdTx1Off.IsChecked = !Setting.TXOnOff;
            rdTx1On.IsChecked = Setting.TXOnOff;
            rdTx1LOFreq.IsChecked = Setting.TXSpeed == eFreqMode.LO;
            rdTx1HIFreq.IsChecked = Setting.TXSpeed == eFreqMode.HI;

            rdTx2Off.IsChecked = !Setting.TX2OnOff;
            rdTx2On.IsChecked = Setting.TX2OnOff;
            rdTx2LOFreq.IsChecked = Setting.TX2Speed == eFreqMode.LO;
            rdTx2HIFreq.IsChecked = Setting.TX2Speed == eFreqMode.HI;
            // The stored equipment id is converted with GetHexValue before the lookup, and the
            // returned entry's Description is used directly.
            viewmodel.EquipmentDescription = App.LEquipments.FindEquipment(DisplayHelpers.GetHexValue(TransmitterSetting.EquipmentId)).Description;
            // Parameter columns are shown only when the stored data format is 4. The same test
            // drives Equipment below.
            viewmodel.ParameterVisibility = TransmitterSetting.DataFormat == 4 ? Visibility.Visible : Visibility.Hidden;
            // The controls below are enabled only if either device reports a connection. Offline,
            // the grid and the channel controls stay disabled.
            XMT429Enable.IsEnabled = App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected;
            XMTBusSpeed.IsEnabled = App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected;
            TransmitterGrid.IsEnabled = App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected;
            viewmodel.LoadEnable = App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected;
            // Save starts enabled only when more than one row exists. Delete also refuses to
            // remove the last row.
            viewmodel.SaveEnable = App.XMTARINC429.Count > 1;
            viewmodel.Equipment = TransmitterSetting.DataFormat == 4 ? Visibility.Visible : Visibility.Hidden;
            // Exactly one of the two radio buttons is checked, so By label corresponds to Hidden
            // and All labels to Visible.
            rdBylabel.IsChecked = TransmitterSetting.EngUnitAlllabels == Visibility.Hidden;
            rdAllLabels.IsChecked = TransmitterSetting.EngUnitAlllabels == Visibility.Visible;
            // The equipment id input is visible only in by-label mode, which is the opposite of
            // EngUnitAlllabels.
            viewmodel.EquipmentIDVisibility = TransmitterSetting.EngUnitAlllabels == Visibility.Hidden ? Visibility.Visible : Visibility.Hidden;
            // The rows are loaded before the receiver and the loop state are restored, so both of
            // those see the loaded source.
            await viewmodel.LoadDataAsync();
            if (TransmitterSetting.ShowingReceiver)
                viewmodel.ShowReceiver();
            // Puts the Start and Stop buttons into their running state if a loop was still marked
            // as running when the page was last left.
            if (TransmitterSetting.RunningLoop)
                LoopSimulationControls(eStatus.ON);

            //Receiver
            rdLOFreq.IsChecked = Setting.RX1Speed == eFreqMode.LO;
            // Each channel's LO and HI buttons are set from a single stored speed, so at most one
            // of the two is checked.
            rdHIFreq.IsChecked = Setting.RX1Speed == eFreqMode.HI;

            rdCh2LOFreq.IsChecked = Setting.RX2Speed == eFreqMode.LO;
            rdch2HIFreq.IsChecked = Setting.RX2Speed == eFreqMode.HI;

            // Restores the receiver channel selection; Channel1, Channel2 and Both each map to one
            // radio button.
            rdRCVChannel1.IsChecked = ReceiverSetting.Channel == eChannels.Channel1;
            rdRCVChannel2.IsChecked = ReceiverSetting.Channel == eChannels.Channel2;
            rdRCVChannelBoth.IsChecked = ReceiverSetting.Channel == eChannels.Both;
            // A box is checked only in Label+SDI capture mode and when the stored capture channel
            // is its own channel or Both.
            chkLabelSDICH1.IsChecked = ReceiverSetting.Capture == eRcvrCapture.LabelSDI && (ReceiverSetting.CaptureLabelSDIChannel == eChannels.Channel1 || ReceiverSetting.CaptureLabelSDIChannel == eChannels.Both);
            chkLabelSDICH2.IsChecked = ReceiverSetting.Capture == eRcvrCapture.LabelSDI && (ReceiverSetting.CaptureLabelSDIChannel == eChannels.Channel2 || ReceiverSetting.CaptureLabelSDIChannel == eChannels.Both);
            // Set only after both Label+SDI boxes have been restored, so their handlers do nothing
            // before this point if the flag was still false.
            viewmodel.EnableLabelSDI = true;
            ((ReceiverViewModel)viewmodel.RxViewModel).ParameterVisibility = ReceiverSetting.DataFormat == 4 ? Visibility.Visible : Visibility.Hidden;
            ((ReceiverViewModel)viewmodel.RxViewModel).Equipment = ReceiverSetting.DataFormat == 4 ? Visibility.Visible : Visibility.Hidden;
            ((ReceiverViewModel)viewmodel.RxViewModel).EquipmentId = ReceiverSetting.EquipmentId;
            ((ReceiverViewModel)viewmodel.RxViewModel).EquipmentIDVisibility = ReceiverSetting.EngUnitAlllabels == Visibility.Hidden ? Visibility.Visible : Visibility.Hidden;
            // A receive channel listens when it is selected, alone or through Both; otherwise it
            // stays in scope mode. For example, Channel2 gives RX1 Scope and RX2 Listening.
            Setting.RX1Mode = ReceiverSetting.Channel == eChannels.Channel1 || ReceiverSetting.Channel == eChannels.Both ? eReceiverMode.Listening : eReceiverMode.Scope;
            Setting.RX2Mode = ReceiverSetting.Channel == eChannels.Channel2 || ReceiverSetting.Channel == eChannels.Both ? eReceiverMode.Listening : eReceiverMode.Scope;
            // Sends the two output modes and the capture mode just computed, so the device matches
            // the restored controls.
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                // The output mode sent here depends on RX1Mode, which was set just above.
                await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()), false);
                await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()), false);
                await App.DevAccess.WriteAsync(Message.SetRxCaptureLabel(ReceiverSetting.GetCaptureMode()), false);
            }
            // Runs last, after the receiver visibility and format have been set.
            await ((ReceiverViewModel)viewmodel.RxViewModel).LoadSelectLabelsAsync();
        }

        /// <summary>
        /// Unsubscribes the transmitter handlers, saves the rows, and sets both channels back to
        /// scope mode on the device. It then saves the receiver and ends the polling loop.
        /// </summary>
        private async void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            viewmodel.PropertyChanged -= HandleSettingChanged;
            viewmodel.EventPropertyOnChanged -= HandleEventPropertyOnChanged;
            // Saves after the handlers are detached, so any property changes made while saving do
            // not send device commands.
            await viewmodel.SaveDataAsync();
            App.DevAccess.NoParsing = false;
            // Both channels leave listening mode when the page is left; the two writes below pass
            // this on to the device if one is connected.
            Setting.RX1Mode = eReceiverMode.Scope;
            Setting.RX2Mode = eReceiverMode.Scope;
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()), false);
                await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()), false);
            }
            ((ReceiverViewModel)viewmodel.RxViewModel).EventPropertyOnChanged -= HandleRxEventPropertyOnChanged;
            await ((ReceiverViewModel)viewmodel.RxViewModel).SaveDataAsync();
            // Only sets the stop flag. The polling loop exits at its next check.
            StopParsing();
        }

        /// <summary>
        /// Uploads the transmit pulse shape: first the point count, then the high-level pulse, a 50
        /// ms gap, and the low-level pulse. It then asks whether the definition completed and
        /// reports the result.
        /// </summary>
        private async void SetPulseLevelShape()
        {
            // Shows a wait cursor and keeps the transmitter page's navigation disabled for the
            // whole upload. The pages are re-enabled on both outcomes.
            using (new WaitCursor())
            {
                rootPage.DisablePages(ePages.TransmitterPage);
                // Both acknowledgement flags are cleared before anything is sent, so their old
                // values are gone when the completion check runs.
                Setting.ACKHighLevel = false;
                Setting.ACKLowLevel = false;
                // The point count is cast to a byte for the message. The same count sizes both
                // pulse arrays below.
                await App.DevAccess.WriteAsync(Message.SetShapeMemoryNumberOfPoints((byte)Setting.NumberOfPoints), false);
                //High Level
                int[] Pulse = Setting.GetPulse(ePulseLevel.High, Setting.NumberOfPoints);
                await App.DevAccess.WriteAsync(Message.Set429HighLevelPulse(Setting.NumberOfPoints, Pulse), false);
                // Blocks the calling thread for 50 ms between the high and low pulse windows.
                Thread.Sleep(50); //Represent a time gap between two sending windows
                //Low Level
                int[] pulsee = Setting.GetPulse(ePulseLevel.Low, Setting.NumberOfPoints);
                await App.DevAccess.WriteAsync(Message.Set429LowLevelPulse(Setting.NumberOfPoints, pulsee), false);
                // On failure an error is shown. On success an empty status message replaces any
                // earlier one.
                if (!await Setting.IsPulseDefinitionCompletedAsync())
                    rootPage.NotifyUser($"Pulse Level Shape definition failed.", NotifyType.ErrorMessage);           
                else
                    rootPage.NotifyUser("", NotifyType.StatusMessage);           
                // Also reached after a failed check, because the failure only produces a
                // notification.
                rootPage.EnablePages(ePages.TransmitterPage);
            }
        }

        /// <summary>
        /// Reacts to transmitter setting changes, but only while a device is connected. It ignores
        /// any property name that is not an eTransmitterProperties member.
        /// </summary>
        private async void HandleSettingChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                if (Enum.IsDefined(typeof(eTransmitterProperties), e.PropertyName))
                    if (Enum.Parse(typeof(eTransmitterProperties), e.PropertyName) is eTransmitterProperties enumPropertyName)
                        switch (enumPropertyName)
                        {
                            // SetPulseLevelShape is not awaited. It returns at its first awaited
                            // write, so the output mode write below can interleave with the pulse
                            // upload.
                            case eTransmitterProperties.TXSpeed:
                                SetPulseLevelShape();
                                await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()), false);
                                break;
                            // Enabling or disabling channel 1 only resends the output mode built
                            // from the current Setting values.
                            case eTransmitterProperties.XMT429Enable:
                                await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()), false);
                                break;
                            // Enabling channel 2 and changing its speed both send the same RX2
                            // output mode message.
                            case eTransmitterProperties.XMT2429Enable:
                            case eTransmitterProperties.TX2Speed:
                                await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()), false);
                                break;
                            // Hiding the receiver stops the polling loop and restores the page
                            // title as the header. Showing it starts the loop and uses a combined
                            // header.
                            case eTransmitterProperties.ReceiverVisibility:
                                if (viewmodel.ReceiverVisibility == Visibility.Hidden)
                                {
                                    StopParsing();
                                    App.DevAccess.PageHeader = rootPage.PageHeader.Text;
                                }
                                else
                                {
                                    StartParsing();
                                    App.DevAccess.PageHeader = "Transmitter Receiver";
                                }
                                break;
                        }
        }

        /// <summary>
        /// Handles a property change on a single grid row (the sender). It turns the change into
        /// queue commands for the device. A rate of 0 is sent to take a row's word out of the
        /// queue, and a parsed rate is sent to queue it.
        /// </summary>
        private async void HandleEventPropertyOnChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The sender must be an ARINC429 row; any other type makes this cast throw.
            ARINC429 Data = (ARINC429)sender;
            // Set when a transmitting row moved channel, so that it is queued again on its new
            // channel even if its word and rate did not change.
            bool itwaschangedchannel = false;
            // A row is queued only on a channel that the unit has, not while its cell is retyped.
            if (Data.Channel != "1" && Data.Channel != "2")
                return;
            // All further work applies only to names defined in eTransmitterProperties.
            if (Enum.IsDefined(typeof(eTransmitterProperties), e.PropertyName))
            {
                // While no loop is running, Start is shown only if the format is 4 and at least
                // one looped row has an octal label.
                if (viewmodel.StopSimulationVisibility == Visibility.Hidden)
                {
                    viewmodel.StartSimulationVisibility = viewmodel.DataFormat != 4 ? Visibility.Hidden :
                        viewmodel.Source.Count(row => row.IsLoop && OctalToStringConverter.IsOctal(row.Label)) > 0 ? Visibility.Visible : Visibility.Hidden;
                }
                if (Enum.Parse(typeof(eTransmitterProperties), e.PropertyName) is eTransmitterProperties enumPropertyName)
                    switch (enumPropertyName)
                    {
                        // Turning loop on for a row that is transmitting removes it from the
                        // periodic queue with rate 0. Turning loop off queues it again with its
                        // parsed rate.
                        case eTransmitterProperties.IsLoop:
                            // The row must have an octal label and no Save in progress, and a
                            // device must be connected; otherwise the toggle changes nothing on
                            // the device.
                            if (OctalToStringConverter.IsOctal(Data.Label))
                                if (!App.DevAccess.CleanningTransmission)
                                    if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                                        if (Data.IsLoop)
                                        {
                                            if (Data.Transmitting)
                                            {
                                                await App.DevAccess.WriteAsync(Message.SendQueue429(Data.Channel, (byte)Data.Index, Data.GetArinc429(), 0), false);
                                                Data.Transmitting = false;
                                            }
                                        }
                                        else
                                        {
                                            // The word and rate sent here become the last-sent
                                            // pair, which the default branch compares against.
                                            ushort parsedRate;
                                            uint word = Data.GetArinc429();
                                            // A rate that does not parse as ushort becomes 0. For
                                            // example, "100" gives 100, while "abc" or "70000"
                                            // give 0.
                                            ushort rate = UInt16.TryParse(Data.Rate, out parsedRate) ? parsedRate : (ushort)0;
                                            App.DevAccess.LastData = word;
                                            App.DevAccess.LastRate = rate;
                                            await App.DevAccess.WriteAsync(Message.SendQueue429(Data.Channel, (byte)Data.Index, word, rate), false);
                                            Data.Transmitting = true;
                                        }
                            break;
                        // Handles every other property, for octal labels only. While Save is
                        // resetting the rows, only the channel index is updated and nothing is
                        // sent.
                        default:
                            if (OctalToStringConverter.IsOctal(Data.Label))
                                if (!App.DevAccess.CleanningTransmission)
                                {
                                    // Any row edit enables Save again.
                                    viewmodel.SaveEnable = true;
                                    switch (enumPropertyName)
                                    {
                                        // A new label or equipment id changes the engineering view
                                        // of the row, so it is recomputed by index.
                                        case eTransmitterProperties.Label:
                                        case eTransmitterProperties.EquipmentId:
                                            await viewmodel.RefreshEngDataAsync(Data.Index);
                                            break;
                                        // When a transmitting, non-looped row moves channel, it is
                                        // first removed with rate 0 under its previous channel and
                                        // index. It then gets the next free index on its new
                                        // channel.
                                        case eTransmitterProperties.Channel:
                                            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                                                if (Data.Transmitting && Data.Channel != Data.PreviousChannel && !Data.IsLoop)
                                                {
                                                    await App.DevAccess.WriteAsync(Message.SendQueue429(Data.PreviousChannel, (byte)Data.Index, Data.GetArinc429(), 0), false);
                                                    Int16 indexchannel = viewmodel.GetChannelNextIndex(Data.Channel, Data.Id);
                                                    // Index is replaced before PreviousChannel is
                                                    // updated, so the send below uses the new channel
                                                    // and the new index.
                                                    Data.Index = viewmodel.UpdateChannelIndex(Data.Id, indexchannel, Data.Channel);
                                                    Data.PreviousChannel = Data.Channel;
                                                    itwaschangedchannel = true;
                                                }
                                            break;
                                    }
                                    // Looped rows are not queued from here; the running loop
                                    // drives them.
                                    if (!Data.IsLoop)
                                        if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                                        {
                                            ushort parsedRate;
                                            uint word = Data.GetArinc429();
                                            ushort rate = UInt16.TryParse(Data.Rate, out parsedRate) ? parsedRate : (ushort)0;
                                            // LastData and LastRate form one pair shared by all
                                            // rows. An edit is sent only when its word or rate
                                            // differs from the last pair sent by any row, or when
                                            // the row just moved channel.
                                            if ((App.DevAccess.LastData != word || App.DevAccess.LastRate != rate) | itwaschangedchannel)
                                            {
                                                App.DevAccess.LastData = word;
                                                App.DevAccess.LastRate = rate;
                                                await App.DevAccess.WriteAsync(Message.SendQueue429(Data.Channel, (byte)Data.Index, word, rate), false);
                                                Data.Transmitting = true;
                                                itwaschangedchannel = false;
                                            }
                                        }
                                }
                                else
                                {
                                    // Reached while Save is resetting the rows. A channel change
                                    // only renumbers the row on its new channel, without any
                                    // device write.
                                    switch (enumPropertyName)
                                    {
                                        case eTransmitterProperties.Channel:
                                            if (Data.Channel != Data.PreviousChannel)
                                            {
                                                Int16 indexchannel = viewmodel.GetChannelNextIndex(Data.Channel, Data.Id);
                                                await viewmodel.UpdateChannelIndexAsync(Data.Id, indexchannel, Data.Channel);
                                            }
                                            break;
                                    }
                                }
                            break;
                    }
            }
        }

        /// <summary>
        /// In the receiver panel, typing an octal label into a row adds a new selection label
        /// entry. No other property has an effect here.
        /// </summary>
        private async void HandleRxEventPropertyOnChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ARINC429 Data = (ARINC429)sender;
            if (Enum.IsDefined(typeof(eTransmitterProperties), e.PropertyName))
                if (OctalToStringConverter.IsOctal(Data.Label))
                    if (Enum.Parse(typeof(eTransmitterProperties), e.PropertyName) is eTransmitterProperties enumPropertyName)
                        switch (enumPropertyName)
                        {
                            case eTransmitterProperties.Label:
                                await ((ReceiverViewModel)viewmodel.RxViewModel).AddNewSelectLabel();
                                break;
                        }
        }

        /// <summary>
        /// The Off and On handlers agree: checking Off gives false and checking On gives true, so
        /// whichever of them fires leaves the same value.
        /// </summary>
        private void rdXMT429Off_Checked(object sender, RoutedEventArgs e) => viewmodel.XMT429Enable = !(rdTx1Off.IsChecked == true);

        private void rdXMT429On_Checked(object sender, RoutedEventArgs e) => viewmodel.XMT429Enable = rdTx1On.IsChecked == true;

        /// <summary>
        /// Setting TXSpeed triggers the pulse upload and output mode write in HandleSettingChanged
        /// when a device is connected.
        /// </summary>
        private void rdLOFreq_Checked(object sender, RoutedEventArgs e) => viewmodel.TXSpeed = rdTx1LOFreq.IsChecked == true ? eFreqMode.LO : eFreqMode.HI;

        private void rdHIFreq_Checked(object sender, RoutedEventArgs e) => viewmodel.TXSpeed = rdTx1HIFreq.IsChecked == true ? eFreqMode.HI : eFreqMode.LO;

        /// <summary>
        /// Deletes a row after a confirmation, but never the last remaining row and never a row
        /// whose label contains "Add".
        /// </summary>
        private async void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (viewmodel.Source.Count > 1)
            {
                Button button = sender as Button;
                ARINC429 Item = button.DataContext as ARINC429;
                if (!Item.Label.Contains("Add"))
                    if (MessageBox.Show("Are you sure you want to delete?", rootPage.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                        {
                            // If connected, sends the row with rate 0 so it leaves the device
                            // queue before it is removed from the list.
                            await App.DevAccess.WriteAsync(Message.SendQueue429(Item.Channel, (byte)Item.Index, Item.GetArinc429(), 0), false);
                            // Resets the shared last-sent pair so that the next edit is compared
                            // against zero values.
                            App.DevAccess.LastData = 0;
                            App.DevAccess.LastRate = 0;
                        }
                        viewmodel.Source.Remove(Item);
                        // Save stays enabled only while more than one row remains.
                        viewmodel.SaveEnable = viewmodel.Source.Count > 1;
                    }
            }
        }

        #region  Persistance
        /// <summary>
        /// Serializes to indented XML with no XML declaration. The empty namespace entry stops the
        /// serializer from adding its default namespace attributes. The two overloads below do the
        /// same for their own types.
        /// </summary>
        private static string ToXML(XmtrSetting o)
        {
            var ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            var ser = new XmlSerializer(typeof(XmtrSetting));
            var settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            using (StringWriter textWriter = new StringWriter())
            {
                // The XmlWriter is disposed before the text is read, which flushes its buffered
                // output into the StringWriter.
                using (var xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    ser.Serialize(xmlWriter, o, ns);
                }
                return textWriter.ToString();
            }
        }
        private static string ToXML(System.Collections.ObjectModel.ObservableCollection<ARINC429> o)
        {
            var ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            var ser = new XmlSerializer(typeof(System.Collections.ObjectModel.ObservableCollection<ARINC429>));
            var settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            using (StringWriter textWriter = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    ser.Serialize(xmlWriter, o, ns);
                }
                return textWriter.ToString();
            }
        }
        private static string ToXML(TransmitterFile o)
        {
            var ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            var ser = new XmlSerializer(typeof(TransmitterFile));
            var settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            using (StringWriter textWriter = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    ser.Serialize(xmlWriter, o, ns);
                }
                return textWriter.ToString();
            }
        }
        /// <summary>
        /// Writes the two channel settings, the equipment id, the data format name and all rows to
        /// the chosen XML file. Any existing file is replaced.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            var SetupSaveFileDialog = new SaveFileDialog();
            SetupSaveFileDialog.Filter = "Transmitter Files (*.xml) | *.xml";
            SetupSaveFileDialog.Title = "Save a Transmitter File";
            SetupSaveFileDialog.ShowDialog();
            // If the file name is not an empty string open it for saving.
            if (SetupSaveFileDialog.FileName != "")
            {
                // Transmitting is cleared on every row while this flag is set. Any change events
                // those resets raise therefore go through the no-write branch of the row handler.
                App.DevAccess.CleanningTransmission = true;
                // ToList forces the Select to run, so the assignment inside it is applied to every
                // row.
                viewmodel.Source.Select(c => { c.Transmitting = false; return c; }).ToList();
                App.DevAccess.CleanningTransmission = false;
                FileStream output = new FileStream(SetupSaveFileDialog.FileName, FileMode.Create, FileAccess.Write, FileShare.Read);
                StreamWriter sw = new StreamWriter(output);
                // Channel 1 is stored first and channel 2 second; Load reads them back by those
                // positions. DataFormat is stored as the eDataFormat name of the stored number.
                TransmitterFile TF = new TransmitterFile
                {
                    Setting = new XmtrSetting()
                    {
                        Channels = new List<Channel> {
                            new Channel { Id = 1, Enable = Setting.TXOnOff, Speed = Setting.TXSpeed.ToString()},
                            new Channel { Id = 2, Enable = Setting.TX2OnOff, Speed = Setting.TX2Speed.ToString() }
                        },
                        EquipmentId = viewmodel.EquipmentId,
                        DataFormat = ((eDataFormat)TransmitterSetting.DataFormat).ToString()
                    },
                    LARINC429 = viewmodel.Source.ToList()
                };
                var ss = ToXML(TF);
                sw.WriteLine(ss);
                sw.Dispose();
                output.Dispose();
            }
        }

        /// <summary>
        /// Replaces the rows and channel settings from an XML file chosen by the user. Any running
        /// loop is stopped first and the device transmission is cleared. Errors are shown in a
        /// message box, and LoadDataAsync runs afterwards in every case, including a cancelled
        /// dialog.
        /// </summary>
        private async void LoadButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Open a Transmitter File";
            ofd.Filter = "Transmitter Files (*.xml) | *.xml";
            ofd.ShowDialog();
            if (ofd.FileName != "")
            {
                try
                {
                    // Cancels a running loop and waits 200 ms on the UI thread before clearing the
                    // transmission.
                    if (TransmitterSetting.RunningLoop)
                    {
                        rootPage.LoopTokenSource.Cancel();
                        Thread.Sleep(200);                        
                    }
                    await rootPage.ClearTransmission();
                    // Both row collections are emptied before the file is read. If the read fails,
                    // the page is left with no rows.
                    viewmodel.Source.Clear();
                    App.XMTARINC429.Clear();
                    XmlSerializer reader = new XmlSerializer(typeof(TransmitterFile));
                    using (StreamReader file = new StreamReader(ofd.FileName))
                    {
                        TransmitterFile TF = reader.Deserialize(file) as TransmitterFile;
                        // If the file has no row list, App.XMTARINC429 keeps the empty list
                        // cleared above.
                        if (TF.LARINC429 != null)
                            App.XMTARINC429 = TF.LARINC429;
                        if (TF.Setting != null)
                        {
                            viewmodel.EquipmentId = TF.Setting.EquipmentId;
                            // An unrecognised format name leaves DataFormat unchanged.
                            // Enum.TryParse also accepts numeric strings.
                            if (Enum.TryParse(TF.Setting.DataFormat, out eDataFormat val))
                                viewmodel.DataFormat = (int)val;
                            // Channel settings are applied only when at least two channels are
                            // present. Channel 1 is applied only through its radio buttons.
                            if (TF.Setting.Channels != null && TF.Setting.Channels.Count >= 2)
                            {
                                if (TF.Setting.Channels[0].Enable)
                                {
                                    rdTx1Off.IsChecked = false;
                                    rdTx1On.IsChecked = true;
                                }
                                else
                                {
                                    rdTx1Off.IsChecked = true;
                                    rdTx1On.IsChecked = false;
                                }
                                if (Enum.TryParse(TF.Setting.Channels[0].Speed, out eFreqMode stvalTx1Speed))
                                {
                                    if (stvalTx1Speed == eFreqMode.LO)
                                    {
                                        rdTx1LOFreq.IsChecked = true;
                                        rdTx1HIFreq.IsChecked = false;
                                    }
                                    else
                                    {
                                        rdTx1LOFreq.IsChecked = false;
                                        rdTx1HIFreq.IsChecked = true;
                                    }
                                }
                                if (TF.Setting.Channels[1].Enable)
                                {
                                    rdTx2Off.IsChecked = false;
                                    rdTx2On.IsChecked = true;
                                }
                                else
                                {
                                    rdTx2Off.IsChecked = true;
                                    rdTx2On.IsChecked = false;
                                }
                                if (Enum.TryParse(TF.Setting.Channels[1].Speed, out eFreqMode stvalTx2Speed))
                                {
                                    // Channel 2's speed is set on the view model directly, as well
                                    // as through its radio buttons.
                                    viewmodel.TX2Speed = stvalTx2Speed;
                                    if (stvalTx2Speed == eFreqMode.LO)
                                    {
                                        rdTx2LOFreq.IsChecked = true;
                                        rdTx2HIFreq.IsChecked = false;
                                    }
                                    else
                                    {
                                        rdTx2LOFreq.IsChecked = false;
                                        rdTx2HIFreq.IsChecked = true;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, rootPage.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            // Rebuilds the grid from the loaded or cleared data, even after an error or a
            // cancelled dialog.
            await viewmodel.LoadDataAsync();
        }

        #endregion
        
        /// <summary>
        /// Each channel 2 handler works like its channel 1 counterpart. Changing these properties
        /// resends the RX2 output mode when a device is connected.
        /// </summary>
        private void rdTx2LOFreq_Checked(object sender, RoutedEventArgs e) => viewmodel.TX2Speed = rdTx2LOFreq.IsChecked == true ? eFreqMode.LO : eFreqMode.HI;
        
        private void rdTx2HIFreq_Checked(object sender, RoutedEventArgs e) => viewmodel.TX2Speed = rdTx2HIFreq.IsChecked == true ? eFreqMode.HI : eFreqMode.LO;
        
        private void rdTx2Off_Checked(object sender, RoutedEventArgs e) => viewmodel.XMT2429Enable = !(rdTx2Off.IsChecked == true);
        
        private void rdTx2On_Checked(object sender, RoutedEventArgs e) => viewmodel.XMT2429Enable = rdTx2On.IsChecked == true;
        
        private void TransmitterGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
        }

        /// <summary>
        /// Commits the pending edit as soon as the current cell changes, so the bound row updates
        /// and its change handlers run without waiting for the row to be left.
        /// </summary>
        private void TransmitterGrid_CurrentCellChanged(object sender, EventArgs e) => ((DataGrid)sender).CommitEdit();
        
        /// <summary>
        /// The transmitter and receiver panels always share the engineering-unit mode: By label
        /// gives Hidden and All labels gives Visible.
        /// </summary>
        private void rdBylabel_Checked(object sender, RoutedEventArgs e)
        {
            viewmodel.EngAllLabels = rdBylabel.IsChecked == true ? Visibility.Hidden : Visibility.Visible;
            ((ReceiverViewModel)viewmodel.RxViewModel).EngAllLabels = rdBylabel.IsChecked == true ? Visibility.Hidden : Visibility.Visible;
        }
        
        private void rdAllLabels_Checked(object sender, RoutedEventArgs e)
        {
            viewmodel.EngAllLabels = rdAllLabels.IsChecked == true ? Visibility.Visible : Visibility.Hidden;
            ((ReceiverViewModel)viewmodel.RxViewModel).EngAllLabels = rdAllLabels.IsChecked == true ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Sends the altitude of each sample to label 203, one every period ms, until the list ends
        /// or the token is cancelled. An empty list stops at once. Cancellation during Task.Delay
        /// throws.
        /// </summary>
        public async Task RunSimulation(List<Intruder> data, int period, CancellationToken cancellationToken)
        {
            // Position in data. The loop ends when it reaches data.Count.
            int index = 0;
            while (!cancellationToken.IsCancellationRequested)
            {
                if (!cancellationToken.IsCancellationRequested)
                {
                    // Example: with 3 samples and period 1000, updates are sent at about 0, 1 and
                    // 2 s. After a final 1 s delay the index equals the count and the loop ends.
                    if (index >= data.Count) break;
                    // Only the first row with label 203 in the source receives the altitude,
                    // formatted as its default string.
                    await viewmodel.UpdateDataAsync("203", data[index].Altitude.ToString());
                    index++;
                    await Task.Delay(period, cancellationToken);
                }
            }
        }

        /// <summary>
        /// ON marks a loop as running, swaps Start for Stop, and disables Load and Save. OFF
        /// disposes the shared token source and restores the buttons.
        /// </summary>
        private void LoopSimulationControls(eStatus status)
        {
            switch (status)
            {
                case eStatus.ON:
                    TransmitterSetting.RunningLoop = true;
                    viewmodel.StartSimulationVisibility = Visibility.Hidden;
                    viewmodel.StopSimulationVisibility = Visibility.Visible;
                    viewmodel.LoadEnable = false;
                    viewmodel.SaveEnable = false;
                    break;
                case eStatus.OFF:
                    // After this dispose, the next run must create a new source, which
                    // StartSimulation_Click does.
                    rootPage.LoopTokenSource.Dispose();
                    viewmodel.StopSimulationVisibility = Visibility.Hidden;
                    viewmodel.StartSimulationVisibility = Visibility.Visible;
                    viewmodel.LoadEnable = App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected;
                    // Save is re-enabled if at least one row exists.
                    viewmodel.SaveEnable = viewmodel.Source.Count >= 1;
                    break;
            }
        }

        private void CleanLoopTxQueue() { }

        /// <summary>
        /// Takes every looped row out of the device queue with rate 0 and clears its Transmitting
        /// flag. Without a device connected, nothing changes.
        /// </summary>
        private async Task StopLoopTxQueueAsync()
        {
            // Takes a snapshot, so changes to the source during the awaits do not affect the
            // iteration.
            var Loops = viewmodel.Source.Where(row => row.IsLoop).ToList();
            foreach (var Row in Loops)
            {
                if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                {
                    uint data = Row.GetArinc429();
                    await App.DevAccess.WriteAsync(Message.SendQueue429(Row.Channel, (byte)Row.Index, data, 0), false);
                    Row.Transmitting = false;
                }
            }
        }

        /// <summary>
        /// A fresh token source is made for each run, since OFF disposes the previous one. The
        /// await returns when all row tasks finish or on cancel; the Delay(-1) task faults on
        /// cancel, and Task.WhenAny does not rethrow that. When every loop has ended by itself (an
        /// intruders file replayed to its end) the controls go back here; Stop does it otherwise.
        /// </summary>
        private async void StartSimulation_Click(object sender, RoutedEventArgs e)
        {
            // The ON call below depends on this new source.
            rootPage.LoopTokenSource = new CancellationTokenSource();
            LoopSimulationControls(eStatus.ON);
            List<Task> tasks = new List<Task>();
            // Every looped row gets its own task. A row with label 203 can replay a file, and all
            // other rows run an LAction.
            foreach (var Row in viewmodel.Source.Where(row => row.IsLoop).ToList())
            {
                // A looped pressure altitude (label 203) can replay the altitudes of an intruders
                // file instead of its range.
                OpenFileDialog intruders = new OpenFileDialog { Title = "Open an Intruders File (Cancel loops the range)", Filter = "Intruder Files (*.csv) | *.csv" };
                // The dialog is shown only for label 203, because of short-circuit evaluation.
                // Cancelling it makes the row run its range as an LAction instead.
                if (Row.Label == "203" && intruders.ShowDialog() == true)
                {
                    List<Intruder> data;
                    try
                    {
                        data = await AccessFile.ReadDataAsync(intruders.FileName);
                    }
                    catch (Exception ex)
                    {
                        // As Load does with a file that does not read: the user is told, and the
                        // loops already started are stopped and the controls put back.
                        MessageBox.Show(ex.Message, rootPage.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                        rootPage.LoopTokenSource.Cancel();
                        // Waits for the tasks already started to finish after the cancel, then
                        // clears their queue entries.
                        await Task.WhenAll(tasks);
                        await StopLoopTxQueueAsync();
                        LoopSimulationControls(eStatus.OFF);
                        return;
                    }
                    // LoopPeriod "500" gives 500 ms; empty, "0" or "-5" give 1000 ms. ContinueWith
                    // runs whether the replay ends, is cancelled or faults, and it clears
                    // RunningLoop.
                    tasks.Add(RunSimulation(data, int.TryParse(Row.LoopPeriod, out int period) && period > 0 ? period : 1000, rootPage.LoopTokenSource.Token)
                        .ContinueWith(t => TransmitterSetting.RunningLoop = false));
                    // Skips the LAction, so a replayed row has only the replay task.
                    continue;
                }
                var action = new LAction { Data = Row };
                // Each range loop runs on the thread pool with the shared token.
                tasks.Add(Task.Run(async () => await action.Execute(rootPage.LoopTokenSource.Token)));
            }
            // This run's token is captured here, so the check after the await does not read a
            // source that a later Start or OFF has replaced or disposed.
            CancellationToken token = rootPage.LoopTokenSource.Token;
            // Delay(-1) never completes except by cancellation, so this await ends either when
            // every loop finishes or when Stop (or an error path) cancels the token.
            await Task.WhenAny(Task.WhenAll(tasks), Task.Delay(-1, token));
            // On cancellation, Stop or the error path is responsible for restoring the controls.
            if (!token.IsCancellationRequested)
                LoopSimulationControls(eStatus.OFF);
        }

        /// <summary>
        /// The stop order is: cancel, wait for the loop to report that it ended, take the looped
        /// rows out of the queue, then restore the buttons.
        /// </summary>
        private async void StopSimulation_Click(object sender, RoutedEventArgs e)
        {
            rootPage.LoopTokenSource.Cancel();
            await TransmitterSetting.IsLoopRunning();
            await StopLoopTxQueueAsync();
            LoopSimulationControls(eStatus.OFF);
        }

        /// <summary>
        /// Each channel handler acts only for the button that became checked. It sets the receiver
        /// channel and both receive modes, then resends both output modes if connected. Channel1
        /// gives Listening/Scope, Channel2 gives Scope/Listening, and Both gives
        /// Listening/Listening.
        /// </summary>
        private async void rdRCVChannel1_Checked(object sender, RoutedEventArgs e)
        {
            if (rdRCVChannel1.IsChecked == true)
            {
                ((ReceiverViewModel)viewmodel.RxViewModel).Channel = eChannels.Channel1;
                Setting.RX1Mode = eReceiverMode.Listening;
                Setting.RX2Mode = eReceiverMode.Scope;
                if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                {
                    await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()), false);
                    await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()), false);
                }
            }
        }
        
        private async void rdRCVChannel2_Checked(object sender, RoutedEventArgs e)
        {
            if (rdRCVChannel2.IsChecked == true)
            {
                ((ReceiverViewModel)viewmodel.RxViewModel).Channel = eChannels.Channel2;
                Setting.RX1Mode = eReceiverMode.Scope;
                Setting.RX2Mode = eReceiverMode.Listening;
                if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                {
                    await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()), false);
                    await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()), false);
                }
            }
        }
        
        private async void rdRCVChannelBoth_Checked(object sender, RoutedEventArgs e)
        {
            if (rdRCVChannelBoth.IsChecked == true)
            {
                ((ReceiverViewModel)viewmodel.RxViewModel).Channel = eChannels.Both;
                Setting.RX1Mode = eReceiverMode.Listening;
                Setting.RX2Mode = eReceiverMode.Listening;
                if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                {
                    await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()), false);
                    await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()), false);
                }
            }
        }

        /// <summary>
        /// Removes a receiver selection label after a confirmation. At least one entry always
        /// remains, and an entry whose label contains "Add" is never removed.
        /// </summary>
        private void RxDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (((ReceiverViewModel)viewmodel.RxViewModel).SelectLabels.Count > 1)
            {
                Button button = sender as Button;
                ARINC429 Item = button.DataContext as ARINC429;
                if (!Item.Label.Contains("Add"))
                    if (MessageBox.Show("Are you sure you want to delete?", "Warning", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        ((ReceiverViewModel)viewmodel.RxViewModel).SelectLabels.Remove(Item);
            }
        }

        /// <summary>
        /// A new label is being added only when the edit starts in a column whose header contains
        /// "Label", on the row whose label contains "Add".
        /// </summary>
        private void RXDataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            ((ReceiverViewModel)viewmodel.RxViewModel).AddingNewlabel = (e.Column.Header.ToString().Contains("Label") && ((ARINC429)e.Row.Item).Label.Contains("Add"));
        }

        private void RxrdAllLabels_Checked(object sender, RoutedEventArgs e) { }

        private void RXrdBylabel_Checked(object sender, RoutedEventArgs e) { }

        /// <summary>
        /// Runs on the thread from StartParsing and polls every 25 ms until _done is set. All grid
        /// work is posted to the dispatcher, and each pass ends before the next one is posted.
        /// </summary>
        private async void AddNewItemToSource()
        {
            // Index of the receiver row updated most recently, passed to RefreshEngDataAsync.
            var selectindex = 0;
            while (true)
            {
                // _done is read once per pass, so a stop takes effect only after the current pass
                // and its 25 ms sleep.
                if (_done) break;
                else
                    await await Dispatcher.InvokeAsync(async () =>
                    {
                        // The receiver speed buttons are resynced from Setting on every pass.
                        rdLOFreq.IsChecked = Setting.RX1Speed == eFreqMode.LO;
                        rdHIFreq.IsChecked = Setting.RX1Speed == eFreqMode.HI;

                        rdCh2LOFreq.IsChecked = Setting.RX2Speed == eFreqMode.LO;
                        rdch2HIFreq.IsChecked = Setting.RX2Speed == eFreqMode.HI;
                        // Each received item is used only if no selection filter exists (one entry
                        // or fewer) or if its label is among the selected labels.
                        if ((App.DevAccess.CDARINC429.Count) > 0)
                            foreach (var item in App.DevAccess.CDARINC429)
                                if (((ReceiverViewModel)viewmodel.RxViewModel).SelectLabels.Count <= 1 || (((ReceiverViewModel)viewmodel.RxViewModel).SelectLabels.Count > 1 && ((ReceiverViewModel)viewmodel.RxViewModel).SelectLabels.FirstOrDefault(selected => selected.Label == item.Value.Label) != null))
                                {
                                    // Label capture matches on label and channel. In Label+SDI
                                    // capture, SDI also has to match, except for an item whose
                                    // channel does not contain the selected capture channel's
                                    // number. For example, with Channel1 selected, items on
                                    // channel 2 that share a label and have different SDIs update
                                    // one row.
                                    var exist = ReceiverSetting.Capture == eRcvrCapture.Label ?
                                    ((ReceiverViewModel)viewmodel.RxViewModel).Source.Select((arinc, index) => new { arinc, index }).FirstOrDefault(row => row.arinc.Label == item.Value.Label && row.arinc.Channel == item.Value.Channel) :
                                    ReceiverSetting.CaptureLabelSDIChannel == eChannels.Channel1 ?
                                        item.Value.Channel.Contains(((int)eChannels.Channel1).ToString()) ? ((ReceiverViewModel)viewmodel.RxViewModel).Source.Select((arinc, index) => new { arinc, index }).FirstOrDefault(row => row.arinc.Label == item.Value.Label && row.arinc.SDI == item.Value.SDI && row.arinc.Channel == item.Value.Channel) :
                                        ((ReceiverViewModel)viewmodel.RxViewModel).Source.Select((arinc, index) => new { arinc, index }).FirstOrDefault(row => row.arinc.Label == item.Value.Label && row.arinc.Channel == item.Value.Channel) :
                                            ReceiverSetting.CaptureLabelSDIChannel == eChannels.Channel2 ?
                                                item.Value.Channel.Contains(((int)eChannels.Channel2).ToString()) ? ((ReceiverViewModel)viewmodel.RxViewModel).Source.Select((arinc, index) => new { arinc, index }).FirstOrDefault(row => row.arinc.Label == item.Value.Label && row.arinc.SDI == item.Value.SDI && row.arinc.Channel == item.Value.Channel) :
                                                ((ReceiverViewModel)viewmodel.RxViewModel).Source.Select((arinc, index) => new { arinc, index }).FirstOrDefault(row => row.arinc.Label == item.Value.Label && row.arinc.Channel == item.Value.Channel) :
                                            ((ReceiverViewModel)viewmodel.RxViewModel).Source.Select((arinc, index) => new { arinc, index }).FirstOrDefault(row => row.arinc.Label == item.Value.Label && row.arinc.SDI == item.Value.SDI && row.arinc.Channel == item.Value.Channel);
                                    // A match updates the existing row's fields in place and keeps
                                    // its position in the grid.
                                    if (exist != null && exist.index >= 0)
                                    {
                                        // RefreshingData stays true while the received fields are
                                        // copied in, and goes false before RowStatus is set.
                                        exist.arinc.RefreshingData = true;
                                        exist.arinc.IData = item.Value.IData;
                                        exist.arinc.SSM = item.Value.SSM;
                                        exist.arinc.SDI = item.Value.SDI;
                                        exist.arinc.Parity = item.Value.Parity;
                                        exist.arinc.Rate = item.Value.Rate;
                                        exist.arinc.ElapsedTime = item.Value.ElapsedTime;
                                        exist.arinc.TimeStamp = item.Value.TimeStamp;
                                        exist.arinc.RefreshingData = false;
                                        exist.arinc.RowStatus = eRowStatus.Added.ToString(); //Only for presentation in Grid
                                        selectindex = exist.index;
                                        await ((ReceiverViewModel)viewmodel.RxViewModel).RefreshEngDataAsync(selectindex);
                                    }
                                    else
                                    {
                                        // An unmatched item is tagged, given the transmitter's
                                        // equipment id in hex form, and appended, so its index is
                                        // the last one.
                                        item.Value.RowStatus = eRowStatus.Added.ToString();//Only for presentation in Grid
                                        item.Value.EquipmentId = DisplayHelpers.GetHexValue(viewmodel.EquipmentId);
                                        ((ReceiverViewModel)viewmodel.RxViewModel).Source.Add(item.Value);
                                        selectindex = ((ReceiverViewModel)viewmodel.RxViewModel).Source.Count - 1;
                                        await ((ReceiverViewModel)viewmodel.RxViewModel).RefreshEngDataAsync(selectindex);
                                    }
                                }
                        // Runs at the end of every pass, after the new items have been merged.
                        await ((ReceiverViewModel)viewmodel.RxViewModel).RemoveDeadLabels();
                    }, DispatcherPriority.Normal);
                // Sets the minimum gap between passes, which gives at most about 40 passes per
                // second.
                Thread.Sleep(25);
            }
        }

        /// <summary>
        /// Each call starts another polling loop on a new thread at highest priority in a
        /// single-threaded apartment. All of these loops share the single _done flag, so one
        /// StopParsing ends every one of them.
        /// </summary>
        private void StartParsing()
        {
            _done = false;
            Thread t = new Thread(() => { AddNewItemToSource(); }) { Priority = ThreadPriority.Highest };
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        /// <summary>
        /// Only sets the flag; any running loop stops at its next check.
        /// </summary>
        public void StopParsing() => _done = true;

        /// <summary>
        /// Label+SDI capture is on if either box is checked. Both boxes checked gives Both; only
        /// this box gives its own channel. If this box is unchecked and the other is checked, the
        /// other's channel is used. If neither is checked, capture becomes Label and the channel
        /// value is left unchanged.
        /// </summary>
        private async void chkLabelSDICH1_Checked(object sender, RoutedEventArgs e)
        {
            if (viewmodel.EnableLabelSDI)
            {
                ReceiverSetting.Capture = chkLabelSDICH1.IsChecked == true || chkLabelSDICH2.IsChecked == true ? eRcvrCapture.LabelSDI : eRcvrCapture.Label;
                if (chkLabelSDICH1.IsChecked == true)
                    ((ReceiverViewModel)viewmodel.RxViewModel).CaptureLabelSDIChannel = chkLabelSDICH2.IsChecked == true ? eChannels.Both : eChannels.Channel1;
                else
                    ((ReceiverViewModel)viewmodel.RxViewModel).CaptureLabelSDIChannel = chkLabelSDICH2.IsChecked == true ? eChannels.Channel2 : ((ReceiverViewModel)viewmodel.RxViewModel).CaptureLabelSDIChannel;
                // The static setting copies the view model's value, so GetCaptureMode below sees
                // the new channel.
                ReceiverSetting.CaptureLabelSDIChannel = ((ReceiverViewModel)viewmodel.RxViewModel).CaptureLabelSDIChannel;
                if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                {
                    await App.DevAccess.WriteAsync(Message.SetRxCaptureLabel(ReceiverSetting.GetCaptureMode()), false);
                }
            }
        }
        
        /// <summary>
        /// Mirror of the channel 1 handler, with the roles of the two boxes swapped.
        /// </summary>
        private async void chkLabelSDICH2_Checked(object sender, RoutedEventArgs e) {
            if (viewmodel.EnableLabelSDI)
            {
                ReceiverSetting.Capture = chkLabelSDICH1.IsChecked == true || chkLabelSDICH2.IsChecked == true ? eRcvrCapture.LabelSDI : eRcvrCapture.Label;
                if (chkLabelSDICH2.IsChecked == true)
                    ((ReceiverViewModel)viewmodel.RxViewModel).CaptureLabelSDIChannel = chkLabelSDICH1.IsChecked == true ? eChannels.Both : eChannels.Channel2;
                else
                    ((ReceiverViewModel)viewmodel.RxViewModel).CaptureLabelSDIChannel = chkLabelSDICH1.IsChecked == true ? eChannels.Channel1 : ((ReceiverViewModel)viewmodel.RxViewModel).CaptureLabelSDIChannel;
                ReceiverSetting.CaptureLabelSDIChannel = ((ReceiverViewModel)viewmodel.RxViewModel).CaptureLabelSDIChannel;
                if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                {
                    await App.DevAccess.WriteAsync(Message.SetRxCaptureLabel(ReceiverSetting.GetCaptureMode()), false);
                }
            }
        }
        
        /// <summary>
        /// Calls Clean on the receiver view model.
        /// </summary>
        private void cmdRefresh_Click(object sender, RoutedEventArgs e) => ((ReceiverViewModel)viewmodel.RxViewModel).Clean();

        /// <summary>
        /// Makes the same ShowReceiver call that Page_Loaded uses to restore the receiver state.
        /// </summary>
        private void SwitchReceiver_Click(object sender, RoutedEventArgs e) => viewmodel.ShowReceiver();
    }
}
