/*
 * Runs a WPF page showing two ARINC 429 receive channels and one transmit channel, each as a
 * header string plus a data grid, with RX1, RX2 and TX settings deciding which sections appear.
 * Page_Loaded builds headers and column titles from App.DT400Setup, clears the receive sources,
 * starts a background parser thread and then loads transmit rows; Page_Unloaded stops the parser
 * and saves transmit rows. On each pass the parser copies entries from App.DevAccess.CDARINC429
 * into RCV1Source or RCV2Source on the Dispatcher, updating rows matched by label and channel and
 * appending unmatched ones. Transmit row edits arrive through the view model's
 * EventPropertyOnChanged and are written to a connected BLE or serial device only when the sent
 * word or rate changes. Keyboard actions share _channel and _tooltip to switch the active
 * receiver, cycle data formats and open or close a help tooltip.
 */
using arinc429.Helpers;
using arinc429.Models;
using arinc429.ViewModels.DT400H;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Thread = System.Threading.Thread;

namespace arinc429.Views.DT400H
{
    /// <summary>
    /// Interaction logic for DTReceiverView.xaml
    /// </summary>
    public partial class DTReceiverView : Page
    {
        /// <summary>
        /// Stop flag for the parser loop. StartParsing clears it, StopParsing sets it, and
        /// AddNewItemToSource checks it once at the top of each pass, so a pass already running
        /// still finishes after the flag is set.
        /// </summary>
        private bool _done = false;
        /// <summary>
        /// Single view model for the page. The constructor makes it the DataContext, so the XAML
        /// bindings for headers, sources and column visibility all read from this instance.
        /// </summary>
        private DTReceiverViewModel viewmodel = new DTReceiverViewModel();
        /// <summary>
        /// One help popup reused for both receiver and transmit help. Whether it is open gates the
        /// keyboard actions in UpdateUIElement.
        /// </summary>
        private ToolTip _tooltip = new ToolTip();
        /// <summary>
        /// Read from MainWindow.Current when the page is constructed. Page_Loaded and Page_Unloaded
        /// write the shared page header through it.
        /// </summary>
        private MainWindow rootPage = MainWindow.Current;
        /// <summary>
        /// Records which header text last took keyboard focus. Only the three header focus handlers
        /// at the end of the class write it.
        /// </summary>
        private eDTReceiverProperties _ctrlgotfocus;
        /// <summary>
        /// Header element to refocus when the page loads again. It stays null until the first load,
        /// and that is how Page_Loaded tells a first load from a return visit.
        /// </summary>
        private UIElement _elementgotfocus = null;
        //
        private eDT400Channels _channel = eDT400Channels.RCV1;
        /// <summary>
        /// Active channel. Set it before the page loads to choose which header gets the █ marker
        /// and the first focus. UpdateUIElement changes it when the user switches between the two
        /// receivers.
        /// </summary>
        public eDT400Channels Channel
        {
            get { return this._channel; }
            set { this._channel = value; }
        }

        /// <summary>
        /// Wires the view model before any load. PropertyChanged goes to HandlePropertyChanged, and
        /// EventPropertyOnChanged goes to HandleEventPropertyOnChanged, which sends transmit
        /// changes to the device.
        /// </summary>
        public DTReceiverView()
        {
            InitializeComponent();
            DataContext = viewmodel;
            viewmodel.PropertyChanged += HandlePropertyChanged;
            viewmodel.EventPropertyOnChanged += HandleEventPropertyOnChanged;
        }

