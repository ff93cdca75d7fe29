/*
 * Keyboard-driven setup page for a transmitter channel, with combo boxes and digit fields bound to
 * a DTTransmitterSetupViewModel. Each field's GotKeyboardFocus handler records which setting has
 * focus. UpdateUIElement then applies a keyboard action to that setting: moving focus, cycling a
 * selection, storing a typed digit, opening help text, starting or ending a two-step reset, or
 * going to the receiver view. Arrow, Enter and Escape keys reach UpdateUIElement through
 * gvXmtSetup_PreviewKeyDown; numeric and CLR actions come from outside callers of the public
 * method. When a device is connected, viewmodel changes to on/off or bus speed are written to it.
 */
using arinc429.Helpers;
using arinc429.Models;
using arinc429.ViewModels.DT400H;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace arinc429.Views.DT400H
{
    /// <summary>
    /// Transmitter channel setup page.
    /// </summary>
    public partial class DTTransmitterSetupView : Page
    {
        #pragma warning disable IDE0044 // Add readonly modifier
        /// <summary>
        /// Captured once when the page is constructed and used only to post status and error text
        /// through NotifyUser.
        /// </summary>
        MainWindow rootPage = MainWindow.Current;

        /// <summary>
        /// Gets or sets the parent ViewModel.
        /// </summary>
        /// <value>
        /// The DTTransmitterSetupViewModel that the view is bound.
        /// </value>
        public DTTransmitterSetupViewModel ViewModel { get => _viewmodel; set => _viewmodel = value; }
        /// <summary>
        /// Backing field for ViewModel. The constructor makes this instance the DataContext and
        /// subscribes to its PropertyChanged. The ViewModel setter only replaces the field and does
        /// not redo either step.
        /// </summary>
        public DTTransmitterSetupViewModel _viewmodel = new DTTransmitterSetupViewModel();

        /// <summary>
        /// True from a first CLR action until the next handled action, which DoPendingReset then
        /// consumes instead of processing normally.
        /// </summary>
        public bool PendingReset { get => _pendingreset; set => _pendingreset = value; }
        private bool _pendingreset = false;
        /// <summary>
        /// Chooses the branch that every keyboard action takes in UpdateUIElement. It starts at
        /// TransmitterOnOff and changes only through the GotKeyboardFocus handlers.
        /// </summary>
        eDTTransmitterSetupProperties _ctrlgotfocus = eDTTransmitterSetupProperties.TransmitterOnOff;

        /// <summary>
        /// Holds the transmitter setup view tooltip help screen.
        /// </summary>
        public ToolTip HelpToolTip { get => _tooltip; set => _tooltip = value; }
        /// <summary>
        /// One tooltip serves every help screen. While IsOpen is true, most actions are ignored,
        /// and Enter closes it.
        /// </summary>
        private ToolTip _tooltip = new ToolTip();

        /// <summary>
        /// Set for the whole of SetPulseLevelShape. UpdateUIElement returns at once while it is
        /// true.
        /// </summary>
        bool changingpulseshape = false;
        bool _showingrcvview = false;
        /// <summary>
        /// The last field that took keyboard focus. Page_Loaded and a cancelled reset return focus
        /// to it. It is null until the first load.
        /// </summary>
        UIElement _elementgotfocus = null;
        /// <summary>
        /// Created on the first Enter that opens the receiver view, then kept and reused on later
        /// Enters.
        /// </summary>
        DTReceiverView _receiverview = null;

        public DTReceiverView ReceiverView { get => _receiverview; set => _receiverview = value; }

        /// <summary>
        /// Returns True if the transmitter screen is currently displaying the receiver setup screen.
        /// </summary>
        public bool ShowingReceiverView { get => _showingrcvview; set => _showingrcvview = value; }

        /// <summary>
        /// Initializes the <see cref="DTTransmitterSetupView"/> class.
        /// </summary>
        public DTTransmitterSetupView()
        {
            // InitializeComponent must run first so the named controls exist before binding and
            // focus calls use them.
            this.InitializeComponent();
            this.DataContext = _viewmodel;
            // Routes viewmodel changes to HandleSettingChanged, where on/off and bus-speed changes
            // become device writes.
            _viewmodel.PropertyChanged += HandleSettingChanged;
        }

        /// <summary>
        /// Called when the page is loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Back from the receiver view, this page no longer shows it.
            _showingrcvview = false;
            // On the first load, focus starts on TxOnOff and a Tab key is sent through the
            // SendKeys helper. The field is then recorded directly, because the focus handler may
            // not have run yet.
            if (_elementgotfocus == null)
            {
                Keyboard.Focus(TxOnOff);
                SendKeys.Send(Key.Tab);
                _elementgotfocus = TxOnOff;
            }
            else
            {
                // On later loads, such as coming back from the receiver view, focus returns to the
                // field that last had it.
                Keyboard.Focus(_elementgotfocus);
            }

        }

        /// <summary>
        /// Called when [page unloaded].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Sets the pulse level shape.
        /// </summary>
        private async void SetPulseLevelShape()
        {
            // The wait cursor covers the whole awaited sequence, because the using block ends only
            // after the last write and the completion check.
            using (new WaitCursor())
            {
                // Blocks keyboard actions in UpdateUIElement until the flag is cleared at the end
                // of this block.
                changingpulseshape = true;
                // Both ACK level flags are cleared before the writes, so the completion check
                // below runs after the new sequence has started.
                Setting.ACKHighLevel = false;
                Setting.ACKLowLevel = false;

                // The writes go in this order: number of points, then high-level pulse, then a 50
                // ms synchronous pause, then low-level pulse. Both pulses use the same
                // NumberOfPoints value.
                await App.DevAccess.WriteAsync(Message.SetShapeMemoryNumberOfPoints((byte)Setting.NumberOfPoints), false);
                int[] pulse_values = Setting.GetPulse(ePulseLevel.High, Setting.NumberOfPoints);
                await App.DevAccess.WriteAsync(Message.Set429HighLevelPulse(Setting.NumberOfPoints, pulse_values), false);
                System.Threading.Thread.Sleep(50);
                pulse_values = Setting.GetPulse(ePulseLevel.Low, Setting.NumberOfPoints);
                await App.DevAccess.WriteAsync(Message.Set429LowLevelPulse(Setting.NumberOfPoints, pulse_values), false);

                // On failure an error message is shown. On success an empty status message
                // replaces any earlier text.
                if (!await Setting.IsPulseDefinitionCompletedAsync())
                {
                    rootPage.NotifyUser("Pulse Level Shape definition failed.", NotifyType.ErrorMessage);
                }
                else
                {
                    rootPage.NotifyUser("", NotifyType.StatusMessage);
                }
                changingpulseshape = false;

            }
        }

        /// <summary>
        /// Called when a value is changed by the user.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void HandleSettingChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Device writes happen only when either the BLE or the serial link is connected.
            // Otherwise changes stay in the viewmodel.
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                // Only property names that exactly match a member of eDTTransmitterSetupProperties
                // go on to the switch. A null PropertyName would make Enum.IsDefined throw.
                if (Enum.IsDefined(typeof(eDTTransmitterSetupProperties), e.PropertyName))
                {
                    object ctrl = Enum.Parse(typeof(eDTTransmitterSetupProperties), e.PropertyName);
                    if (ctrl is eDTTransmitterSetupProperties)
                    {
                        switch ((eDTTransmitterSetupProperties)ctrl)
                        {
                            // Turning the channel on or off resends the output mode that Setting
                            // derives.
                            case eDTTransmitterSetupProperties.TransmitterOnOff:
                                await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()), false);
                                break;
                            // SetPulseLevelShape is async void. It runs until its first pending
                            // await and then returns, so the output-mode write below is issued
                            // without waiting for the pulse sequence to finish.
                            case eDTTransmitterSetupProperties.BusSpeed:
                                SetPulseLevelShape();
                                await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()), false);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tracks the bus speed setting changed.
        /// </summary>
        private void BusSpeed_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The type check keeps the tracked field unchanged when the event's Source is some
            // other element. Each handler below follows the same pattern for its own control.
            if (e.Source is ComboBox)
            {
                _ctrlgotfocus = eDTTransmitterSetupProperties.BusSpeed;
                _elementgotfocus = BusSpeed;
            }
        }

        /// <summary>
        /// Tracks the equipment function setting being changed.
        /// </summary>
        private void Function_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                _ctrlgotfocus = eDTTransmitterSetupProperties.Function;
                _elementgotfocus = Function;
            }
        }

        /// <summary>
        /// Tracks the data format setting being changed.
        /// </summary>
        private void DataFormat_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                _ctrlgotfocus = eDTTransmitterSetupProperties.DataFormat;
                _elementgotfocus = DataFormat;
            }
        }

        /// <summary>
        /// Tracks the equipment id digit 1 setting changed.
        /// </summary>
        private void EquipmentId1_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // For the digit fields, only events whose Source is the IntegerUpDown itself update
            // the tracked setting.
            if (e.Source is Xceed.Wpf.Toolkit.IntegerUpDown)
            {
                _ctrlgotfocus = eDTTransmitterSetupProperties.EquipmentIdDigit1;
                _elementgotfocus = EquipmentId1;
            }
        }

        /// <summary>
        /// Tracks the equipment id digit 2 setting changed.
        /// </summary>
        private void EquipmentId2_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Xceed.Wpf.Toolkit.IntegerUpDown)
            {
                _ctrlgotfocus = eDTTransmitterSetupProperties.EquipmentIdDigit2;
                _elementgotfocus = EquipmentId2;
            }
        }

        /// <summary>
        /// Tracks the equipment id digit 3 setting changed.
        /// </summary>
        private void EquipmentId3_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Xceed.Wpf.Toolkit.IntegerUpDown)
            {
                _ctrlgotfocus = eDTTransmitterSetupProperties.EquipmentIdDigit3;
                _elementgotfocus = EquipmentId3;
            }
        }

        /// <summary>
        /// Tracks the display line digit 1 setting changed.
        /// </summary>
        private void DisplayLine1_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Xceed.Wpf.Toolkit.IntegerUpDown)
            {
                _ctrlgotfocus = eDTTransmitterSetupProperties.DisplayLineDigit1;
                _elementgotfocus = DisplayLine1;
            }
        }

        /// <summary>
        /// Tracks the display line digit 2 setting changed.
        /// </summary>
        private void DisplayLine2_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Xceed.Wpf.Toolkit.IntegerUpDown)
            {
                _ctrlgotfocus = eDTTransmitterSetupProperties.DisplayLineDigit2;
                _elementgotfocus = DisplayLine2;
            }
        }

        /// <summary>
        /// Tracks the transmitter on/off setting changed.
        /// </summary>
        private void TxOnOff_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                _ctrlgotfocus = eDTTransmitterSetupProperties.TransmitterOnOff;
                _elementgotfocus = TxOnOff;
            }
        }

        /// <summary>
        /// Does the pending reset.
        /// </summary>
        private void DoPendingReset(object value)
        {
            //Set data to defaults
            Visibility vis = Visibility.Hidden;

            // The flag is cleared before anything else, so the next action is processed normally
            // whichever branch runs.
            _pendingreset = false;
            // A value whose text contains "C", such as a second CLR, confirms the reset. The
            // viewmodel is reinitialized, the two prompt visibilities are swapped back, and focus
            // goes to TxOnOff. Any other value, including null, cancels.
            if (value != null && value.ToString().Contains("C"))
            {
                _viewmodel.Initialize();
                vis = _viewmodel.PressEnter;
                _viewmodel.PressEnter = _viewmodel.PresCLR;
                _viewmodel.PresCLR = vis;
                Keyboard.Focus(TxOnOff);
                return;
            }

            // Cancel path: the prompts are swapped back to how they were before CLR. For example,
            // (PressEnter, PresCLR) = (A, B) became (B, A) on CLR and returns to (A, B) here.
            vis = _viewmodel.PressEnter;
            _viewmodel.PressEnter = _viewmodel.PresCLR;
            _viewmodel.PresCLR = vis;
            // Focus goes back to the field that had it before the reset started.
            Keyboard.Focus(_elementgotfocus);
        }

        /// <summary>
        /// Updates the values to the UI.
        /// </summary>
        /// <param name="action">The action.</param>
        public void UpdateUIElement(eKeyBoardActions action, object value = null)
        {
            int parsevalue;

            // All actions are dropped while the pulse shape is being written, including any
            // pending-reset handling.
            if (changingpulseshape)
                return;

            switch (action)
            {
                // Expects value to hold the typed key text. The digit branches call
                // value.ToString(), so they need a non-null value.
                case eKeyBoardActions.KeyNumericPressed:
                    {
                        // An open help tooltip swallows digits until Enter closes it.
                        if (_tooltip.IsOpen)
                            break;

                        // A digit while a reset is pending goes to DoPendingReset. It cancels the
                        // reset unless its text contains "C".
                        if (_pendingreset)
                        {
                            DoPendingReset(value);
                            break;
                        }

                        parsevalue = -1;
                        switch ((eDTTransmitterSetupProperties)_ctrlgotfocus)
                        {
                            case eDTTransmitterSetupProperties.TransmitterOnOff:
                                Keyboard.Focus(TxOnOff);
                                break;

                            case eDTTransmitterSetupProperties.EquipmentIdDigit1:
                                // Equipment ID digits are parsed as hex. For example, "A" gives 10
                                // and "F" gives 15. Text that is not hex leaves the digit
                                // unchanged, but focus still moves on, cycling 1 → 2 → 3 → 1.
                                if (int.TryParse(value.ToString(), NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out parsevalue))
                                {
                                    _viewmodel.EquipmentIdDigit1 = parsevalue;
                                }
                                Keyboard.Focus(EquipmentId2);
                                break;

                            case eDTTransmitterSetupProperties.EquipmentIdDigit2:
                                if (int.TryParse(value.ToString(), NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out parsevalue))
                                {
                                    _viewmodel.EquipmentIdDigit2 = parsevalue;
                                }
                                Keyboard.Focus(EquipmentId3);
                                break;

                            case eDTTransmitterSetupProperties.EquipmentIdDigit3:
                                if (int.TryParse(value.ToString(), NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out parsevalue))
                                {
                                    _viewmodel.EquipmentIdDigit3 = parsevalue;
                                }
                                Keyboard.Focus(EquipmentId1);
                                break;

                            case eDTTransmitterSetupProperties.BusSpeed:
                                Keyboard.Focus(BusSpeed);
                                break;

                            case eDTTransmitterSetupProperties.DataFormat:
                                Keyboard.Focus(DataFormat);
                                break;

                            case eDTTransmitterSetupProperties.Function:
                                Keyboard.Focus(Function);
                                break;

                            case eDTTransmitterSetupProperties.DisplayLineDigit1:
                                // Range(0, 2) yields 0 and 1. For example, "1" is stored and focus
                                // moves to digit 2, while "2" is rejected and focus stays on digit
                                // 1.
                                if (int.TryParse(value.ToString(), out parsevalue) && Enumerable.Range(0, 2).Contains(parsevalue))
                                {
                                    _viewmodel.DisplayLineDigit1 = (byte)parsevalue;
                                    Keyboard.Focus(DisplayLine2);
                                }
                                else
                                {
                                    Keyboard.Focus(DisplayLine1);
                                }
                                break;

                            case eDTTransmitterSetupProperties.DisplayLineDigit2:
                                // Range(0, 5) yields 0 through 4. For example, "5" is rejected and
                                // nothing is stored, but focus still returns to digit 1, as it
                                // does on success.
                                if (int.TryParse(value.ToString(), out parsevalue) && Enumerable.Range(0, 5).Contains(parsevalue))
                                {
                                    _viewmodel.DisplayLineDigit2 = (byte)parsevalue;
                                }
                                Keyboard.Focus(DisplayLine1);
                                break;
                        }
                    }
                    break;

                // Right arrow. Combo-box settings step to the next item and wrap to 0. Digit
                // fields only move focus in the same cycles used for digit entry.
                case eKeyBoardActions.MoveToNextValue:
                    {
                        if (_tooltip.IsOpen)
                            break;

                        if (_pendingreset)
                        {
                            DoPendingReset(value);
                            break;
                        }

                        switch ((eDTTransmitterSetupProperties)_ctrlgotfocus)
                        {
                            case eDTTransmitterSetupProperties.TransmitterOnOff:
                                // Wrap rule, shared by the combo cases below: with 2 items and the
                                // current index at 1, index 2 is outside 0..1, so the selection
                                // returns to 0. Otherwise the index goes up by one.
                                _viewmodel.TransmitterOnOff = (Enumerable.Range(0, TxOnOff.Items.Count).Contains(_viewmodel.TransmitterOnOff + 1)) ? _viewmodel.TransmitterOnOff + 1 : 0;
                                Keyboard.Focus(TxOnOff);
                                break;

                            case eDTTransmitterSetupProperties.EquipmentIdDigit1:
                                Keyboard.Focus(EquipmentId2);
                                break;

                            case eDTTransmitterSetupProperties.EquipmentIdDigit2:
                                Keyboard.Focus(EquipmentId3);
                                break;

                            case eDTTransmitterSetupProperties.EquipmentIdDigit3:
                                Keyboard.Focus(EquipmentId1);
                                break;

                            case eDTTransmitterSetupProperties.BusSpeed:
                                _viewmodel.BusSpeed = (Enumerable.Range(0, BusSpeed.Items.Count).Contains(_viewmodel.BusSpeed + 1)) ? _viewmodel.BusSpeed + 1 : 0;
                                Keyboard.Focus(BusSpeed);
                                break;

                            case eDTTransmitterSetupProperties.DataFormat:
                                _viewmodel.DataFormat = (Enumerable.Range(0, DataFormat.Items.Count).Contains(_viewmodel.DataFormat + 1)) ? _viewmodel.DataFormat + 1 : 0;
                                Keyboard.Focus(DataFormat);
                                break;

                            case eDTTransmitterSetupProperties.Function:
                                _viewmodel.Function = (Enumerable.Range(0, Function.Items.Count).Contains(_viewmodel.Function + 1)) ? _viewmodel.Function + 1 : 0;
                                Keyboard.Focus(Function);
                                break;

                            case eDTTransmitterSetupProperties.DisplayLineDigit1:
                                Keyboard.Focus(DisplayLine2);
                                break;

                            case eDTTransmitterSetupProperties.DisplayLineDigit2:
                                Keyboard.Focus(DisplayLine1);
                                break;
                        }
                    }
                    break;

                // Down arrow cycles TxOnOff → BusSpeed → Function → EquipmentId1 → DataFormat →
                // DisplayLine1 → TxOnOff. EquipmentId2, EquipmentId3 and DisplayLine2 have no case
                // here, so Down does nothing on them.
                case eKeyBoardActions.ChangeKeyboardFocusDownControl:
                    {
                        if (_tooltip.IsOpen)
                            break;

                        if (_pendingreset)
                        {
                            DoPendingReset(value);
                            break;
                        }

                        switch ((eDTTransmitterSetupProperties)_ctrlgotfocus)
                        {
                            case eDTTransmitterSetupProperties.TransmitterOnOff:
                                Keyboard.Focus(BusSpeed);
                                break;

                            case eDTTransmitterSetupProperties.BusSpeed:
                                Keyboard.Focus(Function);
                                break;

                            case eDTTransmitterSetupProperties.Function:
                                Keyboard.Focus(EquipmentId1);
                                break;

                            case eDTTransmitterSetupProperties.EquipmentIdDigit1:
                                Keyboard.Focus(DataFormat);
                                break;

                            case eDTTransmitterSetupProperties.DataFormat:
                                Keyboard.Focus(DisplayLine1);
                                break;

                            case eDTTransmitterSetupProperties.DisplayLineDigit1:
                                Keyboard.Focus(TxOnOff);
                                break;
                        }
                    }
                    break;

                // Up arrow walks the same cycle in reverse. Unlike Down, it is not blocked by an
                // open tooltip.
                case eKeyBoardActions.ChangeKeyboardFocusUpControl:
                    {
                        if (_pendingreset)
                        {
                            DoPendingReset(value);
                            break;
                        }

                        switch ((eDTTransmitterSetupProperties)_ctrlgotfocus)
                        {
                            case eDTTransmitterSetupProperties.TransmitterOnOff:
                                Keyboard.Focus(DisplayLine1);
                                break;

                            case eDTTransmitterSetupProperties.DisplayLineDigit1:
                                Keyboard.Focus(DataFormat);
                                break;

                            case eDTTransmitterSetupProperties.DataFormat:
                                Keyboard.Focus(EquipmentId1);
                                break;

                            case eDTTransmitterSetupProperties.EquipmentIdDigit1:
                                Keyboard.Focus(Function);
                                break;

                            case eDTTransmitterSetupProperties.Function:
                                Keyboard.Focus(BusSpeed);
                                break;

                            case eDTTransmitterSetupProperties.BusSpeed:
                                Keyboard.Focus(TxOnOff);
                                break;
                        }
                    }
                    break;

                // Left arrow opens a help screen for the combo boxes and DisplayLine1, centred on
                // the control. On the digit fields it moves focus one digit left instead: digit 3
                // → 2 and digit 2 → 1, while digit 1 keeps focus and DisplayLine2 goes to
                // DisplayLine1.
                case eKeyBoardActions.ShowTooltip:
                    {
                        if (_tooltip.IsOpen)
                            break;

                        if (_pendingreset)
                        {
                            DoPendingReset(value);
                            break;
                        }

                        StringBuilder Sb;
                        switch ((eDTTransmitterSetupProperties)_ctrlgotfocus)
                        {
                            case eDTTransmitterSetupProperties.TransmitterOnOff:
                                Sb = new StringBuilder();
                                Sb = new StringBuilder();
                                Sb.Clear();
                                Sb.AppendLine("Transmitter Channel On/Off Options :");
                                Sb.AppendLine();
                                Sb.AppendLine("ON - To enable the channel for transmitting data.");
                                Sb.AppendLine("OFF - To disable the channel.");
                                Sb.AppendLine();
                                Sb.AppendLine("Press ENTER to return to setup screen.");

                                _tooltip.Content = Sb.ToString();
                                _tooltip.PlacementTarget = TxOnOff;
                                _tooltip.Placement = System.Windows.Controls.Primitives.PlacementMode.Center;
                                _tooltip.IsOpen = true;
                                // StaysOpen keeps the help visible until Enter closes it in the
                                // KeyEnterPressed branch.
                                _tooltip.StaysOpen = true;
                                break;

                            case eDTTransmitterSetupProperties.EquipmentIdDigit1:
                                Keyboard.Focus(EquipmentId1);
                                break;

                            case eDTTransmitterSetupProperties.EquipmentIdDigit2:
                                Keyboard.Focus(EquipmentId1);
                                break;

                            case eDTTransmitterSetupProperties.EquipmentIdDigit3:
                                Keyboard.Focus(EquipmentId2);
                                break;

                            case eDTTransmitterSetupProperties.BusSpeed:
                                Sb = new StringBuilder();
                                Sb.Clear();
                                Sb.AppendLine("Transmitter Bus Speed Selection :");
                                Sb.AppendLine();
                                Sb.AppendLine("12.5 - To select 12.5 KHz loww speed bus.");
                                Sb.AppendLine("100 - To select 100 KHz high speed bus.");
                                Sb.AppendLine();
                                Sb.AppendLine("Press ENTER to return to setup screen.");

                                _tooltip.Content = Sb.ToString();
                                _tooltip.PlacementTarget = BusSpeed;
                                _tooltip.Placement = System.Windows.Controls.Primitives.PlacementMode.Center;
                                _tooltip.IsOpen = true;
                                _tooltip.StaysOpen = true;
                                break;

                            case eDTTransmitterSetupProperties.DataFormat:
                                Sb = new StringBuilder();
                                Sb.Clear();
                                Sb.AppendLine("* DATA DISPLAY FORMATS HELP SCREEN *");
                                Sb.AppendLine();
                                Sb.AppendLine("ENG - Engineering units");
                                Sb.AppendLine("HEX19L - 19 bit data fields-hex-LSB 1st");
                                Sb.AppendLine("HEX19M - 19 bit data fields-hex-MSB 1st");
                                Sb.AppendLine("HEX32  - 32 bit hexadecimal");
                                Sb.AppendLine("BIN19L - 19 bit data fields-bin-LSB 1st");
                                Sb.AppendLine("BIN19M - 19 bit data fields-bin-MSB 1st");
                                Sb.AppendLine("BIN32  - 32 bit binary");
                                Sb.AppendLine("USER   - Previously defined user format");
                                Sb.AppendLine("EDIT   - Define/edit new data format");
                                Sb.AppendLine();
                                Sb.AppendLine("GRAPH  - Realtime graphic plot");
                                Sb.AppendLine();
                                Sb.AppendLine("Examples of Display Format Selections given the following sample ARINC word:");
                                Sb.AppendLine();
                                Sb.AppendLine("Data : Label 210   Equip. ID = 06");
                                Sb.AppendLine("Bit 32       24       16      9 8      1");
                                Sb.AppendLine("     01010100 11011001 10100010 00010001");
                                Sb.AppendLine();
                                Sb.AppendLine("ENG - Engineering units");
                                Sb.AppendLine("LBL  SDI 11-----Eng Data---- SSM Par msec");
                                Sb.AppendLine("210  10        -1427.12 KTS   10  1  0062");
                                Sb.AppendLine();
                                Sb.AppendLine("HEX19L - 19 bit data field-hex-LSB 1st");
                                Sb.AppendLine("LBL  SDI 11-Hex Data-29 SSM Par msec");
                                Sb.AppendLine("210  10      86636       10  1  0062");
                                Sb.AppendLine();
                                Sb.AppendLine("HEX19M - 19 bit data field-hex-MSB 1st");
                                Sb.AppendLine("LBL  SDI 29-Hex Data-11 SSM Par msec");
                                Sb.AppendLine("210  10      A6CD0       10  1  0062");
                                Sb.AppendLine();
                                Sb.AppendLine("HEX32  - 32 bit hexadecimal");
                                Sb.AppendLine("LBL  SDI 32-Hex Data-1 SSM Par msec");
                                Sb.AppendLine("210  10   54 D9 A2 11   10  1  0062");
                                Sb.AppendLine();
                                Sb.AppendLine("BIN19L - 19 bit data field-bin-LSB 1st");
                                Sb.AppendLine("LBL  SDI 11--Binary Data--29  SSM Par msec");
                                Sb.AppendLine("210  10  0001011001101100101   10  1  0062");
                                Sb.AppendLine();
                                Sb.AppendLine("BIN19M - 19 bit data field-bin-MSB 1st");
                                Sb.AppendLine("LBL  SDI 29--Binary Data--11  SSM Par msec");
                                Sb.AppendLine("210  10  1010011011001101000   10  1  0062");
                                Sb.AppendLine();
                                Sb.AppendLine("BIN32  - 32 bit binary");
                                Sb.AppendLine("LBL  32------|--Bin--|-Data--|------1 msec");
                                Sb.AppendLine("210  01010100110110011010001000010001 0062");
                                Sb.AppendLine();
                                Sb.AppendLine("Press ENTER to return to setup screen");

                                _tooltip.Content = Sb.ToString();
                                _tooltip.PlacementTarget = DataFormat;
                                _tooltip.Placement = System.Windows.Controls.Primitives.PlacementMode.Center;
                                _tooltip.IsOpen = true;
                                _tooltip.StaysOpen = true;
                                break;

                            case eDTTransmitterSetupProperties.Function:
                                Sb = new StringBuilder();
                                Sb.Clear();
                                Sb.AppendLine("Transmitter Mode Selections :");
                                Sb.AppendLine();
                                Sb.AppendLine("KEY - Keyboard entered data.");
                                Sb.AppendLine("DYN - Dynamic data.");
                                Sb.AppendLine("TBL - Prestored transmit tables.");
                                Sb.AppendLine();
                                Sb.AppendLine("Press ENTER to return to setup screen.");

                                _tooltip.Content = Sb.ToString();
                                _tooltip.PlacementTarget = Function;
                                _tooltip.Placement = System.Windows.Controls.Primitives.PlacementMode.Center;
                                _tooltip.IsOpen = true;
                                _tooltip.StaysOpen = true;
                                break;

                            case eDTTransmitterSetupProperties.DisplayLineDigit1:
                                Sb = new StringBuilder();
                                Sb.Clear();
                                Sb.AppendLine("Display Line Count Selection :");
                                Sb.AppendLine();
                                Sb.AppendLine("Selects the number of data lines to display for this channel.");
                                Sb.AppendLine("This parameterpermits the cancel display windows sizes to be tailored");
                                Sb.AppendLine("to accomodate special viewing requirements.");
                                Sb.AppendLine("The total number of lines cannot exceed 14, 12, or 9 for 1,2, or 3 channels active,");
                                Sb.AppendLine("respectively.");
                                Sb.AppendLine();
                                Sb.AppendLine("Press ENTER to return to setup screen.");

                                _tooltip.Content = Sb.ToString();
                                _tooltip.PlacementTarget = DisplayLine1;
                                _tooltip.Placement = System.Windows.Controls.Primitives.PlacementMode.Center;
                                _tooltip.IsOpen = true;
                                _tooltip.StaysOpen = true;
                                break;

                            case eDTTransmitterSetupProperties.DisplayLineDigit2:
                                Keyboard.Focus(DisplayLine1);
                                break;
                        }
                    }
                    break;

                // The pending-reset check comes before the tooltip check. Enter during a pending
                // reset goes to DoPendingReset even while help is open.
                case eKeyBoardActions.KeyEnterPressed:
                    {
                        if (_pendingreset)
                        {
                            DoPendingReset(value);
                            break;
                        }

                        // Enter closes the help and returns focus to the control the tooltip was
                        // placed on.
                        if (_tooltip.IsOpen)
                        {
                            _tooltip.IsOpen = false;
                            Keyboard.Focus(_tooltip.PlacementTarget);
                            break;
                        }

                        // The receiver view opens only if at least one of RX1, RX2 or TX is on.
                        // Otherwise Enter does nothing more.
                        if (Setting.RX1OnOff || Setting.RX2OnOff || Setting.TXOnOff)
                        {
                            if (_receiverview == null)
                            {
                                _receiverview = new DTReceiverView();
                            }
                            // Channel is set on every navigation, because the reused view instance
                            // may have been shown for another channel.
                            _receiverview.Channel = eDT400Channels.XMT;
                            NavigationService.Navigate(_receiverview);
                            // Cleared again when this page is shown.
                            _showingrcvview = true;
                        }
                    }
                    break;

                // The first CLR starts a reset by raising the flag and swapping the PressEnter and
                // PresCLR prompts. The next action then confirms or cancels it in DoPendingReset.
                case eKeyBoardActions.KeyCLRPressed:
                    {
                        if (_tooltip.IsOpen)
                            break;

                        // A CLR while a reset is pending is passed to DoPendingReset with its
                        // value. That confirms the reset only if the value text contains "C".
                        if (_pendingreset)
                        {
                            DoPendingReset(value);
                            break;
                        }

                        _pendingreset = true;
                        Visibility vis = _viewmodel.PressEnter;
                        _viewmodel.PressEnter = _viewmodel.PresCLR;
                        _viewmodel.PresCLR = vis;
                    }
                    break;

                // Escape only resolves a pending reset, and only when no tooltip is open. In every
                // other state it does nothing.
                case eKeyBoardActions.KeyESCPressed:
                    {
                        if (!_tooltip.IsOpen)
                        {
                            if (_pendingreset)
                            {
                                DoPendingReset(value);
                                break;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Called when a keyboard key is pressed on the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gvXmtSetup_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Every action sent from here carries a null value, so a pending reset reached through
            // these keys is always cancelled, never confirmed. e.Handled is not set, so the key
            // still goes on to the focused control.
            switch (e.Key)
            {
                case Key.Down:
                    UpdateUIElement(arinc429.Helpers.eKeyBoardActions.ChangeKeyboardFocusDownControl, null);
                    break;

                case Key.Up:
                    UpdateUIElement(arinc429.Helpers.eKeyBoardActions.ChangeKeyboardFocusUpControl, null);
                    break;

                case Key.Right:
                    UpdateUIElement(arinc429.Helpers.eKeyBoardActions.MoveToNextValue, null);
                    break;

                case Key.Left:
                    UpdateUIElement(arinc429.Helpers.eKeyBoardActions.ShowTooltip, null);
                    break;

                case Key.Return:
                    UpdateUIElement(arinc429.Helpers.eKeyBoardActions.KeyEnterPressed, null);
                    break;

                case Key.Escape:
                    // Escape is forwarded only while a reset is pending. The same check is made
                    // again inside UpdateUIElement.
                    if (PendingReset)
                        UpdateUIElement(arinc429.Helpers.eKeyBoardActions.KeyESCPressed, null);
                    break;
            }
        }
    }

}
