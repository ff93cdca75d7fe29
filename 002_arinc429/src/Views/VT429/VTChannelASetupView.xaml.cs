/*
 * Code-behind for a setup page that edits one channel's receiver, transmitter, high and low speed
 * frequencies, frequency mode, HI/NULL/LO levels, duty cycle and rise/fall time, by mouse or by
 * keypad actions passed to UpdateUIElement. The field that keypad actions apply to is kept in
 * _ctrlgotfocus. Numeric keys build a text overlay, CLR clears it or cycles a combo box, and Next,
 * Enter or a mouse click commit it: the parsed number is clamped to a range and written to the
 * view model. HandleSettingChanged then sends view-model changes to a connected device as a pulse
 * shape, an output-mode message, or both.
 */
using System;
using System.Linq;
using arinc429.Helpers;
using arinc429.Models;
using System.Windows;
using System.Windows.Input;
using arinc429.ViewModels;
using arinc429.ViewModels.VT429;
using System.Windows.Controls;
using System.Threading;
using System.ComponentModel;
using Message = arinc429.Helpers.Message;

namespace arinc429.Views.VT429
{
    public partial class VTChannelASetupView : Page
    {
        /// <summary>
        /// Element last recorded as holding keypad focus. The focus handlers keep it in step with
        /// _ctrlgotfocus, and so does KeyboardFocus when the target control is disabled and cannot
        /// take real focus.
        /// </summary>
        private UIElement _elementgotfocus;
        /// <summary>
        /// Field that keypad actions target. Every action in UpdateUIElement except Exit switches
        /// on it, so it must name the field the user sees as selected; Page_Loaded starts it at
        /// Receiver.
        /// </summary>
        private eChannelASetupProperties _ctrlgotfocus;
        /// <summary>
        /// Bound as the page's DataContext. For each field it holds the value, an edit-text overlay
        /// and three visibilities (value control, text overlay, selection image), plus one Editing
        /// flag shared by all fields, so only one field can be mid-edit at a time.
        /// </summary>
        private VTChannelASetupViewModel viewmodel = new VTChannelASetupViewModel();
        /// <summary>
        /// MainWindow.Current, read once when the page is constructed. SetPulseLevelShape uses it
        /// to block and restore navigation to the settings page and to show status messages.
        /// </summary>
        private MainWindow rootPage = MainWindow.Current;
        /// <summary>
        /// Set to ClickingMouse by a mouse press on the grid and set back to Programmatically by
        /// the next focus handler. Only mouse-driven focus changes therefore commit the previous
        /// field through MoveFocusToControl; focus moved by KeyboardFocus does not.
        /// </summary>
        private eKeyboardFocusSource _focussource = eKeyboardFocusSource.Programmatically;

        public VTChannelASetupView()
        {
            this.InitializeComponent();
            //Data Context
            this.DataContext = viewmodel;            
            // The handler is attached after DataContext is set, so edits made through bindings or
            // through UpdateUIElement reach HandleSettingChanged and from there the device.
            viewmodel.PropertyChanged += HandleSettingChanged;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {

            // Inputs are enabled only if a BLE or a serial device reports a connection when the
            // page loads; otherwise keypad navigation still moves the recorded field, because
            // KeyboardFocus checks IsEnabled.
            Enabled(App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected);
            viewmodel.ReceiverStatusImageVisible = Visibility.Visible;
            // Receiver is the starting field. Both tracking fields are also set directly below, so
            // keypad actions target Receiver even if the control is disabled and Keyboard.Focus
            // does nothing.
            Keyboard.Focus(ReceiverStatus);
            _elementgotfocus = ReceiverStatus;
            _ctrlgotfocus = eChannelASetupProperties.Receiver;
        }

                private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Every selection image is hidden on unload, so when the page loads again only the
            // Receiver image that Page_Loaded turns on is showing.
            viewmodel.ReceiverStatusImageVisible = Visibility.Hidden;
            viewmodel.HILvlImageVisible = Visibility.Hidden;
            viewmodel.TransmitterStatusImageVisible = Visibility.Hidden;
            viewmodel.NullLvlImageVisible = Visibility.Hidden;
            viewmodel.HiSpeedFreqImageVisible = Visibility.Hidden;
            viewmodel.LOLvlImageVisible = Visibility.Hidden;
            viewmodel.LOSpeedFreqImageVisible = Visibility.Hidden;
            viewmodel.DutyCycleImageVisible = Visibility.Hidden;
            viewmodel.FreqModeImageVisible = Visibility.Hidden;
            viewmodel.RiseFallTimeImageVisible = Visibility.Hidden;
        }

        /// <summary>
        /// Enables or disables all ten input controls together. SetPulseLevelShape disables them
        /// for the length of a device exchange so no new edit starts mid-write.
        /// </summary>
        private void Enabled(Boolean value)
        {
            ReceiverStatus.IsEnabled = value;
            TransmitterStatus.IsEnabled = value;
            HiSpeedFreqValue.IsEnabled = value;
            LOSpeedFreqValue.IsEnabled = value;
            FreqModeValue.IsEnabled = value;
            HILvlValue.IsEnabled = value;
            NullLvlValue.IsEnabled = value;
            LOLvlValue.IsEnabled = value;
            DutyCycleValue.IsEnabled = value;
            RiseFallValue.IsEnabled = value;
        }

        /// <summary>
        /// Sends the full pulse shape: the point count, then the high-level pulse, then the
        /// low-level pulse, then asks whether the definition completed. Inputs are disabled and
        /// navigation to the settings page is blocked for the whole exchange and restored at the
        /// end. As an async void method it returns to its caller at the first await that does not
        /// finish at once, and the caller cannot wait for it or see its exceptions.
        /// </summary>
        private async void SetPulseLevelShape()
        {
            Enabled(false);
            using (new WaitCursor())
            {
                // Navigation to the settings page stays disabled until EnablePages runs at the end
                // of this block.
                rootPage.DisablePages(ePages.SettingPage);
                // Both acknowledgement flags are reset to false before any shape message is
                // written.
                Setting.ACKHighLevel = false;
                Setting.ACKLowLevel = false;
                // The point count goes first, cast to Byte for this message. The same
                // Setting.NumberOfPoints then sizes both pulse arrays and is passed with each
                // pulse message.
                await App.DevAccess.WriteAsync(Message.SetShapeMemoryNumberOfPoints((Byte)Setting.NumberOfPoints));
                // High-level samples, NumberOfPoints long, are built by Setting and sent in one
                // message.
                int[] highlevel = Setting.GetPulse(ePulseLevel.High, Setting.NumberOfPoints);
                await App.DevAccess.WriteAsync(Message.Set429HighLevelPulse(Setting.NumberOfPoints, highlevel));
                // Thread.Sleep blocks the thread that resumed after the await, which is the UI
                // thread under WPF's dispatcher context, for 150 ms before the low-level pulse is
                // built and sent.
                Thread.Sleep(150);
                int[] lowlevel = Setting.GetPulse(ePulseLevel.Low, Setting.NumberOfPoints);
                await App.DevAccess.WriteAsync(Message.Set429LowLevelPulse(Setting.NumberOfPoints, lowlevel));
                // A failed completion check posts an error message; a success clears the status
                // line by posting an empty status message.
                if (!(await Setting.IsPulseDefinitionCompletedAsync()))
                    rootPage.NotifyUser("Pulse Level Shape definition failed.", NotifyType.ErrorMessage);
                else
                    rootPage.NotifyUser("", NotifyType.StatusMessage);
                // A further 100 ms pause, again on the UI thread, comes before settings-page
                // navigation is restored.
                Thread.Sleep(100);
                rootPage.EnablePages(ePages.SettingPage);
            }
            // Inputs are re-enabled with true; the device connection is not checked again here as
            // Page_Loaded checks it.
            Enabled(true);
        }