        /// <summary>
        /// Runs on every load, so headers, formats and visibilities are rebuilt from App.DT400Setup
        /// and Setting each time the page is shown. The order matters: receive sources are cleared
        /// and their headers and formats set before StartParsing, so the parser fills empty
        /// collections with a known format, and transmit rows are loaded last.
        /// </summary>
        private async void Page_Loaded(object sender, RoutedEventArgs e)
        {
            StringBuilder Text = new StringBuilder(); ;
            rootPage.PageHeader.Text = "Receiver";
            App.DevAccess.PageHeader = rootPage.PageHeader.Text;
            // First load: focus the header for _channel, send a Tab through the SendKeys helper,
            // and remember that header so later loads can refocus it directly.
            if (_elementgotfocus == null)
            {
                switch (this._channel)
                {
                    case eDT400Channels.RCV1:
                        Keyboard.Focus(RCV1);
                        SendKeys.Send(Key.Tab);
                        _elementgotfocus = RCV1;
                        break;
                    case eDT400Channels.RCV2:
                        Keyboard.Focus(RCV2);
                        SendKeys.Send(Key.Tab);
                        _elementgotfocus = RCV2;
                        break;
                    case eDT400Channels.XMT:
                        Keyboard.Focus(XMT);
                        SendKeys.Send(Key.Tab);
                        _elementgotfocus = XMT;
                        break;
                }
            }
            else
                Keyboard.Focus(_elementgotfocus);
            //
            viewmodel.RCV1Source.Clear();
            // Both receive collections are emptied on every load, including a disabled channel's,
            // so rows from a previous visit are dropped before the parser starts.
            viewmodel.RCV2Source.Clear();
            //
            if (Setting.RX1OnOff)
            {
                viewmodel.RCV1Visibility = Visibility.Visible;
                // Each receive section starts showing the no-data text with its grid collapsed;
                // the receive loop shows the grid once the section has rows.
                viewmodel.RCV1NDPVisibility = Visibility.Visible;
                viewmodel.RCV1GridVisibility = Visibility.Collapsed;
                //
                Text.Append(_channel == eDT400Channels.RCV1 ? "█" : "-");
                // Header layout is 1 marker character (█ for the active channel, else -), 64
                // dashes, "RCV 1", 10 dashes, a 5-character selection tag, 50 dashes, then the bus
                // speed. The channel name therefore starts at index 65 and the speed at index 135.
                // A SelectLbls or BusSpeed value outside the listed cases appends nothing and
                // shortens the string.
                Text.Append(new string('-', 64));
                Text.Append("RCV 1");
                Text.Append(new string('-', 10));
                // "(ALL)", "(SEL)" and "-----" are all 5 characters, so the dashes after the tag
                // start at the same place for each selection mode.
                switch (App.DT400Setup[(int)eDT400Channels.RCV1].SelectLbls)
                {
                    case eDT400HReceiveSelectLabel.ALL: Text.Append("(ALL)"); break;
                    case eDT400HReceiveSelectLabel.SEL: Text.Append("(SEL)"); break;
                    case eDT400HReceiveSelectLabel.EDIT: Text.Append("-----"); break;
                }
                Text.Append(new string('-', 50));
                // The two speed labels differ by one character ("12.5 KHz" is 8, "100 KHz" is 7).
                // Nothing follows them, so the earlier parts of the header do not move.
                switch (App.DT400Setup[(int)eDT400Channels.RCV1].BusSpeed)
                {
                    case eDT400HBusSpeed.S12Dot5: Text.Append("12.5 KHz"); break;
                    case eDT400HBusSpeed.S100: Text.Append("100 KHz"); break;
                }
                viewmodel.RCV1Text = (Text.ToString());
                //
                List<eDT400HDataFormat> formatInvalids = new List<eDT400HDataFormat>()
                {
                    eDT400HDataFormat.Graph,
                    eDT400HDataFormat.Edit,
                    eDT400HDataFormat.User
                };
                // Graph, Edit and User are not offered on this page, so they become Engineering.
                // The assignment writes back into the shared App.DT400Setup entry, so the change
                // outlasts this page.
                if (formatInvalids.Contains(App.DT400Setup[(int)eDT400Channels.RCV1].DataFormat))
                {
                    App.DT400Setup[(int)eDT400Channels.RCV1].DataFormat = eDT400HDataFormat.Engineering;
                }
                // Grid_DataFormat also sets which data columns are visible for this channel. It
                // therefore has to run on every load, even when the title text would be the same.
                viewmodel.RCV1ColumnHeader = Grid_DataFormat(eDT400Channels.RCV1, App.DT400Setup[(int)eDT400Channels.RCV1].DataFormat);
                // Drops any row selection left over from a previous visit.
                RCV1Grid.UnselectAll();
                // Looks up the equipment for the configured EquipmentId in App.LEquipments and
                // hands it to the bindings.
                viewmodel.RCV1Equipment = App.LEquipments.FindEquipment(App.DT400Setup[(int)eDT400Channels.RCV1].EquipmentId);
            }
            else
            {
                // Disabled receiver: the section, the no-data text and the grid are all collapsed.
                // The parser loop tests the same setting and skips this channel too.
                viewmodel.RCV1Visibility = Visibility.Collapsed;
                viewmodel.RCV1NDPVisibility = Visibility.Collapsed;
                viewmodel.RCV1GridVisibility = Visibility.Collapsed;
            }
            //
            if (Setting.RX2OnOff)
            {
                viewmodel.RCV2Visibility = Visibility.Visible;
                viewmodel.RCV2NDPVisibility = Visibility.Visible;
                viewmodel.RCV2GridVisibility = Visibility.Collapsed;
                //
                Text.Clear();
                // Same layout and 135-character prefix as the RCV1 header, with "RCV 2". The
                // builder is reused from the RCV1 header and is cleared first.
                Text.Append(_channel == eDT400Channels.RCV2 ? "█" : "-");
                Text.Append(new string('-', 64));
                Text.Append("RCV 2");
                Text.Append(new string('-', 10));
                switch (App.DT400Setup[(int)eDT400Channels.RCV2].SelectLbls)
                {
                    case eDT400HReceiveSelectLabel.ALL: Text.Append("(ALL)"); break;
                    case eDT400HReceiveSelectLabel.SEL: Text.Append("(SEL)"); break;
                    case eDT400HReceiveSelectLabel.EDIT: Text.Append("-----"); break;
                }
                Text.Append(new string('-', 50));
                switch (App.DT400Setup[(int)eDT400Channels.RCV2].BusSpeed)
                {
                    case eDT400HBusSpeed.S12Dot5: Text.Append("12.5 KHz"); break;
                    case eDT400HBusSpeed.S100: Text.Append("100 KHz"); break;
                }
                viewmodel.RCV2Text = (Text.ToString());
                //
                List<eDT400HDataFormat> formatInvalids = new List<eDT400HDataFormat>()
                {
                    eDT400HDataFormat.Graph,
                    eDT400HDataFormat.Edit,
                    eDT400HDataFormat.User
                };
                // Same replacement of Graph, Edit and User as for RCV1, written back into the RCV2
                // setup entry.
                if (formatInvalids.Contains(App.DT400Setup[(int)eDT400Channels.RCV2].DataFormat))
                {
                    App.DT400Setup[(int)eDT400Channels.RCV2].DataFormat = eDT400HDataFormat.Engineering;
                }
                viewmodel.RCV2ColumnHeader = Grid_DataFormat(eDT400Channels.RCV2, App.DT400Setup[(int)eDT400Channels.RCV2].DataFormat);
                RCV2Grid.UnselectAll();
                viewmodel.RCV2Equipment = App.LEquipments.FindEquipment(App.DT400Setup[(int)eDT400Channels.RCV2].EquipmentId);
            }
            else
            {
                viewmodel.RCV2Visibility = Visibility.Collapsed;
                viewmodel.RCV2NDPVisibility = Visibility.Collapsed;
                viewmodel.RCV2GridVisibility = Visibility.Collapsed;
            }
            //
            StartParsing();
            //
            if (Setting.TXOnOff)
            {
                // The transmit section has no no-data text. Its grid is shown whenever TX is on,
                // whether or not rows exist yet.
                viewmodel.XMTVisibility = Visibility.Visible;
                viewmodel.XMTGridVisibility = Visibility.Visible;
                //
                Text.Clear();
                Text.Append(_channel == eDT400Channels.XMT ? "█" : "-");
                // ONOFF is read as an integer, and 0 shows "ON". The dash count after it keeps
                // this part at 65 characters: 1 + "ON" + 62 or 1 + "OFF" + 61. That puts "XMT 1"
                // at index 65, like "RCV 1".
                int num = (int)App.DT400Setup[(int)eDT400Channels.XMT].ONOFF;
                var text1 = num == 0 ? "ON" : "OFF";
                Text.Append(text1);
                Text.Append(new string('-', num == 0 ? 62 : 61));
                Text.Append("XMT 1");
                // 65 dashes after "XMT 1" bring the speed to index 135, matching the receiver
                // headers, which use a selection tag and dashes in that space.
                Text.Append(new string('-', 65));
                switch (App.DT400Setup[(int)eDT400Channels.XMT].BusSpeed)
                {
                    case eDT400HBusSpeed.S12Dot5: Text.Append("12.5 KHz"); break;
                    case eDT400HBusSpeed.S100: Text.Append("100 KHz"); break;
                }
                viewmodel.XMTText = (Text.ToString());
                //
                List<eDT400HDataFormat> formatInvalids = new List<eDT400HDataFormat>()
                {
                    eDT400HDataFormat.Graph,
                    eDT400HDataFormat.Edit,
                    eDT400HDataFormat.User
                };
                if (formatInvalids.Contains(App.DT400Setup[(int)eDT400Channels.XMT].DataFormat))
                {
                    // Same format replacement as the receivers, written into the shared XMT setup
                    // entry.
                    App.DT400Setup[(int)eDT400Channels.XMT].DataFormat = eDT400HDataFormat.Engineering;
                }
                viewmodel.XMTColumnHeader = Grid_DataFormat(eDT400Channels.XMT, App.DT400Setup[(int)eDT400Channels.XMT].DataFormat);
                XMTGrid.UnselectAll();
                viewmodel.XMTEquipment = App.LEquipments.FindEquipment(App.DT400Setup[(int)eDT400Channels.XMT].EquipmentId);
                // Transmit rows are loaded only when TX is on, the same condition Page_Unloaded
                // uses to save them.
                await viewmodel.LoadDataAsync();
            }
            else
            {
                viewmodel.XMTVisibility = Visibility.Collapsed;
                viewmodel.XMTGridVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Stops the parser first, so its loop exits at its next check. Then it saves transmit rows
        /// when TX is on and restores the shared page header.
        /// </summary>
        private async void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            StopParsing();
            //
            if (Setting.TXOnOff)
            {
                await viewmodel.SaveDataAsync();
            }
            //
            rootPage.PageHeader.Text = "Instruments Simulation";
        }

        /// <summary>
        /// Builds a column header as one padded string: 4 spaces, "Lbl", 12 spaces, "SDI", 45
        /// spaces, a format title with its own padding, then "SSM", "Par" and "msec" separated by
        /// 12 spaces each. It also sets the channel's four data-column visibilities, so calling it
        /// changes which columns show, not only the title. Hidden columns use Hidden rather than
        /// Collapsed, so they keep their layout space.
        /// </summary>
        private string Grid_DataFormat(eDT400Channels ch, eDT400HDataFormat dformat)
        {
            StringBuilder Text = new StringBuilder();
            Text.Clear();
            Text.Append(new string(' ', 4));
            Text.Append("Lbl");
            Text.Append(new string(' ', 12));
            Text.Append("SDI");
            Text.Append(new string(' ', 45));
            // The page's format value is first mapped to eDataFormat. A mapped value outside these
            // five cases appends no title or padding and leaves the column visibilities as they
            // were.
            switch (Enumeratives.GetDataFormat(dformat))
            {
                // Engineering shows the value and unit columns and hides both raw-data columns.
                // Its 8-character title is followed by 45 spaces.
                case eDataFormat.Engineering:
                    Text.Append("Eng Data");
                    switch (ch)
                    {
                        case eDT400Channels.RCV1:
                            viewmodel.RCV1EngVisibility = Visibility.Visible;
                            viewmodel.RCV1UnitVisibility = Visibility.Visible;
                            viewmodel.RCV1DataVisibility = Visibility.Hidden;
                            viewmodel.RCV1BinaryDataVisibility = Visibility.Hidden;
                            break;
                        case eDT400Channels.RCV2:
                            viewmodel.RCV2EngVisibility = Visibility.Visible;
                            viewmodel.RCV2UnitVisibility = Visibility.Visible;
                            viewmodel.RCV2DataVisibility = Visibility.Hidden;
                            viewmodel.RCV2BinaryDataVisibility = Visibility.Hidden;
                            break;
                        case eDT400Channels.XMT:
                            viewmodel.XMTEngVisibility = Visibility.Visible;
                            viewmodel.XMTUnitVisibility = Visibility.Visible;
                            viewmodel.XMTDataVisibility = Visibility.Hidden;
                            viewmodel.XMTBinaryDataVisibility = Visibility.Hidden;
                            break;
                    }
                    Text.Append(new string(' ', 45));
                    break;
                // Hex layouts show only the hex data column. This title is 18 characters, followed
                // by 31 spaces.
                case eDataFormat.Hexadecimal19LBits:
                    Text.Append("11 - Hex Data - 29");
                    switch (ch)
                    {
                        case eDT400Channels.RCV1:
                            viewmodel.RCV1EngVisibility = Visibility.Hidden;
                            viewmodel.RCV1UnitVisibility = Visibility.Hidden;
                            viewmodel.RCV1BinaryDataVisibility = Visibility.Hidden;
                            viewmodel.RCV1DataVisibility = Visibility.Visible;
                            break;
                        case eDT400Channels.RCV2:
                            viewmodel.RCV2EngVisibility = Visibility.Hidden;
                            viewmodel.RCV2UnitVisibility = Visibility.Hidden;
                            viewmodel.RCV2BinaryDataVisibility = Visibility.Hidden;
                            viewmodel.RCV2DataVisibility = Visibility.Visible;
                            break;
                        case eDT400Channels.XMT:
                            viewmodel.XMTEngVisibility = Visibility.Hidden;
                            viewmodel.XMTUnitVisibility = Visibility.Hidden;
                            viewmodel.XMTBinaryDataVisibility = Visibility.Hidden;
                            viewmodel.XMTDataVisibility = Visibility.Visible;
                            break;
                    }
                    Text.Append(new string(' ', 31));
                    break;
                // Same columns and padding as the previous case, with the bit numbers in the title
                // swapped.
                case eDataFormat.Hexadecimal19MBits:
                    Text.Append("29 - Hex Data - 11");
                    switch (ch)
                    {
                        case eDT400Channels.RCV1:
                            viewmodel.RCV1EngVisibility = Visibility.Hidden;
                            viewmodel.RCV1UnitVisibility = Visibility.Hidden;
                            viewmodel.RCV1BinaryDataVisibility = Visibility.Hidden;
                            viewmodel.RCV1DataVisibility = Visibility.Visible;
                            break;
                        case eDT400Channels.RCV2:
                            viewmodel.RCV2EngVisibility = Visibility.Hidden;
                            viewmodel.RCV2UnitVisibility = Visibility.Hidden;
                            viewmodel.RCV2BinaryDataVisibility = Visibility.Hidden;
                            viewmodel.RCV2DataVisibility = Visibility.Visible;
                            break;
                        case eDT400Channels.XMT:
                            viewmodel.XMTEngVisibility = Visibility.Hidden;
                            viewmodel.XMTUnitVisibility = Visibility.Hidden;
                            viewmodel.XMTBinaryDataVisibility = Visibility.Hidden;
                            viewmodel.XMTDataVisibility = Visibility.Visible;
                            break;
                    }
                    Text.Append(new string(' ', 31));
                    break;
                // 32-bit hex uses the same columns. Its 17-character title is followed by 33
                // spaces.
                case eDataFormat.Hexadecimal32Bits:
                    Text.Append("31 - Hex Data - 1");
                    switch (ch)
                    {
                        case eDT400Channels.RCV1:
                            viewmodel.RCV1EngVisibility = Visibility.Hidden;
                            viewmodel.RCV1UnitVisibility = Visibility.Hidden;
                            viewmodel.RCV1BinaryDataVisibility = Visibility.Hidden;
                            viewmodel.RCV1DataVisibility = Visibility.Visible;
                            break;
                        case eDT400Channels.RCV2:
                            viewmodel.RCV2EngVisibility = Visibility.Hidden;
                            viewmodel.RCV2UnitVisibility = Visibility.Hidden;
                            viewmodel.RCV2BinaryDataVisibility = Visibility.Hidden;
                            viewmodel.RCV2DataVisibility = Visibility.Visible;
                            break;
                        case eDT400Channels.XMT:
                            viewmodel.XMTEngVisibility = Visibility.Hidden;
                            viewmodel.XMTUnitVisibility = Visibility.Hidden;
                            viewmodel.XMTBinaryDataVisibility = Visibility.Hidden;
                            viewmodel.XMTDataVisibility = Visibility.Visible;
                            break;
                    }
                    Text.Append(new string(' ', 33));
                    break;
                // Binary shows only the binary data column. Its 21-character title is followed by
                // 28 spaces.
                case eDataFormat.Binary:
                    Text.Append("29 - Binary Data - 11");
                    switch (ch)
                    {
                        case eDT400Channels.RCV1:
                            viewmodel.RCV1EngVisibility = Visibility.Hidden;
                            viewmodel.RCV1UnitVisibility = Visibility.Hidden;
                            viewmodel.RCV1DataVisibility = Visibility.Hidden;
                            viewmodel.RCV1BinaryDataVisibility = Visibility.Visible;
                            break;
                        case eDT400Channels.RCV2:
                            viewmodel.RCV2EngVisibility = Visibility.Hidden;
                            viewmodel.RCV2UnitVisibility = Visibility.Hidden;
                            viewmodel.RCV2DataVisibility = Visibility.Hidden;
                            viewmodel.RCV2BinaryDataVisibility = Visibility.Visible;
                            break;
                        case eDT400Channels.XMT:
                            viewmodel.XMTEngVisibility = Visibility.Hidden;
                            viewmodel.XMTUnitVisibility = Visibility.Hidden;
                            viewmodel.XMTDataVisibility = Visibility.Hidden;
                            viewmodel.XMTBinaryDataVisibility = Visibility.Visible;
                            break;
                    }
                    Text.Append(new string(' ', 28));
                    break;
            }
            // The trailing columns are the same for every format.
            Text.Append("SSM");
            Text.Append(new string(' ', 12));
            Text.Append("Par");
            Text.Append(new string(' ', 12));
            Text.Append("msec");
            //
            return Text.ToString();
        }

        #region PropertyChanged

        /// <summary>
        /// Subscribed to the view model's PropertyChanged in the constructor. It checks whether a
        /// device is connected on BLE or serial, and whether the changed name is a transmitter
        /// property.
        /// </summary>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (App.DevAccess.BLEDevice.IsDeviceConnected ||
                App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                // Transmitter
                if (Enum.IsDefined(typeof(eDTTransmitterProperties), e.PropertyName))
                {

                }
            }
        }


