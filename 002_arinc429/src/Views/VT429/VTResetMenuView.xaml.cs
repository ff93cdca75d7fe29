/*
 * Drives a reset menu for one ARINC 429 channel: a channel selector, plus buttons that go back,
 * stop the transmit labels, and reset the history pointer, the filtered FIFO pointer and the bit
 * and parity fault counters in App.DevAccess.STATSChannel for the selected channel. Two fields
 * hold the current selection: _ctrlgotfocus names the logical control and _elementgotfocus the WPF
 * element. The GotKeyboardFocus handlers and KeyboardFocus keep them in step, and UpdateUIElement
 * reads them to decide what each front-panel key (numeric, Next, Enter, Exit, CLR) does. The
 * selected control is marked by making its image visible through the view model, and each
 * transition hides one marker and shows another. A mouse press sets _focussource, so the next
 * focus event redraws the markers through UpdateUIElement, while focus moved by code leaves that
 * drawing to its caller.
 */
using arinc429.Helpers;
using arinc429.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace arinc429.Views.VT429
{
    /// <summary>
    /// Interaction logic for VTResetMenuView.xaml
    /// </summary>
    public partial class VTResetMenuView : Page
    {
        // widget that has the focus when the view is loaded
        private UIElement _elementgotfocus;

        // window that has the focus when the view is loaded
        private ViewModels.VT429.eResetMenuProperties _ctrlgotfocus;

        // view model
        private ViewModels.VT429.VTResetMenuViewModel viewmodel = new ViewModels.VT429.VTResetMenuViewModel();

        // the source of the keyboard focus
        private eKeyboardFocusSource _focussource = eKeyboardFocusSource.Programmatically;
        public VTResetMenuView()
        {
            InitializeComponent();
            // Bindings in the markup resolve against this view model, and every marker, visibility
            // switch and channel value the handlers change goes through it.
            this.DataContext = viewmodel;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The page starts with the channel selector selected: its marker is shown, keyboard
            // focus is on the combo box, and both selection fields point at it, so the first Next
            // key moves to SystemOption.
            viewmodel.ChannelValueImageVisible = Visibility.Visible;
            Keyboard.Focus(ChannelValue);
            _elementgotfocus = ChannelValue;
            _ctrlgotfocus = ViewModels.VT429.eResetMenuProperties.Channel;
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Resets the selection to the channel entry and hides every marker, so a later
            // Page_Loaded, which shows only the channel marker, starts with a single visible
            // marker.
            _ctrlgotfocus = ViewModels.VT429.eResetMenuProperties.Channel;
            _elementgotfocus = Channel;
            viewmodel.ChannelValueImageVisible = Visibility.Hidden;
            viewmodel.SystemOptionImageVisible = Visibility.Hidden;
            viewmodel.MailboxRatesImageVisible = Visibility.Hidden;
            viewmodel.HistoryPointerImageVisible = Visibility.Hidden;
            viewmodel.FilteredFIFOPtrImageVisible = Visibility.Hidden;
            viewmodel.BitFaultCntrImageVisible = Visibility.Hidden;
            viewmodel.ParityFaultCntrImageVisible = Visibility.Hidden;
        }

        private void HistoryPointer_Click(object sender, RoutedEventArgs e)
        {
            // Raises the history reset flag on the statistics of the currently selected channel.
            // Enter on the same control does the identical thing in UpdateUIElement.
            App.DevAccess.STATSChannel[viewmodel.Channel].HistoryReset = true;
        }

        private void SystemOption_Click(object sender, RoutedEventArgs e)
        {
            // Has the same effect as Enter on SystemOption or the Exit key: it returns to the
            // previous page in the navigation journal.
            this.NavigationService.GoBack();
        }

        private void FilteredFIFOPtr_Click(object sender, RoutedEventArgs e)
        {
            // Raises the filter reset flag for the selected channel, as Enter on FilteredFIFOPtr
            // does.
            App.DevAccess.STATSChannel[viewmodel.Channel].FilterReset = true;
        }

        /// <summary>
        /// Stops every transmit label and resets the rate statistics. It is called from the Enter
        /// key without being awaited, so the caller continues at the first await while the device
        /// write goes on. The WaitCursor stays in place until the using block ends, which comes
        /// after the write completes because the await sits inside it.
        /// </summary>
        private async void MailboxRatesAsync()
        {
            using (new WaitCursor())
            {
                // Device traffic only happens when the BLE or the serial link is connected; the
                // statistics below are reset even when neither is.
                if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                {
                    // One command per label is gathered and all are sent as a single buffer, so
                    // each call makes at most one write.
                    List<byte[]> response = new List<byte[]>();
                    // queue every label except the `Add` entry and mark it
                    // as no longer transmitting
                    foreach (Models.ARINC429 value in App.XMTARINC429)
                    {
                        if (!value.Label.Contains("Add"))
                        {
                            // Index is cast to byte, which keeps only its low 8 bits in C#'s
                            // default unchecked context, and 0 is passed as the last argument for
                            // every label. Transmitting is cleared right away, before the buffer
                            // has been written.
                            response.Add(Message.SendQueue429(value.Channel, (byte)value.Index, value.GetArinc429(), 0));
                            value.Transmitting = false;
                        }
                    }
                    // When there is nothing to stop, for example when the list holds only Add
                    // entries, no write is made.
                    if (response.Count > 0)
                    {
                        // SelectMany joins the per-label arrays in list order; arrays of 3 and 5
                        // bytes, for example, become one 8-byte buffer with the first array's
                        // bytes leading.
                        await App.DevAccess.WriteAsync(response.SelectMany(byteArr => byteArr).ToArray(), true);
                    }
                }
                // These lines run after the write has finished, or at once when nothing was sent.
                // They clear the shared data and rate figures and the label list of the selected
                // channel.
                App.DevAccess.LastData = 0;
                App.DevAccess.LastRate = 0;
                App.DevAccess.STATSChannel[viewmodel.Channel].Labels.Clear();
            }
        }
        private void BitFaultCntr_Click(object sender, RoutedEventArgs e)
        {
            // Zeroes the bit-count fault counter of the selected channel, as Enter on BitFaultCntr
            // does.
            App.DevAccess.STATSChannel[viewmodel.Channel].NumOfWordsWithBitCountFaults = 0;
        }

        private void ParityFaultCntr_Click(object sender, RoutedEventArgs e)
        {
            // Zeroes the parity fault counter of the selected channel, as Enter on ParityFaultCntr
            // does.
            App.DevAccess.STATSChannel[viewmodel.Channel].NumOfWordsWithParityFaults = 0;
        }

        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Tab is swallowed so focus cannot leave the order the Next key enforces; focus then
            // changes only through clicks, the Next key and code.
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }

        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // PreviewMouseDown tunnels down before the clicked control takes focus, so the flag is
            // already set when a GotKeyboardFocus handler runs and tells it the change came from
            // the mouse. It stays set until one of those handlers consumes it.
            _focussource = eKeyboardFocusSource.ClickingMouse;
        }

        /// <summary>
        /// Each GotKeyboardFocus handler follows this pattern for its own control; here only a
        /// ComboBox source counts. After a click, MoveFocusToControl runs while _ctrlgotfocus still
        /// names the previous control, so it can hide that marker before the fields move to the new
        /// control. Swapping the order would leave the old marker visible.
        /// </summary>
        private void ChannelValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    this.UpdateUIElement(eKeyBoardActions.MoveFocusToControl, ViewModels.VT429.eResetMenuProperties.Channel, null);
                    // The flag is put back so that later focus moves made by code are not treated
                    // as clicks.
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                // Recorded on every focus arrival, clicked or not, so a KeyboardFocus call that
                // focuses a control also brings _elementgotfocus up to date.
                _ctrlgotfocus = ViewModels.VT429.eResetMenuProperties.Channel;
                _elementgotfocus = ChannelValue;
            }
        }
        private void HistoryPointer_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Same steps as the channel handler, but filtered on Button sources. The handlers
            // below repeat it for their own controls.
            if (e.Source is Button)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    this.UpdateUIElement(eKeyBoardActions.MoveFocusToControl, ViewModels.VT429.eResetMenuProperties.HistoryPointer, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = ViewModels.VT429.eResetMenuProperties.HistoryPointer;
                _elementgotfocus = HistoryPointer;
            }
        }
        private void SystemOption_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Button)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    this.UpdateUIElement(eKeyBoardActions.MoveFocusToControl, ViewModels.VT429.eResetMenuProperties.SystemOption, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = ViewModels.VT429.eResetMenuProperties.SystemOption;
                _elementgotfocus = SystemOption;
            }
        }
        private void FilteredFIFOPtr_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Button)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    this.UpdateUIElement(eKeyBoardActions.MoveFocusToControl, ViewModels.VT429.eResetMenuProperties.FilteredFIFOPtr, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = ViewModels.VT429.eResetMenuProperties.FilteredFIFOPtr;
                _elementgotfocus = FilteredFIFOPtr;
            }
        }
        private void MailboxRates_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Button)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    this.UpdateUIElement(eKeyBoardActions.MoveFocusToControl, ViewModels.VT429.eResetMenuProperties.MailboxRates, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = ViewModels.VT429.eResetMenuProperties.MailboxRates;
                _elementgotfocus = MailboxRates;
            }
        }
        private void BitFaultCntr_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Button)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    this.UpdateUIElement(eKeyBoardActions.MoveFocusToControl, ViewModels.VT429.eResetMenuProperties.BitFaultCntr, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = ViewModels.VT429.eResetMenuProperties.BitFaultCntr;
                _elementgotfocus = BitFaultCntr;
            }
        }
        private void ParityFaultCntr_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Button)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    this.UpdateUIElement(eKeyBoardActions.MoveFocusToControl, ViewModels.VT429.eResetMenuProperties.ParityFaultCntr, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = ViewModels.VT429.eResetMenuProperties.ParityFaultCntr;
                _elementgotfocus = ParityFaultCntr;
            }
        }
        /// <summary>
        /// Moves the logical selection to element first. When the target is enabled, it gives that
        /// control keyboard focus, which brings in the matching GotKeyboardFocus handler with
        /// _focussource normally Programmatically, so no markers are redrawn there and callers must
        /// set them. When the target is disabled, only _elementgotfocus is updated, and the numeric
        /// and CLR keys later try to return focus to it.
        /// </summary>
        private void KeyboardFocus(ViewModels.VT429.eResetMenuProperties element)
        {
            _ctrlgotfocus = element;
            switch (_ctrlgotfocus)
            {
                // the control `Channel` obtains the focus
                case ViewModels.VT429.eResetMenuProperties.Channel:
                    // For the channel entry the enabled test is made on Channel, while focus goes
                    // to the ChannelValue combo box.
                    if (Channel.IsEnabled == true)
                    {
                        Keyboard.Focus(ChannelValue);
                    }
                    else
                    {
                        _elementgotfocus = ChannelValue;
                    }
                    break;
                // the control `History Pointer Reset` obtains the focus
                case ViewModels.VT429.eResetMenuProperties.HistoryPointer:
                    if (HistoryPointer.IsEnabled == true)
                    {
                        Keyboard.Focus(HistoryPointer);
                    }
                    else
                    {
                        _elementgotfocus = HistoryPointer;
                    }
                    break;
                // the control `System Option` obtains the focus
                case ViewModels.VT429.eResetMenuProperties.SystemOption:
                    if (SystemOption.IsEnabled == true)
                    {
                        Keyboard.Focus(SystemOption);
                    }
                    else
                    {
                        _elementgotfocus = SystemOption;
                    }
                    break;
                // the control `Filtered FIFO PTR Reset` obtains the focus
                case ViewModels.VT429.eResetMenuProperties.FilteredFIFOPtr:
                    if (FilteredFIFOPtr.IsEnabled == true)
                    {
                        Keyboard.Focus(FilteredFIFOPtr);
                    }
                    else
                    {
                        _elementgotfocus = FilteredFIFOPtr;
                    }
                    break;
                // the control `Mailbox Rates` obtains the focus
                case ViewModels.VT429.eResetMenuProperties.MailboxRates:
                    if (MailboxRates.IsEnabled == true)
                    {
                        Keyboard.Focus(MailboxRates);
                    }
                    else
                    {
                        _elementgotfocus = MailboxRates;
                    }
                    break;
                // the control `Bit Fault` obtains the focus
                case ViewModels.VT429.eResetMenuProperties.BitFaultCntr:
                    if (BitFaultCntr.IsEnabled == true)
                    {
                        Keyboard.Focus(BitFaultCntr);
                    }
                    else
                    {
                        _elementgotfocus = BitFaultCntr;
                    }
                    break;
                // the control `Parity Fault` obtains the focus
                case ViewModels.VT429.eResetMenuProperties.ParityFaultCntr:
                    if (ParityFaultCntr.IsEnabled == true)
                    {
                        Keyboard.Focus(ParityFaultCntr);
                    }
                    else
                    {
                        _elementgotfocus = ParityFaultCntr;
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles front-panel key actions and click-driven focus changes. action selects the
        /// behaviour, and value is read only by MoveFocusToControl, where it must be a boxed
        /// eResetMenuProperties or the cast throws.
        /// </summary>
        public void UpdateUIElement(eKeyBoardActions action, object value, object value1)
        {
            switch (action)
            {
                // a numeric key has been pressed. If the `ChannelValue` control 
                // is the window that has the focus, change to edit mode.
                // Else, return the focus to the control that had it before
                case eKeyBoardActions.KeyNumericPressed:
                    // In edit mode the combo box is swapped for its text display, and
                    // KeyboardFocus keeps focus on the combo box. On any other control a numeric
                    // key only restores focus to the last recorded element.
                    if (_ctrlgotfocus == ViewModels.VT429.eResetMenuProperties.Channel)
                    {
                        // put the view in edit mode
                        viewmodel.ChannelValueTextVisible = Visibility.Visible;
                        viewmodel.ChannelValueVisible = Visibility.Hidden;
                        viewmodel.Editing = true;

                        KeyboardFocus(ViewModels.VT429.eResetMenuProperties.Channel);
                    }
                    else
                    {
                        Keyboard.Focus(_elementgotfocus);
                    }
                    break;
                // the `Next` key has been pressed. Determine the control that
                // must have the focus and which are the controls that must be hidden
                case eKeyBoardActions.KeyNextPressed:
                    // Next walks a fixed ring: Channel, SystemOption, MailboxRates (only when
                    // MailBoxRatesEnable is true), HistoryPointer, FilteredFIFOPtr, BitFaultCntr,
                    // ParityFaultCntr, then back to Channel. Each step hides the current marker
                    // and shows the next one before focusing, because focus moved by code does not
                    // redraw markers.
                    switch (_ctrlgotfocus)
                    {
                        // if the `ChannelValue` control is the window that has the 
                        // focus, leave the edit mode and move to the next control
                        case ViewModels.VT429.eResetMenuProperties.Channel:

                            // Edit mode must be left before moving on, or the text display would
                            // stay in place of the combo box.
                            if (viewmodel.Editing) // was in the edit mode
                            {
                                viewmodel.ChannelValueVisible = Visibility.Visible;
                                viewmodel.ChannelValueTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.ChannelValueImageVisible = Visibility.Hidden;
                            viewmodel.SystemOptionImageVisible = Visibility.Visible;
                            KeyboardFocus(ViewModels.VT429.eResetMenuProperties.SystemOption);
                            break;

                        case ViewModels.VT429.eResetMenuProperties.SystemOption:
                            viewmodel.SystemOptionImageVisible = Visibility.Hidden;
                            // With MailBoxRatesEnable false the MailboxRates entry is skipped, so
                            // SystemOption goes straight to HistoryPointer.
                            if (viewmodel.MailBoxRatesEnable)
                            {
                                viewmodel.MailboxRatesImageVisible = Visibility.Visible;
                                KeyboardFocus(ViewModels.VT429.eResetMenuProperties.MailboxRates);
                            }
                            else
                            {
                                viewmodel.HistoryPointerImageVisible = Visibility.Visible;
                                KeyboardFocus(ViewModels.VT429.eResetMenuProperties.HistoryPointer);
                            }
                            break;
                        case ViewModels.VT429.eResetMenuProperties.MailboxRates:
                            viewmodel.MailboxRatesImageVisible = Visibility.Hidden;
                            viewmodel.HistoryPointerImageVisible = Visibility.Visible;
                            KeyboardFocus(ViewModels.VT429.eResetMenuProperties.HistoryPointer);
                            break;
                        case ViewModels.VT429.eResetMenuProperties.HistoryPointer:
                            viewmodel.HistoryPointerImageVisible = Visibility.Hidden;
                            viewmodel.FilteredFIFOPtrImageVisible = Visibility.Visible;
                            KeyboardFocus(ViewModels.VT429.eResetMenuProperties.FilteredFIFOPtr);
                            break;
                        case ViewModels.VT429.eResetMenuProperties.FilteredFIFOPtr:
                            viewmodel.FilteredFIFOPtrImageVisible = Visibility.Hidden;
                            viewmodel.BitFaultCntrImageVisible = Visibility.Visible;
                            KeyboardFocus(ViewModels.VT429.eResetMenuProperties.BitFaultCntr);
                            break;
                        case ViewModels.VT429.eResetMenuProperties.BitFaultCntr:
                            viewmodel.BitFaultCntrImageVisible = Visibility.Hidden;
                            viewmodel.ParityFaultCntrImageVisible = Visibility.Visible;
                            KeyboardFocus(ViewModels.VT429.eResetMenuProperties.ParityFaultCntr);
                            break;
                        case ViewModels.VT429.eResetMenuProperties.ParityFaultCntr:
                            viewmodel.ParityFaultCntrImageVisible = Visibility.Hidden;
                            // Wrapping back to Channel also puts the combo box back in view and
                            // hides the text display.
                            viewmodel.ChannelValueImageVisible = Visibility.Visible;

                            viewmodel.ChannelValueVisible = Visibility.Visible;
                            viewmodel.ChannelValueTextVisible = Visibility.Hidden;

                            KeyboardFocus(ViewModels.VT429.eResetMenuProperties.Channel);
                            break;
                    }
                    break;
                // execute the action of the control that has the focus:
                // leave the edit mode, go back, or reset the selected item
                case eKeyBoardActions.KeyEnterPressed:
                    // Enter runs the selected control's action. Apart from SystemOption, which
                    // navigates away, each case ends with KeyboardFocus on the same control, so
                    // the selection stays where it was.
                    switch (_ctrlgotfocus)
                    {
                        case ViewModels.VT429.eResetMenuProperties.Channel:
                            // Enter on the channel only confirms the choice by leaving edit mode;
                            // the channel number was already changed by CLR.
                            if (viewmodel.Editing) // was in the edit mode
                            {
                                viewmodel.ChannelValueVisible = Visibility.Visible;
                                viewmodel.ChannelValueTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(ViewModels.VT429.eResetMenuProperties.Channel);
                            break;

                        case ViewModels.VT429.eResetMenuProperties.SystemOption:
                            this.NavigationService.GoBack();
                            break;
                        case ViewModels.VT429.eResetMenuProperties.MailboxRates:
                            // This call is not awaited: KeyboardFocus runs as soon as
                            // MailboxRatesAsync reaches its first await, and the write and
                            // statistics reset finish later.
                            MailboxRatesAsync();
                            KeyboardFocus(ViewModels.VT429.eResetMenuProperties.MailboxRates);
                            break;
                        case ViewModels.VT429.eResetMenuProperties.HistoryPointer:
                            // These are the same reset flags and counters the click handlers set,
                            // applied to viewmodel.Channel as it stands when Enter is pressed.
                            App.DevAccess.STATSChannel[viewmodel.Channel].HistoryReset = true;
                            KeyboardFocus(ViewModels.VT429.eResetMenuProperties.HistoryPointer);
                            break;
                        case ViewModels.VT429.eResetMenuProperties.FilteredFIFOPtr:
                            App.DevAccess.STATSChannel[viewmodel.Channel].FilterReset = true;
                            KeyboardFocus(ViewModels.VT429.eResetMenuProperties.FilteredFIFOPtr);
                            break;
                        case ViewModels.VT429.eResetMenuProperties.BitFaultCntr:
                            App.DevAccess.STATSChannel[viewmodel.Channel].NumOfWordsWithBitCountFaults = 0;
                            KeyboardFocus(ViewModels.VT429.eResetMenuProperties.BitFaultCntr);
                            break;
                        case ViewModels.VT429.eResetMenuProperties.ParityFaultCntr:
                            App.DevAccess.STATSChannel[viewmodel.Channel].NumOfWordsWithParityFaults = 0;
                            KeyboardFocus(ViewModels.VT429.eResetMenuProperties.ParityFaultCntr);
                            break;
                    }
                    break;
                // go back to the previous page
                case eKeyBoardActions.KeyExitPressed:
                    // Exit leaves the page from any selection; Page_Unloaded then hides all
                    // markers.
                    this.NavigationService.GoBack();
                    break;
                // if the `ChannelValue` control has the focus, enter the edit
                // mode and step to the next channel, wrapping around to the first;
                // otherwise, put the focus on the control that had it before
                case eKeyBoardActions.KeyCLRPressed:
                    // CLR first enters edit mode if needed and then advances the channel. With
                    // four items, for example, Channel 2 becomes 3, and Channel 3 becomes 0
                    // because 3 + 1 >= 4.
                    if (_ctrlgotfocus == ViewModels.VT429.eResetMenuProperties.Channel)
                    {
                        if (!viewmodel.Editing) // was not in the edit mode
                        {
                            viewmodel.ChannelValueVisible = Visibility.Hidden;
                            viewmodel.ChannelValueTextVisible = Visibility.Visible;
                            viewmodel.Editing = true;
                        }
                        viewmodel.Channel = viewmodel.Channel + 1 >= ChannelValue.Items.Count ? 0 : viewmodel.Channel + 1;
                        // The text display is filled from the item's Content, so each combo box
                        // item must be a ContentControl, such as a ComboBoxItem, or the cast
                        // throws.
                        viewmodel.ChannelValueText = ((ContentControl)ChannelValue.Items[viewmodel.Channel]).Content.ToString();
                    }
                    else
                    {
                        // On any other control CLR changes nothing and only restores focus to the
                        // last recorded element.
                        Keyboard.Focus(_elementgotfocus);
                    }
                    break;

                // focus has been moved to the control passed in the argument
                // `value`. Alter its graphic elements in order to show
                // that it has the focus
                case eKeyBoardActions.MoveFocusToControl:
                    // The first switch uses _ctrlgotfocus, which still names the previously
                    // selected control when called from a GotKeyboardFocus handler, and hides that
                    // control's marker. A channel in edit mode is taken out of it so the combo box
                    // shows again.
                    switch (_ctrlgotfocus)
                    {
                        case ViewModels.VT429.eResetMenuProperties.Channel:
                            if (viewmodel.Editing) // was in the edit mode
                            {
                                viewmodel.ChannelValueVisible = Visibility.Visible;
                                viewmodel.ChannelValueTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.ChannelValueImageVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eResetMenuProperties.SystemOption:
                            viewmodel.SystemOptionImageVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eResetMenuProperties.MailboxRates:
                            viewmodel.MailboxRatesImageVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eResetMenuProperties.HistoryPointer:
                            viewmodel.HistoryPointerImageVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eResetMenuProperties.FilteredFIFOPtr:
                            viewmodel.FilteredFIFOPtrImageVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eResetMenuProperties.BitFaultCntr:
                            viewmodel.BitFaultCntrImageVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eResetMenuProperties.ParityFaultCntr:
                            viewmodel.ParityFaultCntrImageVisible = Visibility.Hidden;
                            break;
                    }
                    // The second switch shows the marker of the newly selected control named by
                    // value, and for Channel it also restores the combo box display. _ctrlgotfocus
                    // is not changed here; the calling handler sets it afterwards.
                    switch ((ViewModels.VT429.eResetMenuProperties)value)
                    {
                        case ViewModels.VT429.eResetMenuProperties.Channel:
                            viewmodel.ChannelValueImageVisible = Visibility.Visible;
                            viewmodel.ChannelValueVisible = Visibility.Visible;
                            viewmodel.ChannelValueTextVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eResetMenuProperties.SystemOption:
                            viewmodel.SystemOptionImageVisible = Visibility.Visible;
                            break;
                        case ViewModels.VT429.eResetMenuProperties.MailboxRates:
                            viewmodel.MailboxRatesImageVisible = Visibility.Visible;
                            break;
                        case ViewModels.VT429.eResetMenuProperties.HistoryPointer:
                            viewmodel.HistoryPointerImageVisible = Visibility.Visible;
                            break;
                        case ViewModels.VT429.eResetMenuProperties.FilteredFIFOPtr:
                            viewmodel.FilteredFIFOPtrImageVisible = Visibility.Visible;
                            break;
                        case ViewModels.VT429.eResetMenuProperties.BitFaultCntr:
                            viewmodel.BitFaultCntrImageVisible = Visibility.Visible;
                            break;
                        case ViewModels.VT429.eResetMenuProperties.ParityFaultCntr:
                            viewmodel.ParityFaultCntrImageVisible = Visibility.Visible;
                            break;
                    }
                    break;
            }
        }
    }
}