        /// <summary>
        /// Pushes a view-model change to the device. Nothing is sent unless a BLE or serial device
        /// is connected, the property name matches an eChannelASetupProperties member, and
        /// RoutedNotification is false. Any other property name is ignored.
        /// </summary>
        private async void HandleSettingChanged(object sender, PropertyChangedEventArgs e)
        {
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                // Enum.IsDefined with a string compares names case-sensitively, so only exact
                // member names reach Enum.Parse below and that parse cannot throw.
                if (Enum.IsDefined(typeof(eChannelASetupProperties), e.PropertyName))
                    if (!viewmodel.RoutedNotification)
                    {
                        // Enum.Parse returns an object, so the result is type-checked before the
                        // switch casts it.
                        object data = Enum.Parse(typeof(eChannelASetupProperties), e.PropertyName);
                        if (data is eChannelASetupProperties)
                            switch ((eChannelASetupProperties)data)
                            {
                                // Level, duty-cycle and rise/fall changes alter only the waveform,
                                // so only the pulse shape is sent again.
                                case eChannelASetupProperties.HILevel:
                                case eChannelASetupProperties.NULLLevel:
                                case eChannelASetupProperties.LOLevel:
                                case eChannelASetupProperties.DutyCycle:
                                case eChannelASetupProperties.RiseFallTime:
                                    SetPulseLevelShape();
                                    break;
                                // Frequency and mode changes send the pulse shape and then the
                                // output mode. SetPulseLevelShape is not awaited, so the
                                // output-mode write below starts once that method first yields,
                                // while its shape writes may still be in progress.
                                case eChannelASetupProperties.HISpeedFrequency:
                                case eChannelASetupProperties.LOSpeedFrequency:
                                case eChannelASetupProperties.FreqMode:
                                    SetPulseLevelShape();
                                    await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()));
                                    break;
                                case eChannelASetupProperties.Receiver: //<- change only the mode.
                                case eChannelASetupProperties.Transmitter:
                                    await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()));
                                    break;
                            }
                    }
            }
        }

        #region Events Focus Management
        /// <summary>
        /// Tab is swallowed so focus moves only by mouse or by keypad actions; the Next action
        /// follows its own fixed order.
        /// </summary>
        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
                e.Handled = true;
        }

        /// <summary>
        /// Runs on the preview pass, before the clicked control takes focus, so the
        /// GotKeyboardFocus handler that follows sees ClickingMouse.
        /// </summary>
        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            _focussource = eKeyboardFocusSource.ClickingMouse;
        }

        /// <summary>
        /// Steps shared by every focus handler below. Only events whose Source is the control's own
        /// type are handled. On a mouse-driven focus, MoveFocusToControl runs while _ctrlgotfocus
        /// still names the previous field, because its first switch commits that field's open edit;
        /// only then is the new field recorded.
        /// </summary>
        private void ReceiverStatus_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                // A click that lands here commits the previous field, un-highlights it and
                // highlights Receiver.
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelASetupProperties.Receiver, null);
                    // Set back so a later focus change made by KeyboardFocus does not run
                    // MoveFocusToControl again.
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                // Recorded after the commit above, so UpdateUIElement saw the old field first.
                _ctrlgotfocus = eChannelASetupProperties.Receiver;
                _elementgotfocus = ReceiverStatus;
            }
        }

        /// <summary>
        /// Same steps as the Receiver handler, for the HI level double spinner.
        /// </summary>
        private void HILvlValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Xceed.Wpf.Toolkit.DoubleUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    // Commits the previous field before HILevel becomes the target.
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelASetupProperties.HILevel, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelASetupProperties.HILevel;
                _elementgotfocus = HILvlValue;
            }
        }

        /// <summary>
        /// Same steps as the Receiver handler, for the transmitter combo box.
        /// </summary>
        private void TransmitterStatus_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelASetupProperties.Transmitter, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelASetupProperties.Transmitter;
                _elementgotfocus = TransmitterStatus;
            }
        }

        /// <summary>
        /// Same steps as the Receiver handler, for the NULL level double spinner.
        /// </summary>
        private void NullLvlValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Xceed.Wpf.Toolkit.DoubleUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelASetupProperties.NULLLevel, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelASetupProperties.NULLLevel;
                _elementgotfocus = NullLvlValue;
            }
        }

        /// <summary>
        /// The high speed frequency is matched as an IntegerUpDown, in line with the whole-number
        /// Int16 commit used for this field.
        /// </summary>
        private void HiSpeedFreqValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Xceed.Wpf.Toolkit.IntegerUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelASetupProperties.HISpeedFrequency, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelASetupProperties.HISpeedFrequency;
                _elementgotfocus = HiSpeedFreqValue;
            }
        }

        /// <summary>
        /// Same steps as the Receiver handler, for the LO level double spinner.
        /// </summary>
        private void LOLvlValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Xceed.Wpf.Toolkit.DoubleUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelASetupProperties.LOLevel, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelASetupProperties.LOLevel;
                _elementgotfocus = LOLvlValue;
            }
        }

        /// <summary>
        /// The low speed frequency is matched as a DoubleUpDown, in line with its decimal entry and
        /// its double commit.
        /// </summary>
        private void LOSpeedFreqValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Xceed.Wpf.Toolkit.DoubleUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelASetupProperties.LOSpeedFrequency, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelASetupProperties.LOSpeedFrequency;
                _elementgotfocus = LOSpeedFreqValue;
            }
        }

        /// <summary>
        /// Duty cycle is matched as an IntegerUpDown, in line with the digits-only entry and the
        /// Int16 commit.
        /// </summary>
        private void DutyCycleValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Xceed.Wpf.Toolkit.IntegerUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelASetupProperties.DutyCycle, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelASetupProperties.DutyCycle;
                _elementgotfocus = DutyCycleValue;
            }
        }

        /// <summary>
        /// Same steps as the Receiver handler, for the frequency-mode combo box.
        /// </summary>
        private void FreqModeValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelASetupProperties.FreqMode, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelASetupProperties.FreqMode;
                _elementgotfocus = FreqModeValue;
            }
        }

        /// <summary>
        /// Same steps as the Receiver handler, for the rise/fall time double spinner.
        /// </summary>
        private void RiseFallValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Xceed.Wpf.Toolkit.DoubleUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelASetupProperties.RiseFallTime, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelASetupProperties.RiseFallTime;
                _elementgotfocus = RiseFallValue;
            }
        }

        /// <summary>
        /// Moves keypad focus to a field. If its control is enabled, Keyboard.Focus raises
        /// GotKeyboardFocus and the handlers above record the field; _focussource is
        /// Programmatically at that point, so nothing is committed. A disabled control cannot take
        /// focus, so the field is recorded here directly and later keypad actions still apply to
        /// it.
        /// </summary>
        void KeyboardFocus(eChannelASetupProperties element)
        {
            switch (element)
            {
                case eChannelASetupProperties.Receiver:
                    // When Keyboard.Focus succeeds, the Receiver handler sets the two tracking
                    // fields, so they are not also set here.
                    if (ReceiverStatus.IsEnabled)
                        Keyboard.Focus(ReceiverStatus);
                    else
                    {
                        _ctrlgotfocus = eChannelASetupProperties.Receiver;
                        _elementgotfocus = ReceiverStatus;
                    }
                    break;
                case eChannelASetupProperties.Transmitter:
                    if (TransmitterStatus.IsEnabled)
                        Keyboard.Focus(TransmitterStatus);
                    else
                    {
                        _ctrlgotfocus = eChannelASetupProperties.Transmitter;
                        _elementgotfocus = TransmitterStatus;
                    }
                    break;
                case eChannelASetupProperties.HISpeedFrequency:
                    if (HiSpeedFreqValue.IsEnabled)
                        Keyboard.Focus(HiSpeedFreqValue);
                    else
                    {
                        _ctrlgotfocus = eChannelASetupProperties.HISpeedFrequency;
                        _elementgotfocus = HiSpeedFreqValue;
                    }
                    break;
                case eChannelASetupProperties.LOSpeedFrequency:
                    if (LOSpeedFreqValue.IsEnabled)
                        Keyboard.Focus(LOSpeedFreqValue);
                    else
                    {
                        _ctrlgotfocus = eChannelASetupProperties.LOSpeedFrequency;
                        _elementgotfocus = LOSpeedFreqValue;
                    }
                    break;
                case eChannelASetupProperties.FreqMode:
                    if (FreqModeValue.IsEnabled)
                        Keyboard.Focus(FreqModeValue);
                    else
                    {
                        _ctrlgotfocus = eChannelASetupProperties.FreqMode;
                        _elementgotfocus = FreqModeValue;
                    }
                    break;
                case eChannelASetupProperties.HILevel:
                    if (HILvlValue.IsEnabled)
                        Keyboard.Focus(HILvlValue);
                    else
                    {
                        _ctrlgotfocus = eChannelASetupProperties.HILevel;
                        _elementgotfocus = HILvlValue;
                    }
                    break;
                case eChannelASetupProperties.NULLLevel:
                    if (NullLvlValue.IsEnabled)
                        Keyboard.Focus(NullLvlValue);
                    else
                    {
                        _ctrlgotfocus = eChannelASetupProperties.NULLLevel;
                        _elementgotfocus = NullLvlValue;
                    }
                    break;
                case eChannelASetupProperties.LOLevel:
                    if (LOLvlValue.IsEnabled)
                        Keyboard.Focus(LOLvlValue);
                    else
                    {
                        _ctrlgotfocus = eChannelASetupProperties.LOLevel;
                        _elementgotfocus = LOLvlValue;
                    }
                    break;
                case eChannelASetupProperties.DutyCycle:
                    if (DutyCycleValue.IsEnabled)
                        Keyboard.Focus(DutyCycleValue);
                    else
                    {
                        _ctrlgotfocus = eChannelASetupProperties.DutyCycle;
                        _elementgotfocus = DutyCycleValue;
                    }
                    break;
                case eChannelASetupProperties.RiseFallTime:
                    if (RiseFallValue.IsEnabled)
                        Keyboard.Focus(RiseFallValue);
                    else
                    {
                        _ctrlgotfocus = eChannelASetupProperties.RiseFallTime;
                        _elementgotfocus = RiseFallValue;
                    }
                    break;
            }
        }
        #endregion

        #region Event Keyboard Interface
        /// <summary>
        /// Entry point for keypad actions. Numeric keys start or extend an edit, CLR clears the
        /// text or cycles a combo box, Enter commits and stays, Next commits and moves to the next
        /// field, Exit navigates back, and MoveFocusToControl commits the current field and
        /// highlights the one passed in value. A commit hides the text overlay, shows the value
        /// control, parses and clamps the text, writes the view-model property HandleSettingChanged
        /// listens for, and clears Editing.
        /// </summary>
        public void UpdateUIElement(eKeyBoardActions action, object value, object value1)
        {
            switch (action)
            {
                case eKeyBoardActions.KeyNumericPressed:
                    // Out target for every Decimal.TryParse in this action. A key value that
                    // parses, such as a digit, is added as result.ToString(); other keys fall
                    // through to each field's rules for '.' and '+/-'.
                    decimal result = 0;
                    switch (_ctrlgotfocus)
                    {
                        // For the combo-box fields a numeric key only switches to the text overlay
                        // and sets Editing; the selection itself changes with CLR.
                        case eChannelASetupProperties.Receiver:
                            viewmodel.ReceiverStatusTextVisible = Visibility.Visible;
                            viewmodel.ReceiverStatusVisible = Visibility.Hidden;
                            viewmodel.Editing = true;
                            KeyboardFocus(eChannelASetupProperties.Receiver);
                            break;
                        case eChannelASetupProperties.Transmitter:
                            viewmodel.TransmitterStatusTextVisible = Visibility.Visible;
                            viewmodel.TransmitterStatusVisible = Visibility.Hidden;
                            viewmodel.Editing = true;
                            KeyboardFocus(eChannelASetupProperties.Transmitter);
                            break;
                        case eChannelASetupProperties.HISpeedFrequency:
                            // Whole numbers only. The first key replaces the text, later digits
                            // are added while the text is shorter than 3 characters, and '.' or
                            // any other non-digit adds nothing. Keys 1, 2, 5, 7 give '1', '12',
                            // '125', '125'.
                            if (!viewmodel.Editing)
                            {
                                viewmodel.HiSpeedFreqVisible = Visibility.Hidden;
                                viewmodel.HiSpeedFreqTextVisible = Visibility.Visible;
                                viewmodel.HiSpeedFreqText = Decimal.TryParse(value.ToString(), out result) ? result.ToString() : string.Empty;
                                viewmodel.Editing = true;
                            }
                            else
                                viewmodel.HiSpeedFreqText = viewmodel.HiSpeedFreqText.Length < 3 ? viewmodel.HiSpeedFreqText + (Decimal.TryParse(value.ToString(), out result) ? result.ToString() : string.Empty) : viewmodel.HiSpeedFreqText;
                            KeyboardFocus(eChannelASetupProperties.HISpeedFrequency);
                            break;
                        case eChannelASetupProperties.LOSpeedFrequency:
                            // Up to 4 characters with at most one '.'. Keys 1, 2, '.', 5 give '1',
                            // '12', '12.', '12.5', and any further key is ignored; a second '.' is
                            // refused by the Contains check.
                            if (!viewmodel.Editing)
                            {
                                viewmodel.LOSpeedFreqVisible = Visibility.Hidden;
                                viewmodel.LOSpeedFreqTextVisible = Visibility.Visible;
                                // A first key of '.' is kept on its own as the starting text; any
                                // other non-digit starts an empty text.
                                viewmodel.LOSpeedFreqText = Decimal.TryParse(value.ToString(), out result) ? result.ToString() : value.ToString() == "." ? value.ToString() : string.Empty;
                                viewmodel.Editing = true;
                            }
                            else
                                viewmodel.LOSpeedFreqText = viewmodel.LOSpeedFreqText.Length < 4 ? viewmodel.LOSpeedFreqText + (Decimal.TryParse(value.ToString(), out result) ? result.ToString() : value.ToString() == "." && !viewmodel.LOSpeedFreqText.Contains(value.ToString()) ? value.ToString() : string.Empty) : viewmodel.LOSpeedFreqText;
                            KeyboardFocus(eChannelASetupProperties.LOSpeedFrequency);
                            break;
                        case eChannelASetupProperties.FreqMode:
                            viewmodel.FreqModeTextVisible = Visibility.Visible;
                            viewmodel.FreqModeVisible = Visibility.Hidden;
                            viewmodel.Editing = true;
                            KeyboardFocus(eChannelASetupProperties.FreqMode);
                            break;
                        case eChannelASetupProperties.HILevel:
                            // Same rules as the low speed frequency: up to 4 characters, one '.',
                            // and a leading '.' allowed, so keys 3, '.', 3, 5 give '3.35'.
                            if (!viewmodel.Editing)
                            {
                                viewmodel.HILvlVisible = Visibility.Hidden;
                                viewmodel.HILvlTextVisible = Visibility.Visible;
                                viewmodel.HILvlText = Decimal.TryParse(value.ToString(), out result) ? result.ToString() : value.ToString() == "." ? value.ToString() : string.Empty;
                                viewmodel.Editing = true;
                            }
                            else
                                viewmodel.HILvlText = viewmodel.HILvlText.Length < 4 ? viewmodel.HILvlText + (Decimal.TryParse(value.ToString(), out result) ? result.ToString() : value.ToString() == "." && !viewmodel.HILvlText.Contains(value.ToString()) ? value.ToString() : string.Empty) : viewmodel.HILvlText;
                            KeyboardFocus(eChannelASetupProperties.HILevel);
                            break;
                        case eChannelASetupProperties.NULLLevel:
                            // The only text field that accepts '+/-'. A first '+/-' starts the
                            // text as '-', a first '.' as '.', a first digit as that digit; any
                            // other key starts it empty.
                            if (!viewmodel.Editing)
                            {
                                viewmodel.NullLvlVisible = Visibility.Hidden;
                                viewmodel.NullLvlTextVisible = Visibility.Visible;
                                if (Decimal.TryParse(value.ToString(), out result))
                                    viewmodel.NullLvlText = result.ToString();
                                else
                                    if (value.ToString() == ".")
                                    viewmodel.NullLvlText = value.ToString();
                                else
                                    if (value.ToString() == "+/-")
                                    viewmodel.NullLvlText = "-";
                                else
                                    viewmodel.NullLvlText = string.Empty;
                                viewmodel.Editing = true;
                            }
                            else
                            {
                                // The length limit ignores the minus sign. Keys '+/-', 1, '.', 5
                                // give '-', '-1', '-1.', '-1.5'; '-1.5' trims to '1.5', length 3,
                                // so further digits and '.' are refused, but '+/-' is still
                                // handled in the else branch and turns it into '1.5'.
                                if (viewmodel.NullLvlText.Trim('-').Length < 3)
                                {
                                    if (Decimal.TryParse(value.ToString(), out result))
                                        viewmodel.NullLvlText = viewmodel.NullLvlText + result.ToString();
                                    else
                                        if (value.ToString() == ".")
                                    {
                                        // At most one '.' is allowed in the text.
                                        if (!viewmodel.NullLvlText.Contains(value.ToString()))
                                            viewmodel.NullLvlText = viewmodel.NullLvlText + value.ToString();
                                    }
                                    else
                                        if (value.ToString() == "+/-")
                                    {
                                        // Toggle: Trim('-') drops the minus if present, otherwise
                                        // one is added in front.
                                        if (viewmodel.NullLvlText.Contains("-"))
                                            viewmodel.NullLvlText = viewmodel.NullLvlText.Trim('-');
                                        else
                                            viewmodel.NullLvlText = "-" + viewmodel.NullLvlText;
                                    }
                                }
                                else
                                {
                                    // Once three characters are reached, '+/-' is the only key
                                    // that still changes the text.
                                    if (value.ToString() == "+/-")
                                    {
                                        if (viewmodel.NullLvlText.Contains("-"))
                                            viewmodel.NullLvlText = viewmodel.NullLvlText.Trim('-');
                                        else
                                            viewmodel.NullLvlText = "-" + viewmodel.NullLvlText;
                                    }
                                }
                            }
                            KeyboardFocus(eChannelASetupProperties.NULLLevel);
                            break;
                        case eChannelASetupProperties.LOLevel:
                            // Text always starts with '-': a first key of 3 gives '-3', a first
                            // '.' gives '-.', and any other first key gives '-' alone. Later keys
                            // add digits or one '.' while the text is under 5 characters including
                            // the sign, so 2, '.', 5, 0 gives '-2', '-2.', '-2.5', '-2.50'. No key
                            // removes the minus.
                            if (!viewmodel.Editing)
                            {
                                viewmodel.LOLvlVisible = Visibility.Hidden;
                                viewmodel.LOLvlTextVisible = Visibility.Visible;
                                viewmodel.LOLvlText = Decimal.TryParse(value.ToString(), out result) ? "-" + result.ToString() : value.ToString() == "." ? "-" + value.ToString() : "-";
                                viewmodel.Editing = true;
                            }
                            else
                                viewmodel.LOLvlText = viewmodel.LOLvlText.Length < 5 ? viewmodel.LOLvlText + (Decimal.TryParse(value.ToString(), out result) ? result.ToString() : value.ToString() == "." && !viewmodel.LOLvlText.Contains(value.ToString()) ? value.ToString() : string.Empty) : viewmodel.LOLvlText;
                            KeyboardFocus(eChannelASetupProperties.LOLevel);
                            break;
                        case eChannelASetupProperties.DutyCycle:
                            // Digits only, at most two: keys 4, 5, 6 give '4', '45', '45'.
                            // Non-digit keys add nothing.
                            if (!viewmodel.Editing)
                            {
                                viewmodel.DutyCycleVisible = Visibility.Hidden;
                                viewmodel.DutyCycleTextVisible = Visibility.Visible;
                                viewmodel.DutyCycleText = Decimal.TryParse(value.ToString(), out result) ? result.ToString() : string.Empty;
                                viewmodel.Editing = true;
                            }
                            else
                                viewmodel.DutyCycleText = viewmodel.DutyCycleText.Length < 2 ? viewmodel.DutyCycleText + (Decimal.TryParse(value.ToString(), out result) ? result.ToString() : string.Empty) : viewmodel.DutyCycleText;
                            KeyboardFocus(eChannelASetupProperties.DutyCycle);
                            break;
                        case eChannelASetupProperties.RiseFallTime:
                            // Up to 5 characters with at most one '.': keys 1, '.', 2, 5 give '1',
                            // '1.', '1.2', '1.25'.
                            if (!viewmodel.Editing)
                            {
                                viewmodel.RiseFallTimeVisible = Visibility.Hidden;
                                viewmodel.RiseFallTimeTextVisible = Visibility.Visible;
                                viewmodel.RiseFallTimeText = Decimal.TryParse(value.ToString(), out result) ? result.ToString() : value.ToString() == "." ? value.ToString() : string.Empty;
                                viewmodel.Editing = true;

                            }
                            else
                                viewmodel.RiseFallTimeText = viewmodel.RiseFallTimeText.Length < 5 ? viewmodel.RiseFallTimeText + (Decimal.TryParse(value.ToString(), out result) ? result.ToString() : value.ToString() == "." && !viewmodel.RiseFallTimeText.Contains(value.ToString()) ? value.ToString() : string.Empty) : viewmodel.RiseFallTimeText;
                            KeyboardFocus(eChannelASetupProperties.RiseFallTime);
                            break;
                    }
                    break;
                case eKeyBoardActions.KeyNextPressed:
                    // Out target for double.TryParse in the Next commits; text that does not
                    // parse, such as a lone '.', falls back to the field's lower bound.
                    double number = 0;
                    switch (_ctrlgotfocus)
                    {
                        // Next visits the fields in a ring: Receiver, Transmitter,
                        // HISpeedFrequency, LOSpeedFrequency, FreqMode, HILevel, NULLLevel,
                        // LOLevel, DutyCycle, RiseFallTime, and back to Receiver. Each case
                        // commits any open edit, moves the selection image to the next field,
                        // shows that field's value control rather than its overlay, and focuses
                        // it.
                        case eChannelASetupProperties.Receiver:
                            if (viewmodel.Editing)
                            {
                                viewmodel.ReceiverStatusVisible = Visibility.Visible;
                                viewmodel.ReceiverStatusTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            // The selection image moves even when no edit was open, so Next
                            // without typing just steps to the next field.
                            viewmodel.ReceiverStatusImageVisible = Visibility.Hidden;
                            viewmodel.TransmitterStatusImageVisible = Visibility.Visible;
                            viewmodel.TransmitterStatusVisible = Visibility.Visible;
                            viewmodel.TransmitterStatusTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelASetupProperties.Transmitter);
                            break;
                        case eChannelASetupProperties.Transmitter:
                            if (viewmodel.Editing)
                            {
                                viewmodel.TransmitterStatusVisible = Visibility.Visible;
                                viewmodel.TransmitterStatusTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.TransmitterStatusImageVisible = Visibility.Hidden;
                            viewmodel.HiSpeedFreqImageVisible = Visibility.Visible;
                            viewmodel.HiSpeedFreqVisible = Visibility.Visible;
                            viewmodel.HiSpeedFreqTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelASetupProperties.HISpeedFrequency);
                            break;
                        case eChannelASetupProperties.HISpeedFrequency:
                            if (viewmodel.Editing)
                            {
                                viewmodel.HiSpeedFreqVisible = Visibility.Visible;
                                viewmodel.HiSpeedFreqTextVisible = Visibility.Hidden;
                                // Empty text falls back to Minimum. Otherwise the text holds at
                                // most three digits, so Convert.ToInt16 succeeds. The value is
                                // then clamped to the spinner's bounds: with Minimum 10 and
                                // Maximum 100, '150' becomes 100 and '5' becomes 10.
                                short number1 = viewmodel.HiSpeedFreqText.Length > 0 ? Convert.ToInt16(viewmodel.HiSpeedFreqText) : Convert.ToInt16(HiSpeedFreqValue.Minimum);
                                viewmodel.HISpeedFrequency = (number1 >= Convert.ToInt16(HiSpeedFreqValue.Minimum) && number1 <= Convert.ToInt16(HiSpeedFreqValue.Maximum)) ? number1 : ((number1 < Convert.ToInt16(HiSpeedFreqValue.Minimum)) ? Convert.ToInt16(HiSpeedFreqValue.Minimum) : Convert.ToInt16(HiSpeedFreqValue.Maximum));
                                viewmodel.Editing = false;
                            }
                            viewmodel.HiSpeedFreqImageVisible = Visibility.Hidden;
                            viewmodel.LOSpeedFreqImageVisible = Visibility.Visible;
                            viewmodel.LOSpeedFreqVisible = Visibility.Visible;
                            viewmodel.LOSpeedFreqTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelASetupProperties.LOSpeedFrequency);
                            break;
                        case eChannelASetupProperties.LOSpeedFrequency:
                            if (viewmodel.Editing)
                            {
                                viewmodel.LOSpeedFreqVisible = Visibility.Visible;
                                viewmodel.LOSpeedFreqTextVisible = Visibility.Hidden;
                                // double.TryParse accepts forms such as '12.' or '.5'; a lone '.'
                                // fails and falls back to Minimum, as empty text does. The value
                                // is then clamped to the spinner's Minimum and Maximum.
                                double number2 = viewmodel.LOSpeedFreqText.Length > 0 ? (double.TryParse(viewmodel.LOSpeedFreqText, out number) ? number : Convert.ToDouble(LOSpeedFreqValue.Minimum)) : Convert.ToDouble(LOSpeedFreqValue.Minimum);
                                viewmodel.LOSpeedFrequency = number2 >= Convert.ToDouble(LOSpeedFreqValue.Minimum) && number2 <= Convert.ToDouble(LOSpeedFreqValue.Maximum)
                                                                ? number2
                                                                : number2 < Convert.ToDouble(LOSpeedFreqValue.Minimum)
                                                                    ? Convert.ToDouble(LOSpeedFreqValue.Minimum)
                                                                    : Convert.ToDouble(LOSpeedFreqValue.Maximum);
                                viewmodel.Editing = false;
                            }
                            viewmodel.LOSpeedFreqImageVisible = Visibility.Hidden;
                            viewmodel.FreqModeImageVisible = Visibility.Visible;
                            viewmodel.FreqModeVisible = Visibility.Visible;
                            viewmodel.FreqModeTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelASetupProperties.FreqMode);
                            break;
                        case eChannelASetupProperties.FreqMode:
                            if (viewmodel.Editing)
                            {
                                viewmodel.FreqModeVisible = Visibility.Visible;
                                viewmodel.FreqModeTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.FreqModeImageVisible = Visibility.Hidden;
                            viewmodel.HILvlImageVisible = Visibility.Visible;
                            viewmodel.HILvlVisible = Visibility.Visible;
                            viewmodel.HILvlTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelASetupProperties.HILevel);
                            break;
                        case eChannelASetupProperties.HILevel:
                            if (viewmodel.Editing)
                            {
                                viewmodel.HILvlVisible = Visibility.Visible;
                                viewmodel.HILvlTextVisible = Visibility.Hidden;
                                double number2 = viewmodel.HILvlText.Length > 0 ? (double.TryParse(viewmodel.HILvlText, out number) ? number : Convert.ToDouble(LOLvlValue.Minimum)) : Convert.ToDouble(LOLvlValue.Minimum);
                                // The parsed value is clamped to HILvlValue's Minimum and Maximum
                                // before it is stored.
                                viewmodel.HILevel = number2 >= Convert.ToDouble(HILvlValue.Minimum) && number2 <= Convert.ToDouble(HILvlValue.Maximum)
                                                        ? number2
                                                        : number2 < Convert.ToDouble(HILvlValue.Minimum) ? Convert.ToDouble(HILvlValue.Minimum) : Convert.ToDouble(HILvlValue.Maximum);                                                       
                                viewmodel.Editing = false;
                            }
                            viewmodel.HILvlImageVisible = Visibility.Hidden;
                            viewmodel.NullLvlImageVisible = Visibility.Visible;
                            viewmodel.NullLvlVisible = Visibility.Visible;
                            viewmodel.NullLvlTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelASetupProperties.NULLLevel);
                            break;
                        case eChannelASetupProperties.NULLLevel:
                            if (viewmodel.Editing)
                            {
                                viewmodel.NullLvlVisible = Visibility.Visible;
                                viewmodel.NullLvlTextVisible = Visibility.Hidden;
                                // Text '-' or '-.' does not parse and becomes Minimum; '-1.5'
                                // parses to -1.5 and is kept if it lies inside the spinner's
                                // bounds, otherwise it is clamped to the nearer bound.
                                double number2 = viewmodel.NullLvlText.Length > 0 ? (double.TryParse(viewmodel.NullLvlText, out number) ? number : Convert.ToDouble(NullLvlValue.Minimum)) : Convert.ToDouble(NullLvlValue.Minimum);
                                viewmodel.NULLLevel = number2 >= Convert.ToDouble(NullLvlValue.Minimum) && number2 <= Convert.ToDouble(NullLvlValue.Maximum)
                                                            ? number2
                                                            : number2 < Convert.ToDouble(NullLvlValue.Minimum) ? Convert.ToDouble(NullLvlValue.Minimum) : Convert.ToDouble(NullLvlValue.Maximum);                                                         
                                viewmodel.Editing = false;
                            }
                            viewmodel.NullLvlImageVisible = Visibility.Hidden;
                            viewmodel.LOLvlImageVisible = Visibility.Visible;
                            viewmodel.LOLvlVisible = Visibility.Visible;
                            viewmodel.LOLvlTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelASetupProperties.LOLevel);
                            break;
                        case eChannelASetupProperties.LOLevel:
                            if (viewmodel.Editing)
                            {
                                viewmodel.LOLvlVisible = Visibility.Visible;
                                viewmodel.LOLvlTextVisible = Visibility.Hidden;
                                // A bare '-', as left by CLR or by a non-digit first key, does not
                                // parse and commits LOLvlValue.Minimum.
                                double number2 = viewmodel.LOLvlText.Length > 0 ? (double.TryParse(viewmodel.LOLvlText, out number) ? number : Convert.ToDouble(LOLvlValue.Minimum)) : Convert.ToDouble(LOLvlValue.Minimum);
                                viewmodel.LOLevel = number2 >= Convert.ToDouble(LOLvlValue.Minimum) && number2 <= Convert.ToDouble(LOLvlValue.Maximum)
                                                            ? number2
                                                            : number2 < Convert.ToDouble(LOLvlValue.Minimum) ? Convert.ToDouble(LOLvlValue.Minimum) : Convert.ToDouble(LOLvlValue.Maximum);
                                viewmodel.Editing = false;
                            }
                            viewmodel.LOLvlImageVisible = Visibility.Hidden;
                            viewmodel.DutyCycleImageVisible = Visibility.Visible;
                            viewmodel.DutyCycleVisible = Visibility.Visible;
                            viewmodel.DutyCycleTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelASetupProperties.DutyCycle);
                            break;
                        case eChannelASetupProperties.DutyCycle:
                            if (viewmodel.Editing)
                            {
                                viewmodel.DutyCycleVisible = Visibility.Visible;
                                viewmodel.DutyCycleTextVisible = Visibility.Hidden;
                                // The text holds at most two digits, so Convert.ToInt16 succeeds;
                                // empty text becomes Minimum, and the value is clamped into the
                                // spinner's range.
                                short number3 = viewmodel.DutyCycleText.Length > 0 ? Convert.ToInt16(viewmodel.DutyCycleText) : Convert.ToInt16(DutyCycleValue.Minimum);
                                viewmodel.DutyCycle = (number3 >= Convert.ToInt16(DutyCycleValue.Minimum) && number3 <= Convert.ToInt16(DutyCycleValue.Maximum)) ? number3 : ((number3 < Convert.ToInt16(DutyCycleValue.Minimum)) ? Convert.ToInt16(DutyCycleValue.Minimum) : Convert.ToInt16(DutyCycleValue.Maximum));
                                viewmodel.Editing = false;
                            }
                            viewmodel.DutyCycleImageVisible = Visibility.Hidden;
                            viewmodel.RiseFallTimeImageVisible = Visibility.Visible;
                            viewmodel.RiseFallTimeVisible = Visibility.Visible;
                            viewmodel.RiseFallTimeTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelASetupProperties.RiseFallTime);
                            break;
                        case eChannelASetupProperties.RiseFallTime:
                            if (viewmodel.Editing)
                            {
                                viewmodel.RiseFallTimeVisible = Visibility.Visible;
                                viewmodel.RiseFallTimeTextVisible = Visibility.Hidden;
                                // At LO transmit speed the accepted range is fixed at 0.75 to 2.25
                                // instead of the spinner's bounds: '3' is clamped to 2.25, '0.5'
                                // to 0.75, and empty text or a lone '.' becomes 0.75. At other
                                // speeds the spinner's Minimum and Maximum apply.
                                double min = Setting.TXSpeed == eFreqMode.LO ? 0.75 : Convert.ToDouble(RiseFallValue.Minimum);
                                double max = Setting.TXSpeed == eFreqMode.LO ? 2.25 : Convert.ToDouble(RiseFallValue.Maximum);
                                double number2 = viewmodel.RiseFallTimeText.Length > 0 ? (double.TryParse(viewmodel.RiseFallTimeText, out number) ? number : min) : min;
                                viewmodel.RiseFallTime = number2 >= min && number2 <= max
                                                            ? number2
                                                            : number2 < min ? min : max;
                                viewmodel.Editing = false;
                            }
                            viewmodel.RiseFallTimeImageVisible = Visibility.Hidden;
                            // The ring wraps from the last field back to Receiver.
                            viewmodel.ReceiverStatusImageVisible = Visibility.Visible;
                            viewmodel.ReceiverStatusVisible = Visibility.Visible;
                            viewmodel.ReceiverStatusTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelASetupProperties.Receiver);
                            break;
                    }
                    break;
                // Enter commits in the same way as Next but leaves focus on the same field and
                // does not touch any selection image.
                case eKeyBoardActions.KeyEnterPressed:
                    switch (_ctrlgotfocus)
                    {
                        case eChannelASetupProperties.Receiver:
                            // For the combo boxes there is no text to parse; committing only swaps
                            // the overlay back to the control, since CLR has already changed the
                            // index.
                            if (viewmodel.Editing)
                            {
                                viewmodel.ReceiverStatusVisible = Visibility.Visible;
                                viewmodel.ReceiverStatusTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelASetupProperties.Receiver);
                            break;
                        case eChannelASetupProperties.Transmitter:
                            if (viewmodel.Editing)
                            {
                                viewmodel.TransmitterStatusVisible = Visibility.Visible;
                                viewmodel.TransmitterStatusTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelASetupProperties.Transmitter);
                            break;
                        case eChannelASetupProperties.HISpeedFrequency:
                            if (viewmodel.Editing)
                            {
                                viewmodel.HiSpeedFreqVisible = Visibility.Visible;
                                viewmodel.HiSpeedFreqTextVisible = Visibility.Hidden;
                                // Same Int16 parse and clamp as under Next; empty text becomes
                                // Minimum.
                                short number1 = viewmodel.HiSpeedFreqText.Length > 0 ? Convert.ToInt16(viewmodel.HiSpeedFreqText) : Convert.ToInt16(HiSpeedFreqValue.Minimum);
                                viewmodel.HISpeedFrequency = (number1 >= Convert.ToInt16(HiSpeedFreqValue.Minimum) && number1 <= Convert.ToInt16(HiSpeedFreqValue.Maximum))
                                                                ? number1
                                                                : (number1 < Convert.ToInt16(HiSpeedFreqValue.Minimum) ? Convert.ToInt16(HiSpeedFreqValue.Minimum) : Convert.ToInt16(HiSpeedFreqValue.Maximum));
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelASetupProperties.HISpeedFrequency);
                            break;
                        case eChannelASetupProperties.LOSpeedFrequency:
                            if (viewmodel.Editing)
                            {
                                viewmodel.LOSpeedFreqVisible = Visibility.Visible;
                                viewmodel.LOSpeedFreqTextVisible = Visibility.Hidden;
                                // Same parse, fallback and clamp as under Next for the low speed
                                // frequency.
                                double number2 = viewmodel.LOSpeedFreqText.Length > 0 ? (double.TryParse(viewmodel.LOSpeedFreqText, out number) ? number : Convert.ToDouble(LOSpeedFreqValue.Minimum)) : Convert.ToDouble(LOSpeedFreqValue.Minimum);
                                viewmodel.LOSpeedFrequency = number2 >= Convert.ToDouble(LOSpeedFreqValue.Minimum) && number2 <= Convert.ToDouble(LOSpeedFreqValue.Maximum) 
                                                                ? number2
                                                                : number2 < Convert.ToDouble(LOSpeedFreqValue.Minimum) ? Convert.ToDouble(LOSpeedFreqValue.Minimum) : Convert.ToDouble(LOSpeedFreqValue.Maximum); 
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelASetupProperties.LOSpeedFrequency);
                            break;
                        case eChannelASetupProperties.FreqMode:
                            if (viewmodel.Editing)
                            {
                                viewmodel.FreqModeVisible = Visibility.Visible;
                                viewmodel.FreqModeTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelASetupProperties.FreqMode);
                            break;
                        case eChannelASetupProperties.HILevel:
                            if (viewmodel.Editing)
                            {
                                viewmodel.HILvlVisible = Visibility.Visible;
                                viewmodel.HILvlTextVisible = Visibility.Hidden;
                                double number2 = viewmodel.HILvlText.Length > 0 ? (double.TryParse(viewmodel.HILvlText, out number) ? number : Convert.ToDouble(LOLvlValue.Minimum)) : Convert.ToDouble(LOLvlValue.Minimum);
                                // Clamped to HILvlValue's bounds, as under Next.
                                viewmodel.HILevel = number2 >= Convert.ToDouble(HILvlValue.Minimum) && number2 <= Convert.ToDouble(HILvlValue.Maximum)
                                                            ? number2
                                                            : number2 < Convert.ToDouble(HILvlValue.Minimum) ? Convert.ToDouble(HILvlValue.Minimum) : Convert.ToDouble(HILvlValue.Maximum);
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelASetupProperties.HILevel);
                            break;
                        case eChannelASetupProperties.NULLLevel:
                            if (viewmodel.Editing)
                            {
                                viewmodel.NullLvlVisible = Visibility.Visible;
                                viewmodel.NullLvlTextVisible = Visibility.Hidden;
                                // A text of '-' alone fails to parse and commits Minimum, as under
                                // Next.
                                double number2 = viewmodel.NullLvlText.Length > 0 ? (double.TryParse(viewmodel.NullLvlText, out number) ? number : Convert.ToDouble(NullLvlValue.Minimum)) : Convert.ToDouble(NullLvlValue.Minimum);
                                viewmodel.NULLLevel = number2 >= Convert.ToDouble(NullLvlValue.Minimum) && number2 <= Convert.ToDouble(NullLvlValue.Maximum)
                                                            ? number2
                                                            : number2 < Convert.ToDouble(NullLvlValue.Minimum) ? Convert.ToDouble(NullLvlValue.Minimum) : Convert.ToDouble(NullLvlValue.Maximum);                                                          
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelASetupProperties.NULLLevel);
                            break;
                        case eChannelASetupProperties.LOLevel:
                            if (viewmodel.Editing)
                            {
                                viewmodel.LOLvlVisible = Visibility.Visible;
                                viewmodel.LOLvlTextVisible = Visibility.Hidden;
                                // Same LO level commit as under Next: a bare '-' becomes Minimum.
                                double number2 = viewmodel.LOLvlText.Length > 0 ? (double.TryParse(viewmodel.LOLvlText, out number) ? number : Convert.ToDouble(LOLvlValue.Minimum)) : Convert.ToDouble(LOLvlValue.Minimum);
                                viewmodel.LOLevel = number2 >= Convert.ToDouble(LOLvlValue.Minimum) && number2 <= Convert.ToDouble(LOLvlValue.Maximum)
                                                            ? number2
                                                            : number2 < Convert.ToDouble(LOLvlValue.Minimum) ? Convert.ToDouble(LOLvlValue.Minimum) : Convert.ToDouble(LOLvlValue.Maximum);
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelASetupProperties.LOLevel);
                            break;
                        case eChannelASetupProperties.DutyCycle:
                            if (viewmodel.Editing)
                            {
                                viewmodel.DutyCycleVisible = Visibility.Visible;
                                viewmodel.DutyCycleTextVisible = Visibility.Hidden;
                                // Same two-digit Int16 commit and clamp as under Next.
                                short number3 = viewmodel.DutyCycleText.Length > 0 ? Convert.ToInt16(viewmodel.DutyCycleText) : Convert.ToInt16(DutyCycleValue.Minimum);
                                viewmodel.DutyCycle = (number3 >= Convert.ToInt16(DutyCycleValue.Minimum) && number3 <= Convert.ToInt16(DutyCycleValue.Maximum))
                                                        ? number3
                                                        : (number3 < Convert.ToInt16(DutyCycleValue.Minimum) ? Convert.ToInt16(DutyCycleValue.Minimum) : Convert.ToInt16(DutyCycleValue.Maximum)); 
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelASetupProperties.DutyCycle);
                            break;
                        case eChannelASetupProperties.RiseFallTime:
                            if (viewmodel.Editing)
                            {
                                viewmodel.RiseFallTimeVisible = Visibility.Visible;
                                viewmodel.RiseFallTimeTextVisible = Visibility.Hidden;
                                // Same LO-speed override of the rise/fall range as under Next:
                                // 0.75 to 2.25, with 0.75 for empty or unparsable text.
                                double min = Setting.TXSpeed == eFreqMode.LO ? 0.75 : Convert.ToDouble(RiseFallValue.Minimum);
                                double max = Setting.TXSpeed == eFreqMode.LO ? 2.25 : Convert.ToDouble(RiseFallValue.Maximum);
                                double number2 = viewmodel.RiseFallTimeText.Length > 0 ? (double.TryParse(viewmodel.RiseFallTimeText, out number) ? number : min) : min;
                                viewmodel.RiseFallTime = number2 >= min && number2 <= max
                                                            ? number2
                                                            : number2 < min ? min : max;                                                            
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelASetupProperties.RiseFallTime);
                            break;
                    }
                    break;
                case eKeyBoardActions.KeyExitPressed:
                    // Exit goes back through the navigation journal; an open edit is not committed
                    // first.
                    NavigationService.GoBack();
                    break;
                // CLR opens an edit if none is open. For text fields it empties the text; LOLevel
                // resets to '-', keeping its fixed sign. For the three combo boxes it moves the
                // selection one item forward and wraps: with 3 items, index 2 goes to 0.
                case eKeyBoardActions.KeyCLRPressed:
                    switch (_ctrlgotfocus)
                    {
                        case eChannelASetupProperties.Receiver:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.ReceiverStatusVisible = Visibility.Hidden;
                                viewmodel.ReceiverStatusTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            // The view-model index is changed at once, so for combo boxes CLR
                            // changes the setting itself, not just the overlay.
                            viewmodel.Receiver = viewmodel.Receiver + 1 >= ReceiverStatus.Items.Count ? 0 : viewmodel.Receiver + 1;
                            // The overlay shows the selected item's Content, so the combo's items
                            // must be ComboBoxItem instances for this cast to succeed.
                            viewmodel.ReceiverStatusText = ((ComboBoxItem)ReceiverStatus.Items[viewmodel.Receiver]).Content.ToString();
                            break;
                        case eChannelASetupProperties.Transmitter:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.TransmitterStatusVisible = Visibility.Hidden;
                                viewmodel.TransmitterStatusTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            // Same wrap-around step as for Receiver: with 2 items the index
                            // alternates 0, 1, 0.
                            viewmodel.Transmitter = viewmodel.Transmitter + 1 >= TransmitterStatus.Items.Count ? 0 : viewmodel.Transmitter + 1;
                            viewmodel.TransmitterStatusText = ((ComboBoxItem)TransmitterStatus.Items[viewmodel.Transmitter]).Content.ToString();
                            break;
                        case eChannelASetupProperties.HISpeedFrequency:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.HiSpeedFreqVisible = Visibility.Hidden;
                                viewmodel.HiSpeedFreqTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            // Empty text commits as Minimum unless digits are typed before the
                            // commit.
                            viewmodel.HiSpeedFreqText = String.Empty;
                            break;
                        case eChannelASetupProperties.LOSpeedFrequency:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.LOSpeedFreqVisible = Visibility.Hidden;
                                viewmodel.LOSpeedFreqTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            viewmodel.LOSpeedFreqText = String.Empty;
                            break;
                        case eChannelASetupProperties.FreqMode:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.FreqModeVisible = Visibility.Hidden;
                                viewmodel.FreqModeTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            // Same wrap-around step for the frequency-mode combo box.
                            viewmodel.FreqMode = viewmodel.FreqMode + 1 >= FreqModeValue.Items.Count ? 0 : viewmodel.FreqMode + 1;
                            viewmodel.FreqModeText = ((ComboBoxItem)FreqModeValue.Items[viewmodel.FreqMode]).Content.ToString();
                            break;
                        case eChannelASetupProperties.HILevel:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.HILvlVisible = Visibility.Hidden;
                                viewmodel.HILvlTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            viewmodel.HILvlText = String.Empty;
                            break;
                        case eChannelASetupProperties.NULLLevel:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.NullLvlVisible = Visibility.Hidden;
                                viewmodel.NullLvlTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            viewmodel.NullLvlText = String.Empty;
                            break;
                        case eChannelASetupProperties.LOLevel:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.LOLvlVisible = Visibility.Hidden;
                                viewmodel.LOLvlTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            // The minus is put back so LO level entry keeps its fixed sign after
                            // clearing.
                            viewmodel.LOLvlText = "-";
                            break;

                        case eChannelASetupProperties.DutyCycle:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.DutyCycleVisible = Visibility.Hidden;
                                viewmodel.DutyCycleTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            viewmodel.DutyCycleText = String.Empty;
                            break;
                        case eChannelASetupProperties.RiseFallTime:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.RiseFallTimeVisible = Visibility.Hidden;
                                viewmodel.RiseFallTimeTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            viewmodel.RiseFallTimeText = String.Empty;
                            break;
                    }
                    break;
                // Called from the focus handlers after a mouse click, with value holding the
                // clicked field. The first switch commits and un-highlights the field still held
                // in _ctrlgotfocus; the second highlights the clicked field and shows its value
                // control. Real focus is not moved here because the click has already moved it.
                // Clicking the field that is already selected un-highlights and then highlights it
                // again.
                case eKeyBoardActions.MoveFocusToControl:
                    // Out target for double.TryParse in these commits; the parse and clamp rules
                    // match those under Next.
                    double number4 = 0;
                    switch (_ctrlgotfocus)
                    {
                        case eChannelASetupProperties.Receiver:
                            if (viewmodel.Editing)
                            {
                                viewmodel.ReceiverStatusVisible = Visibility.Visible;
                                viewmodel.ReceiverStatusTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.ReceiverStatusImageVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.Transmitter:
                            if (viewmodel.Editing)
                            {
                                viewmodel.TransmitterStatusVisible = Visibility.Visible;
                                viewmodel.TransmitterStatusTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.TransmitterStatusImageVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.HISpeedFrequency:
                            if (viewmodel.Editing)
                            {
                                viewmodel.HiSpeedFreqVisible = Visibility.Visible;
                                viewmodel.HiSpeedFreqTextVisible = Visibility.Hidden;
                                // Commits the high speed frequency text with the same Int16 parse
                                // and clamp used by Next and Enter.
                                short number1 = viewmodel.HiSpeedFreqText.Length > 0 ? Convert.ToInt16(viewmodel.HiSpeedFreqText) : Convert.ToInt16(HiSpeedFreqValue.Minimum);
                                viewmodel.HISpeedFrequency = (number1 >= Convert.ToInt16(HiSpeedFreqValue.Minimum) && number1 <= Convert.ToInt16(HiSpeedFreqValue.Maximum))
                                                                ? number1
                                                                : (number1 < Convert.ToInt16(HiSpeedFreqValue.Minimum) ? Convert.ToInt16(HiSpeedFreqValue.Minimum) : Convert.ToInt16(HiSpeedFreqValue.Maximum)); 
                                viewmodel.Editing = false;
                            }
                            viewmodel.HiSpeedFreqImageVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.LOSpeedFrequency:
                            if (viewmodel.Editing)
                            {
                                viewmodel.LOSpeedFreqVisible = Visibility.Visible;
                                viewmodel.LOSpeedFreqTextVisible = Visibility.Hidden;
                                // Low speed frequency commit; unparsable or empty text becomes
                                // Minimum before clamping.
                                double number2 = viewmodel.LOSpeedFreqText.Length > 0 ? (double.TryParse(viewmodel.LOSpeedFreqText, out number4) ? number4 : Convert.ToDouble(LOSpeedFreqValue.Minimum)) : Convert.ToDouble(LOSpeedFreqValue.Minimum);
                                viewmodel.LOSpeedFrequency = number2 >= Convert.ToDouble(LOSpeedFreqValue.Minimum) && number2 <= Convert.ToDouble(LOSpeedFreqValue.Maximum)
                                                                ? number2
                                                                : number2 < Convert.ToDouble(LOSpeedFreqValue.Minimum) ? Convert.ToDouble(LOSpeedFreqValue.Minimum) : Convert.ToDouble(LOSpeedFreqValue.Maximum);                                                                  
                                viewmodel.Editing = false;
                            }
                            viewmodel.LOSpeedFreqImageVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.FreqMode:
                            if (viewmodel.Editing)
                            {
                                viewmodel.FreqModeVisible = Visibility.Visible;
                                viewmodel.FreqModeTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.FreqModeImageVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.HILevel:
                            if (viewmodel.Editing)
                            {
                                viewmodel.HILvlVisible = Visibility.Visible;
                                viewmodel.HILvlTextVisible = Visibility.Hidden;
                                double number2 = viewmodel.HILvlText.Length > 0 ? (double.TryParse(viewmodel.HILvlText, out number4) ? number4 : Convert.ToDouble(LOLvlValue.Minimum)) : Convert.ToDouble(LOLvlValue.Minimum);
                                // The HI level is clamped to HILvlValue's bounds before the
                                // selection image is hidden.
                                viewmodel.HILevel = number2 >= Convert.ToDouble(HILvlValue.Minimum) && number2 <= Convert.ToDouble(HILvlValue.Maximum)
                                                        ? number2
                                                        : number2 < Convert.ToDouble(HILvlValue.Minimum) ? Convert.ToDouble(HILvlValue.Minimum) : Convert.ToDouble(HILvlValue.Maximum); 
                                viewmodel.Editing = false;
                            }
                            viewmodel.HILvlImageVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.NULLLevel:
                            if (viewmodel.Editing)
                            {
                                viewmodel.NullLvlVisible = Visibility.Visible;
                                viewmodel.NullLvlTextVisible = Visibility.Hidden;
                                // NULL level commit; '-' alone becomes Minimum.
                                double number2 = viewmodel.NullLvlText.Length > 0 ? (double.TryParse(viewmodel.NullLvlText, out number4) ? number4 : Convert.ToDouble(NullLvlValue.Minimum)) : Convert.ToDouble(NullLvlValue.Minimum);
                                viewmodel.NULLLevel = number2 >= Convert.ToDouble(NullLvlValue.Minimum) && number2 <= Convert.ToDouble(NullLvlValue.Maximum)
                                                            ? number2
                                                            : number2 < Convert.ToDouble(NullLvlValue.Minimum) ? Convert.ToDouble(NullLvlValue.Minimum) : Convert.ToDouble(NullLvlValue.Maximum);                                                            
                                viewmodel.Editing = false;
                            }
                            viewmodel.NullLvlImageVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.LOLevel:
                            if (viewmodel.Editing)
                            {
                                viewmodel.LOLvlVisible = Visibility.Visible;
                                viewmodel.LOLvlTextVisible = Visibility.Hidden;
                                // LO level commit; a bare '-' becomes Minimum.
                                double number2 = viewmodel.LOLvlText.Length > 0 ? (double.TryParse(viewmodel.LOLvlText, out number4) ? number4 : Convert.ToDouble(LOLvlValue.Minimum)) : Convert.ToDouble(LOLvlValue.Minimum);
                                viewmodel.LOLevel = number2 >= Convert.ToDouble(LOLvlValue.Minimum) && number2 <= Convert.ToDouble(LOLvlValue.Maximum)
                                                            ? number2
                                                            : number2 < Convert.ToDouble(LOLvlValue.Minimum) ? Convert.ToDouble(LOLvlValue.Minimum) : Convert.ToDouble(LOLvlValue.Maximum); 
                                viewmodel.Editing = false;
                            }
                            viewmodel.LOLvlImageVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.DutyCycle:
                            if (viewmodel.Editing)
                            {
                                viewmodel.DutyCycleVisible = Visibility.Visible;
                                viewmodel.DutyCycleTextVisible = Visibility.Hidden;
                                // Duty cycle commit; empty text becomes Minimum, then the value is
                                // clamped.
                                short number3 = viewmodel.DutyCycleText.Length > 0 ? Convert.ToInt16(viewmodel.DutyCycleText) : Convert.ToInt16(DutyCycleValue.Minimum);
                                viewmodel.DutyCycle = (number3 >= Convert.ToInt16(DutyCycleValue.Minimum) && number3 <= Convert.ToInt16(DutyCycleValue.Maximum))
                                                        ? number3
                                                        : (number3 < Convert.ToInt16(DutyCycleValue.Minimum) ? Convert.ToInt16(DutyCycleValue.Minimum) : Convert.ToInt16(DutyCycleValue.Maximum));
                                viewmodel.Editing = false;
                            }
                            viewmodel.DutyCycleImageVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.RiseFallTime:
                            if (viewmodel.Editing)
                            {
                                viewmodel.RiseFallTimeVisible = Visibility.Visible;
                                viewmodel.RiseFallTimeTextVisible = Visibility.Hidden;
                                // The LO-speed range override applies to mouse-driven commits too.
                                double min = Setting.TXSpeed == eFreqMode.LO ? 0.75 : Convert.ToDouble(RiseFallValue.Minimum);
                                double max = Setting.TXSpeed == eFreqMode.LO ? 2.25 : Convert.ToDouble(RiseFallValue.Maximum);
                                double number2 = viewmodel.RiseFallTimeText.Length > 0 ? (double.TryParse(viewmodel.RiseFallTimeText, out number4) ? number4 : min) : min;
                                viewmodel.RiseFallTime = number2 >= min && number2 <= max
                                                            ? number2
                                                            : number2 < min ? min : max;                                                            
                                viewmodel.Editing = false;
                            }
                            viewmodel.RiseFallTimeImageVisible = Visibility.Hidden;
                            break;
                    }
                    // value is unboxed directly to eChannelASetupProperties, so callers must pass
                    // a boxed member of that enum: a null throws NullReferenceException and any
                    // other type throws InvalidCastException.
                    switch (((eChannelASetupProperties)value))
                    {
                        case eChannelASetupProperties.Receiver:
                            viewmodel.ReceiverStatusImageVisible = Visibility.Visible;
                            viewmodel.ReceiverStatusVisible = Visibility.Visible;
                            viewmodel.ReceiverStatusTextVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.Transmitter:
                            viewmodel.TransmitterStatusImageVisible = Visibility.Visible;
                            viewmodel.TransmitterStatusVisible = Visibility.Visible;
                            viewmodel.TransmitterStatusTextVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.HISpeedFrequency:
                            viewmodel.HiSpeedFreqImageVisible = Visibility.Visible;
                            viewmodel.HiSpeedFreqVisible = Visibility.Visible;
                            viewmodel.HiSpeedFreqTextVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.LOSpeedFrequency:
                            viewmodel.LOSpeedFreqImageVisible = Visibility.Visible;
                            viewmodel.LOSpeedFreqVisible = Visibility.Visible;
                            viewmodel.LOSpeedFreqTextVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.FreqMode:
                            viewmodel.FreqModeImageVisible = Visibility.Visible;
                            viewmodel.FreqModeVisible = Visibility.Visible;
                            viewmodel.FreqModeTextVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.HILevel:
                            viewmodel.HILvlImageVisible = Visibility.Visible;
                            viewmodel.HILvlVisible = Visibility.Visible;
                            viewmodel.HILvlTextVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.NULLLevel:
                            viewmodel.NullLvlImageVisible = Visibility.Visible;
                            viewmodel.NullLvlVisible = Visibility.Visible;
                            viewmodel.NullLvlTextVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.LOLevel:
                            viewmodel.LOLvlImageVisible = Visibility.Visible;
                            viewmodel.LOLvlVisible = Visibility.Visible;
                            viewmodel.LOLvlTextVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.DutyCycle:
                            viewmodel.DutyCycleImageVisible = Visibility.Visible;
                            viewmodel.DutyCycleVisible = Visibility.Visible;
                            viewmodel.DutyCycleTextVisible = Visibility.Hidden;
                            break;
                        case eChannelASetupProperties.RiseFallTime:
                            viewmodel.RiseFallTimeImageVisible = Visibility.Visible;
                            viewmodel.RiseFallTimeVisible = Visibility.Visible;
                            viewmodel.RiseFallTimeTextVisible = Visibility.Hidden;
                            break;
                    }
                    break;
            }
        }        
        #endregion
    }
}