        /// <summary>
        /// Handles property changes on transmit rows. The sender is cast to ARINC429 without a
        /// check, so any other sender type throws InvalidCastException. Nothing happens unless the
        /// name is a transmitter property, the row's label passes IsOctal, and App.DevAccess is not
        /// clearing transmission.
        /// </summary>
        private async void HandleEventPropertyOnChanged(object sender, PropertyChangedEventArgs e)
        {
            ARINC429 a429 = (ARINC429)sender;
            if (Enum.IsDefined(typeof(eDTTransmitterProperties), e.PropertyName) &&
                OctalToStringConverter.IsOctal(a429.Label) && !App.DevAccess.CleanningTransmission)
            {
                // Enum.Parse is given a name that IsDefined has already accepted, so it resolves
                // to a transmitter property.
                var Property = Enum.Parse(typeof(eDTTransmitterProperties), e.PropertyName);
                if (Property is eDTTransmitterProperties)
                {
                    eDTTransmitterProperties props = (eDTTransmitterProperties)Property;
                    switch (props)
                    {
                        // A change to Label recomputes that row's engineering value and ends the
                        // add-new-label state set in XMTGrid_BeginningEdit.
                        case eDTTransmitterProperties.Label:
                            await viewmodel.XMT_RefreshEngDataAsync(a429.Index);
                            viewmodel.AddingNewlabel = false;
                            break;
                    }
                }
                //
                if (App.DevAccess.BLEDevice.IsDeviceConnected ||
                    App.DevAccess.SerialDevice.IsDeviceConnected)
                {
                    // Rate text is parsed as UInt16: "100" gives 100, and null, empty or
                    // out-of-range text such as "70000" gives 0.
                    UInt16 rate = 0;
                    UInt16 lastrate = UInt16.TryParse(a429.Rate, out rate) ? rate : (UInt16)0;
                    UInt32 lastdata = a429.GetArinc429();
                    // App.DevAccess holds the last word and rate sent. A message is written only
                    // when either one differs, so repeated notifications for the same values send
                    // nothing.
                    if ((App.DevAccess.LastData != lastdata) ||
                        (App.DevAccess.LastRate != lastrate))
                    {
                        // The stored values are updated before the awaited write, so a
                        // notification with the same values that arrives during the write is
                        // skipped.
                        App.DevAccess.LastData = lastdata;
                        App.DevAccess.LastRate = lastrate;
                        //
                        await App.DevAccess.WriteAsync(Message.SendQueue429(a429.Channel, (byte)a429.Index, lastdata, lastrate), false);
                        // The row is marked Transmitting only after the write has been awaited.
                        a429.Transmitting = true;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Focusing any one grid clears the selection in the other two, so only the focused grid
        /// shows a selected row. The next two handlers do the same for their grids.
        /// </summary>
        private void RCV2Grid_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            XMTGrid.UnselectAll();
            RCV1Grid.UnselectAll();
        }

        private void RCV1Grid_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            XMTGrid.UnselectAll();
            RCV2Grid.UnselectAll();
        }

        private void XMTGrid_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            RCV1Grid.UnselectAll();
            RCV2Grid.UnselectAll();
        }

        /// <summary>
        /// The Label column is recognised by its header text containing "Label", so renaming that
        /// header in XAML would stop the add-new-label state from turning on. Each row item must be
        /// an ARINC429, because it is cast directly.
        /// </summary>
        private void XMTGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // The add-new-label state turns on only when editing starts in the Label column of a
            // row whose label contains "...". Editing any other cell clears it.
            viewmodel.AddingNewlabel = e.Column.Header.ToString().Contains("Label") &&
                                       ((ARINC429)e.Row.Item).Label.Contains("...");
        }

        /// <summary>
        /// Parser loop, started on its own thread by StartParsing. Each pass checks _done, runs one
        /// merge pass on the page's Dispatcher, then sleeps 25 ms. The double await first waits for
        /// the Dispatcher to start the async lambda, then for the Task it returns, so a whole pass,
        /// including its awaited refreshes, finishes before the next one starts.
        /// </summary>
        private async void AddNewItemToSource()
        {
            // Index of the row just updated or appended, passed to that channel's
            // engineering-value refresh.
            int selectindex = 0;
            //
            while (true)
            {
                if (_done)
                    break;
                //
                await await this.Dispatcher.InvokeAsync(async () =>
                {
                    // Every entry in CDARINC429 is visited on each pass. Entries are not removed
                    // here, so each label already shown is copied and refreshed again on every
                    // pass.
                    if (App.DevAccess.CDARINC429.Count > 0)
                    {
                        using (IEnumerator<KeyValuePair<string, ARINC429>> iditer = App.DevAccess.CDARINC429.GetEnumerator())
                        {
                            while (iditer.MoveNext())
                            {
                                var data = iditer.Current;
                                //
                                if (Setting.RX1OnOff)
                                {
                                    // Channel is compared as the string "1". Rows match on both
                                    // label and channel, so the same label on channel 2 becomes a
                                    // separate row in RCV2Source.
                                    if (data.Value.Channel == "1")
                                    {
                                        var a429 = viewmodel.RCV1Source.Select((arinc, index) => new { arinc, index })
                                                                       .FirstOrDefault(a => a.arinc.Label == data.Value.Label &&
                                                                                            a.arinc.Channel == data.Value.Channel);
                                        // FirstOrDefault returns null when no row has this label
                                        // and channel, and that case falls through to appending a
                                        // new row.
                                        if (a429 != null && a429.index >= 0)
                                        {
                                            // RefreshingData is set before the field copies and
                                            // cleared after them. The row's format is reset from
                                            // the current RCV1 setup, so a format change made with
                                            // the right arrow reaches existing rows on the next
                                            // pass.
                                            a429.arinc.RefreshingData = true;
                                            a429.arinc.DataFormat = Enumeratives.GetDataFormat(App.DT400Setup[(int)eDT400Channels.RCV1].DataFormat);
                                            a429.arinc.IData = data.Value.IData;
                                            a429.arinc.SSM = data.Value.SSM;
                                            a429.arinc.SDI = data.Value.SDI;
                                            a429.arinc.Parity = data.Value.Parity;
                                            a429.arinc.Rate = data.Value.Rate;
                                            a429.arinc.ElapsedTime = data.Value.ElapsedTime;
                                            a429.arinc.TimeStamp = data.Value.TimeStamp;
                                            a429.arinc.RefreshingData = false;
                                            selectindex = a429.index;
                                            await viewmodel.RCV1_RefreshEngDataAsync(selectindex);
                                        }
                                        else
                                        {
                                            // A label not yet shown is appended and refreshed at
                                            // its new last index. For example, if the source
                                            // already holds 3 rows, the new row is refreshed at
                                            // index 3.
                                            viewmodel.RCV1Source.Add(data.Value);
                                            selectindex = viewmodel.RCV1Source.Count - 1;
                                            await viewmodel.RCV1_RefreshEngDataAsync(selectindex);
                                        }
                                    }
                                }
                                //
                                if (Setting.RX2OnOff)
                                {
                                    // Channel "2" entries go into RCV2Source by the same
                                    // match-or-append rule, using the RCV2 format.
                                    if (data.Value.Channel == "2")
                                    {
                                        var a429 = viewmodel.RCV2Source.Select((arinc, index) => new { arinc, index })
                                                                       .FirstOrDefault(a => a.arinc.Label == data.Value.Label &&
                                                                                            a.arinc.Channel == data.Value.Channel);
                                        if (a429 != null && a429.index >= 0)
                                        {
                                            a429.arinc.RefreshingData = true;
                                            a429.arinc.DataFormat = Enumeratives.GetDataFormat(App.DT400Setup[(int)eDT400Channels.RCV2].DataFormat);
                                            a429.arinc.IData = data.Value.IData;
                                            a429.arinc.SSM = data.Value.SSM;
                                            a429.arinc.SDI = data.Value.SDI;
                                            a429.arinc.Parity = data.Value.Parity;
                                            a429.arinc.Rate = data.Value.Rate;
                                            a429.arinc.ElapsedTime = data.Value.ElapsedTime;
                                            a429.arinc.TimeStamp = data.Value.TimeStamp;
                                            a429.arinc.RefreshingData = false;
                                            selectindex = a429.index;
                                            await viewmodel.RCV2_RefreshEngDataAsync(selectindex);
                                        }
                                        else
                                        {
                                            viewmodel.RCV2Source.Add(data.Value);
                                            selectindex = viewmodel.RCV2Source.Count - 1;
                                            await viewmodel.RCV2_RefreshEngDataAsync(selectindex);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // RemoveDeadLabels runs on every pass, even when CDARINC429 is empty, and
                    // before the grid/no-data switch below. A section whose rows were all removed
                    // therefore goes back to its no-data text in the same pass.
                    await viewmodel.RemoveDeadLabels();
                    // A section shows its grid while it has rows, and its no-data text otherwise.
                    if (Setting.RX1OnOff)
                    {
                        viewmodel.RCV1GridVisibility = viewmodel.RCV1Source.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                        viewmodel.RCV1NDPVisibility = viewmodel.RCV1Source.Count > 0 ? Visibility.Collapsed : Visibility.Visible;
                    }
                    if (Setting.RX2OnOff)
                    {
                        viewmodel.RCV2GridVisibility = viewmodel.RCV2Source.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                        viewmodel.RCV2NDPVisibility = viewmodel.RCV2Source.Count > 0 ? Visibility.Collapsed : Visibility.Visible;
                    }
                }, DispatcherPriority.Normal);
                //
                Thread.Sleep(25);
            }
        }

        /// <summary>
        /// Resets _done and starts the loop on a new STA thread at the highest priority. Each call
        /// starts another thread, and Page_Loaded calls it once per load, after the receive sources
        /// are cleared.
        /// </summary>
        private void StartParsing()
        {
            _done = false;
            Thread parser = new Thread(() => {
                AddNewItemToSource();
            });
            parser.Priority = ThreadPriority.Highest;
            parser.SetApartmentState(ApartmentState.STA);
            parser.Start();
        }

        /// <summary>
        /// Only sets the flag and does not wait for the loop, so one more pass can still run after
        /// this returns.
        /// </summary>
        private void StopParsing()
        {
            _done = true;
        }

        /////// KEYBOARD HANDLING ///////

        private eDT400HDataFormat GetNextValidFormat(eDT400HDataFormat dformat)
        {
            // Cycles Engineering, Hex19L, Hex19M, Hex32, Bin19M and back to Engineering. Any other
            // value, such as Graph, Edit or User, restarts at Engineering through the default set
            // first.
            eDT400HDataFormat nextformat = eDT400HDataFormat.Engineering;
            switch (dformat)
            {
                case eDT400HDataFormat.Engineering: nextformat = eDT400HDataFormat.Hex19L; break;
                case eDT400HDataFormat.Hex19L: nextformat = eDT400HDataFormat.Hex19M; break;
                case eDT400HDataFormat.Hex19M: nextformat = eDT400HDataFormat.Hex32; break;
                case eDT400HDataFormat.Hex32: nextformat = eDT400HDataFormat.Bin19M; break;
                case eDT400HDataFormat.Bin19M: nextformat = eDT400HDataFormat.Engineering; break;
            }
            return nextformat;
        }

        /// <summary>
        /// Applies one keyboard action to the page. Each handled action other than KeyEnterPressed
        /// acts only while the help tooltip is closed, and Enter acts only while it is open, so
        /// Enter's one job here is closing help. KeyNumericPressed needs a non-null value, because
        /// value.ToString() is called on it.
        /// </summary>
        public void UpdateUIElement(eKeyBoardActions action, object value = null)
        {
            switch (action)
            {
                case eKeyBoardActions.KeyNumericPressed:
                        if (!_tooltip.IsOpen)
                        {
                            Int32 result = 0;
                            switch (_channel)
                            {
                                case eDT400Channels.RCV1:
                                    // The key value is parsed as hex. From RCV1 only "2" switches,
                                    // and from RCV2 only "1" switches, each only to a receiver that
                                    // is on. On XMT the numeric keys are ignored. The switch swaps
                                    // the █ marker between the two header strings.
                                    if (!Int32.TryParse(value.ToString(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result) || result != 2 || !Setting.RX2OnOff)
                                        break;
                                    viewmodel.RCV1Text = viewmodel.RCV1Text.Replace('█', '-');
                                    // Substring(1) drops the previous first character, so the
                                    // header keeps its length.
                                    viewmodel.RCV2Text = "█" + viewmodel.RCV2Text.Substring(1);
                                    _channel = eDT400Channels.RCV2;
                                    break;
                                case eDT400Channels.RCV2:
                                    if (!Int32.TryParse(value.ToString(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result) || result != 1 || !Setting.RX1OnOff)
                                        break;
                                    viewmodel.RCV2Text = viewmodel.RCV2Text.Replace('█', '-');
                                    viewmodel.RCV1Text = "█" + viewmodel.RCV1Text.Substring(1);
                                    _channel = eDT400Channels.RCV1;
                                    break;
                            }
                        }
                    break;

                case eKeyBoardActions.MoveToNextValue:
                        if (!_tooltip.IsOpen)
                        {
                            // Selections in all three grids are cleared before the format changes,
                            // because columns are about to be shown or hidden.
                            RCV1Grid.UnselectAll();
                            RCV2Grid.UnselectAll();
                            XMTGrid.UnselectAll();
                            //
                            switch (_channel)
                            {
                                case eDT400Channels.RCV1:
                                    // The next format is written into the shared setup first, and
                                    // the header and column visibilities are then rebuilt from it.
                                    // For example, Engineering becomes Hex19L.
                                    App.DT400Setup[(int)eDT400Channels.RCV1].DataFormat = GetNextValidFormat(App.DT400Setup[(int)eDT400Channels.RCV1].DataFormat);
                                    viewmodel.RCV1ColumnHeader = Grid_DataFormat(eDT400Channels.RCV1, App.DT400Setup[(int)eDT400Channels.RCV1].DataFormat);
                                    break;
                                case eDT400Channels.RCV2:
                                    App.DT400Setup[(int)eDT400Channels.RCV2].DataFormat = GetNextValidFormat(App.DT400Setup[(int)eDT400Channels.RCV2].DataFormat);
                                    viewmodel.RCV2ColumnHeader = Grid_DataFormat(eDT400Channels.RCV2, App.DT400Setup[(int)eDT400Channels.RCV2].DataFormat);
                                    break;
                                case eDT400Channels.XMT:
                                    App.DT400Setup[(int)eDT400Channels.XMT].DataFormat = GetNextValidFormat(App.DT400Setup[(int)eDT400Channels.XMT].DataFormat);
                                    viewmodel.XMTColumnHeader = Grid_DataFormat(eDT400Channels.XMT, App.DT400Setup[(int)eDT400Channels.XMT].DataFormat);
                                    // Transmit rows need RefreshXMTFormat. Receiver rows pick up
                                    // the new format from the setup on the parser's next pass
                                    // instead.
                                    viewmodel.RefreshXMTFormat();
                                    break;
                            }
                        }
                    break;

                case eKeyBoardActions.ShowTooltip:
                        if (!_tooltip.IsOpen)
                        {
                            StringBuilder text = new StringBuilder();
                            text = new StringBuilder();
                            // Receiver help is placed over RCV1Grid for either receiver, and
                            // transmit help over XMTGrid. The placement target also decides where
                            // Enter sends focus when help closes.
                            if (_channel == eDT400Channels.RCV1 || _channel == eDT400Channels.RCV2)
                            {
                                text.AppendLine("RECEIVER HELP SCREEN :");
                                text.AppendLine();
                                text.AppendLine("█ Symbol at header indicates current active channel.");
                                text.AppendLine();
                                text.AppendLine("* KEY DEFINITIOS - For active channel *");
                                text.AppendLine("1,2    Change the active RCV channel.");
                                text.AppendLine("˄˅     Scrolls receive data.");
                                text.AppendLine(">      Steps through data formats.");
                                text.AppendLine("D      Displays label definitions.");
                                text.AppendLine("ENTER  Holds (freezes) data.");
                                text.AppendLine("       Toggle to release.");
                                text.AppendLine("CLR    Clears receive buffer.");
                                text.AppendLine();
                                text.AppendLine("Press ENTER to return to setup screen.");
                                _tooltip.Content = (text.ToString());
                                _tooltip.PlacementTarget = RCV1Grid;
                            }
                            else
                            {
                                text.AppendLine("RECEIVER HELP SCREEN :");
                                text.AppendLine();
                                text.AppendLine("* KEY DEFINITIONS *");
                                text.AppendLine();
                                text.AppendLine("For cursor on the channel header line:");
                                text.AppendLine(">      Steps through data formats.");
                                text.AppendLine("ENTER  Toggle transmit on/off.");
                                text.AppendLine("XMT    Return to transmit setup screen.");
                                text.AppendLine("D      Displays label definitions.");
                                text.AppendLine();
                                text.AppendLine("For cursor on a data line:");
                                text.AppendLine("<>     Move left/right to edit fields.");
                                text.AppendLine("˄˅     Move to previous or next label.");
                                text.AppendLine("A      Add new label.");
                                text.AppendLine("E      Erase current label.");
                                text.AppendLine("CLR    Clears channel of all labels.");
                                text.AppendLine();
                                text.AppendLine("Press ENTER to return to setup screen.");
                                _tooltip.Content = (text.ToString());
                                _tooltip.PlacementTarget = XMTGrid;
                            }
                            _tooltip.Placement = PlacementMode.Center;
                            _tooltip.IsOpen = true;
                            // StaysOpen is set so the help stays up until Enter closes it through
                            // KeyEnterPressed.
                            _tooltip.StaysOpen = true;
                        }
                    break;

                case eKeyBoardActions.KeyEnterPressed:
                        if (_tooltip.IsOpen)
                        {
                            _tooltip.IsOpen = false;
                            // Focus returns to the grid the help was placed over, which is
                            // RCV1Grid for either receiver.
                            Keyboard.Focus((UIElement)_tooltip.PlacementTarget);
                        }
                    break;

                case eKeyBoardActions.KeyCLRPressed:
                        if (_tooltip.IsOpen)
                        {

                        }
                        else
                        {

                        }
                    break;
            }
        }

        //////////////KEYBOARD///

        private void gvReceiver_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Maps keys on the preview (tunnelling) pass: Right cycles the data format, Left opens
            // help and Return closes it. e.Handled is not set, so each key still reaches the
            // focused control afterward. Numeric keys are not routed from here.
            switch (e.Key)
            {
                case Key.Down: UpdateUIElement(eKeyBoardActions.ChangeKeyboardFocusDownControl, null); break;
                case Key.Up: UpdateUIElement(eKeyBoardActions.ChangeKeyboardFocusUpControl, null); break;
                case Key.Right: UpdateUIElement(eKeyBoardActions.MoveToNextValue, null); break;
                case Key.Left: UpdateUIElement(eKeyBoardActions.ShowTooltip, null); break;
                case Key.Return: UpdateUIElement(eKeyBoardActions.KeyEnterPressed, null); break;
            }
        }

        private void RCV1_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Focus events whose source is not a TextBlock are ignored, and the remembered header
            // stays as it was. The RCV2 and XMT handlers below follow the same rule.
            if (e.Source is TextBlock)
            {
                _ctrlgotfocus = eDTReceiverProperties.RCV1Text;
                _elementgotfocus = RCV1;
            }
        }

        private void RCV2_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is TextBlock)
            {
                _ctrlgotfocus = eDTReceiverProperties.RCV2Text;
                _elementgotfocus = RCV2;
            }
        }

        private void XMT_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is TextBlock)
            {
                _ctrlgotfocus = eDTReceiverProperties.XMTText;
                _elementgotfocus = XMT;
            }
        }

    }
}
