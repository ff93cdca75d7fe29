/*
 * Drives a receiver setup page whose five controls are a channel combo box, a buffer number
 * spinner and three buttons that open sub-pages, and it walks them with keypad actions passed to
 * UpdateUIElement while Tab is suppressed. A single Editing flag and paired visibility properties
 * on the view model swap the channel or buffer control for a text overlay while CLR or digits are
 * entered. The value is committed when the user presses Enter, moves on with Next, or clicks
 * another control. The fields _ctrlgotfocus and _elementgotfocus remember the selected control, so
 * Page_Loaded can restore its marker image and focus after Page_Unloaded hid every marker. Mouse
 * clicks are told apart from code-driven focus through _focussource, so a click runs the same
 * commit-and-move step as the keypad.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using arinc429.ViewModels.VT429;

namespace arinc429.Views.VT429
{
    /// <summary>
    /// Interaction logic for VTReceiverSetupView.xaml
    /// </summary>
    public partial class VTReceiverSetupView : Page
    {
        #region Member Variables

        /// <summary>
        /// Element that last held, or should next receive, keyboard focus. Page_Loaded refocuses
        /// it, and KeyboardFocus stores it directly when the target control is disabled and cannot
        /// take focus.
        /// </summary>
        private UIElement _elementgotfocus;
        /// <summary>
        /// Names the current control. Every keypad branch of UpdateUIElement switches on it, so it
        /// must still name the old control until a MoveFocusToControl step has finished.
        /// </summary>
        private eReceiverSetupPropreties _ctrlgotfocus;
        private VTHistoryFIFOView _historyfifoview;
        private VTFilterFIFOView _filterfifoview;
        private VTCFDSBufferView _cfdsbufferview;
        /// <summary>
        /// Created with the page and set as DataContext in the constructor; marker images,
        /// overlays, the Editing flag and the committed values all live here.
        /// </summary>
        private readonly ViewModels.VT429.VTReceiverSetupViewModel viewmodel = new ViewModels.VT429.VTReceiverSetupViewModel();
        /// <summary>
        /// Starts as Programmatically. Grid_PreviewMouseDown sets ClickingMouse, and the next
        /// tracked GotKeyboardFocus handler consumes it and resets it, so only mouse-driven focus
        /// changes trigger the commit-and-move step.
        /// </summary>
        private Helpers.eKeyboardFocusSource _focussource = Helpers.eKeyboardFocusSource.Programmatically;

        #endregion

        #region Properties
        /// <summary>
        /// Exposes the cached sub-page. Assigning it replaces the instance HistoryFIFO_Click
        /// navigates to, and assigning null makes the handler build a new one.
        /// </summary>
        public VTHistoryFIFOView HistoryFIFOView
        {
            get 
            {
                return _historyfifoview; 
            }
            set
            {
                _historyfifoview = value;
            }
        }

        /// <summary>
        /// Cached filter page; setting it changes what FilterFIFO_Click opens, and null makes it
        /// create a fresh one.
        /// </summary>
        public VTFilterFIFOView FilterFIFOView
        {
            get 
            {
                return _filterfifoview; 
            }
            set
            {
                _filterfifoview = value;
            }
        }

        /// <summary>
        /// Cached CFDS page; setting it changes what CFDSBuffer_Click opens.
        /// </summary>
        public VTCFDSBufferView CFDSBufferView
        {
            get
            {
                return _cfdsbufferview;
            }
            set
            {
                _cfdsbufferview = value;
            }
        }

        #endregion

        #region Class Constructors

        public VTReceiverSetupView()
        {
            InitializeComponent();
            // The binding points at the same field instance that the handlers below read and write
            // directly, so the UI and the key logic share one state.
            this.DataContext = viewmodel;
        }
        #endregion

        #region EventHandlers

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Controls are usable only while the BLE or the serial device reports a connection.
            // The check runs on every load, so coming back to the page after reconnecting
            // re-enables them.
            Enabled(App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected);
            // Null only on the first load, since every focus path sets it afterwards; the page
            // then starts on the channel combo box.
            if (_elementgotfocus == null)
            {
                viewmodel.ChannelImageVisible = Visibility.Visible;
                Keyboard.Focus(ChannelValue);
                _elementgotfocus = ChannelValue;
                _ctrlgotfocus = eReceiverSetupPropreties.Channel;
            }
            else
            {
                // Page_Unloaded hid every marker, so only the one for the remembered control is
                // shown again before focus is restored.
                switch (_ctrlgotfocus)
                {
                    case eReceiverSetupPropreties.Channel:
                        viewmodel.ChannelImageVisible = Visibility.Visible;
                        break;

                    case eReceiverSetupPropreties.BufferNumber:
                        viewmodel.BufferNumImageVisible = Visibility.Visible;
                        break;

                    case eReceiverSetupPropreties.HistoryFIFO:
                        viewmodel.HistoryFIFOImageVisible = Visibility.Visible;
                        break;

                    case eReceiverSetupPropreties.FilterFIFO:
                        viewmodel.FilterFIFOImageVisible = Visibility.Visible;
                        break;

                    case eReceiverSetupPropreties.CFDSBuffer:
                        viewmodel.CFDSBufferImageVisible = Visibility.Visible;
                        break;
                }
                // Keyboard.Focus has no effect on a disabled control, so with no device connected
                // the marker is shown but focus does not move.
                Keyboard.Focus(_elementgotfocus);
            }
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Hides all five markers so that the next load shows exactly one.
            viewmodel.BufferNumImageVisible = Visibility.Hidden;
            viewmodel.ChannelImageVisible = Visibility.Hidden;
            viewmodel.HistoryFIFOImageVisible = Visibility.Hidden;
            viewmodel.FilterFIFOImageVisible = Visibility.Hidden;
            viewmodel.CFDSBufferImageVisible = Visibility.Hidden;
        }

        private void Enabled(bool value)
        {
            ChannelValue.IsEnabled = value;
            BufferNumValue.IsEnabled = value;
            HistoryFIFO.IsEnabled = value;
            FilterFIFO.IsEnabled = value;
            CFDSBuffer.IsEnabled = value;
        }

        /// <summary>
        /// The mouse and the keypad Enter path open the same cached page instances, to which the
        /// shell routes EXIT. Each sub-page is created once and reused, so its state lasts across
        /// visits; the channel is refreshed before every navigation.
        /// </summary>
        private void HistoryFIFO_Click(object sender, RoutedEventArgs e)
        {
            if (_historyfifoview == null)
            {
                _historyfifoview = new VTHistoryFIFOView();
            }
            _historyfifoview.Channel = viewmodel.Channel;
            NavigationService.Navigate(_historyfifoview);
        }

        private void FilterFIFO_Click(object sender, RoutedEventArgs e)
        {
            if (_filterfifoview == null)
            {
                _filterfifoview = new VTFilterFIFOView();
            }
            _filterfifoview.Channel = viewmodel.Channel;
            NavigationService.Navigate(_filterfifoview);
        }

        private void CFDSBuffer_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the FIFO pages, no channel is passed.
            if (_cfdsbufferview == null)
            {
                _cfdsbufferview = new VTCFDSBufferView();
            }
            NavigationService.Navigate(_cfdsbufferview);
        }

        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Tab is swallowed so focus moves only through keypad actions or the mouse, which
            // keeps _ctrlgotfocus and the marker images in step.
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }

        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Runs in the tunnelling phase, before the clicked control takes focus, so the
            // GotKeyboardFocus handler that follows sees the mouse as the source.
            _focussource = Helpers.eKeyboardFocusSource.ClickingMouse;
        }

        private void CFDSBuffer_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Acts only when the event's Source is a Button. On a mouse-driven change it first
            // calls MoveFocusToControl while _ctrlgotfocus still names the previous control, so
            // that control's pending edit is committed and its marker hidden. The fields are
            // updated only afterwards. Focus set by KeyboardFocus arrives as Programmatically and
            // only records the control.
            if (e.Source is Button)
            {
                if (_focussource == Helpers.eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(Helpers.eKeyBoardActions.MoveFocusToControl, eReceiverSetupPropreties.CFDSBuffer, null);
                    // Reset at once so later focus changes made by code are not treated as clicks.
                    _focussource = Helpers.eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eReceiverSetupPropreties.CFDSBuffer;
                _elementgotfocus = CFDSBuffer;
            }
        }

        private void FilterFIFO_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Same pattern as the CFDS handler, for the filter button.
            if (e.Source is Button)
            {
                if (_focussource == Helpers.eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(Helpers.eKeyBoardActions.MoveFocusToControl, eReceiverSetupPropreties.FilterFIFO, null);
                    _focussource = Helpers.eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eReceiverSetupPropreties.FilterFIFO;
                _elementgotfocus = FilterFIFO;
            }
        }

        private void BufferNumValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Same pattern, but the source test is on the toolkit IntegerUpDown type rather than
            // Button.
            if (e.Source is Xceed.Wpf.Toolkit.IntegerUpDown)
            {
                if (_focussource == Helpers.eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(Helpers.eKeyBoardActions.MoveFocusToControl, eReceiverSetupPropreties.BufferNumber, null);
                    _focussource = Helpers.eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eReceiverSetupPropreties.BufferNumber;
                _elementgotfocus = BufferNumValue;
            }
        }

        private void HistoryFIFO_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Same pattern, for the history button.
            if (e.Source is Button)
            {
                if (_focussource == Helpers.eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(Helpers.eKeyBoardActions.MoveFocusToControl, eReceiverSetupPropreties.HistoryFIFO, null);
                    _focussource = Helpers.eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eReceiverSetupPropreties.HistoryFIFO;
                _elementgotfocus = HistoryFIFO;
            }
        }

        private void ChannelValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Same pattern, with a ComboBox source test for the channel selector.
            if (e.Source is ComboBox)
            {
                if (_focussource == Helpers.eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(Helpers.eKeyBoardActions.MoveFocusToControl, eReceiverSetupPropreties.Channel, null);
                    _focussource = Helpers.eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eReceiverSetupPropreties.Channel;
                _elementgotfocus = ChannelValue;
            }
        }
        #endregion

        #region Functions

        /// <summary>
        /// Makes element current and moves focus to its control. An enabled control gets
        /// Keyboard.Focus, and its GotKeyboardFocus handler then records _elementgotfocus. A
        /// disabled control cannot take focus, so the element is stored directly and Page_Loaded
        /// tries it again on the next load.
        /// </summary>
        private void KeyboardFocus(eReceiverSetupPropreties element)
        {
            _ctrlgotfocus = element;
            switch (_ctrlgotfocus)
            {
                case eReceiverSetupPropreties.Channel:
                    if (ChannelValue.IsEnabled)
                    {
                        Keyboard.Focus(ChannelValue);
                    }
                    else
                    {
                        _elementgotfocus = ChannelValue;
                    }
                    break;

                case eReceiverSetupPropreties.BufferNumber:
                    if (BufferNumValue.IsEnabled)
                    {
                        Keyboard.Focus(BufferNumValue);
                    }
                    else
                    {
                        _elementgotfocus = BufferNumValue;
                    }
                    break;

                case eReceiverSetupPropreties.HistoryFIFO:
                    if (HistoryFIFO.IsEnabled)
                    {
                        Keyboard.Focus(HistoryFIFO);
                    }
                    else
                    {
                        _elementgotfocus = HistoryFIFO;
                    }
                    break;

                case eReceiverSetupPropreties.FilterFIFO:
                    if (FilterFIFO.IsEnabled)
                    {
                        Keyboard.Focus(FilterFIFO);
                    }
                    else
                    {
                        _elementgotfocus = FilterFIFO;
                    }
                    break;

                case eReceiverSetupPropreties.CFDSBuffer:
                    if (CFDSBuffer.IsEnabled)
                    {
                        Keyboard.Focus(CFDSBuffer);
                    }
                    else
                    {
                        _elementgotfocus = CFDSBuffer;
                    }
                    break;
            }
        }


        /// <summary>
        /// Entry point for keypad actions: action picks the branch and _ctrlgotfocus picks the
        /// control it acts on. value carries the pressed digit for KeyNumericPressed and the target
        /// enum member for MoveFocusToControl, where it is cast without a check.
        /// </summary>
        public void UpdateUIElement(Helpers.eKeyBoardActions action, object value, object value1)
        {
            switch (action)
            {
                case Helpers.eKeyBoardActions.KeyNumericPressed:

                    switch (_ctrlgotfocus)
                    {
                        case eReceiverSetupPropreties.BufferNumber:
                            // The first digit opens the text overlay and replaces its content;
                            // later digits append to it.
                            if (viewmodel.Editing != true)
                            {
                                viewmodel.BufferNumValueVisible = Visibility.Hidden;
                                viewmodel.BufferNumTextVisible = Visibility.Visible;
                                // A value that does not parse as a decimal leaves the overlay
                                // empty, but editing mode is still entered.
                                viewmodel.BufferNumText = decimal.TryParse(value.ToString(), out decimal num) == false ? string.Empty : num.ToString();
                                viewmodel.Editing = true;
                            }
                            else
                            {
                                // The text is capped at three characters, so keys 1, 2, 3, 4 give
                                // 123 and the fourth digit is dropped. With single-digit input
                                // this keeps the later Convert.ToInt16 within range.
                                viewmodel.BufferNumText = viewmodel.BufferNumText.Length >= 3 ? viewmodel.BufferNumText : viewmodel.BufferNumText + (decimal.TryParse(value.ToString(), out decimal num) == false ? string.Empty : num.ToString());
                            }
                            KeyboardFocus(eReceiverSetupPropreties.BufferNumber);
                            break;

                        case eReceiverSetupPropreties.Channel:
                            // A digit on the channel only switches to the text overlay and sets
                            // Editing; the channel index itself is changed only by CLR.
                            viewmodel.ChannelTextVisible = Visibility.Visible;
                            viewmodel.ChannelVisible= Visibility.Hidden;
                            viewmodel.Editing = true;
                            KeyboardFocus(eReceiverSetupPropreties.Channel);
                            break;

                        // The three buttons take no digits, so the key only refocuses the current
                        // button.
                        case eReceiverSetupPropreties.HistoryFIFO:
                            KeyboardFocus(eReceiverSetupPropreties.HistoryFIFO);
                            break;

                        case eReceiverSetupPropreties.FilterFIFO:
                            KeyboardFocus(eReceiverSetupPropreties.FilterFIFO);
                            break;

                        case eReceiverSetupPropreties.CFDSBuffer:
                            KeyboardFocus(eReceiverSetupPropreties.CFDSBuffer);
                            break;
                    }
                    break;

                case Helpers.eKeyBoardActions.KeyNextPressed:

                    switch (_ctrlgotfocus)
                    {
                        // Next walks Channel, BufferNumber, HistoryFIFO, FilterFIFO, CFDSBuffer
                        // and back to Channel, committing any edit on the control being left and
                        // moving the marker.
                        case eReceiverSetupPropreties.Channel:

                            // Leaving the channel while editing only swaps the overlay back,
                            // because CLR already stored the new index.
                            if (viewmodel.Editing == true)
                            {
                                viewmodel.ChannelVisible = Visibility.Visible;
                                viewmodel.ChannelTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }

                            viewmodel.ChannelImageVisible = Visibility.Hidden;
                            viewmodel.BufferNumImageVisible = Visibility.Visible;
                            // The buffer control is forced back to its spinner view in case an
                            // overlay was left visible.
                            viewmodel.BufferNumValueVisible = Visibility.Visible;
                            viewmodel.BufferNumTextVisible = Visibility.Hidden;
                            KeyboardFocus(eReceiverSetupPropreties.BufferNumber);
                            break;

                        case eReceiverSetupPropreties.BufferNumber:
                            
                            if (viewmodel.Editing == true)
                            {
                                viewmodel.BufferNumValueVisible = Visibility.Visible;
                                viewmodel.BufferNumTextVisible = Visibility.Hidden;
                                // An empty overlay commits as 0. Enumerable.Range takes a start
                                // and a count, so the accepted set runs from Minimum to Minimum
                                // plus Maximum minus one, and any other number is replaced by
                                // Maximum. With Minimum 1 and Maximum 64, 12 stays 12, while 0 and
                                // 99 both become 64.
                                int number = viewmodel.BufferNumText.Length > 0 ? Convert.ToInt16(viewmodel.BufferNumText) : 0;
                                viewmodel.BufferNumber = (short)(Enumerable.Contains(Enumerable.Range(BufferNumValue.Minimum.Value, BufferNumValue.Maximum.Value), number) ? number : BufferNumValue.Maximum.Value);
                                viewmodel.Editing = false;
                            }

                            viewmodel.BufferNumImageVisible = Visibility.Hidden;
                            viewmodel.HistoryFIFOImageVisible = Visibility.Visible;
                            KeyboardFocus(eReceiverSetupPropreties.HistoryFIFO);
                            break;

                        case eReceiverSetupPropreties.HistoryFIFO:
                            viewmodel.HistoryFIFOImageVisible = Visibility.Hidden;
                            viewmodel.FilterFIFOImageVisible = Visibility.Visible;
                            KeyboardFocus(eReceiverSetupPropreties.FilterFIFO);
                            break;

                        case eReceiverSetupPropreties.FilterFIFO:
                            viewmodel.FilterFIFOImageVisible = Visibility.Hidden;
                            viewmodel.CFDSBufferImageVisible = Visibility.Visible;
                            KeyboardFocus(eReceiverSetupPropreties.CFDSBuffer);
                            break;

                        // Wrapping back to Channel also resets the channel control to its combo
                        // box view.
                        case eReceiverSetupPropreties.CFDSBuffer:
                            viewmodel.CFDSBufferImageVisible = Visibility.Hidden;
                            viewmodel.ChannelImageVisible = Visibility.Visible;
                            viewmodel.ChannelVisible = Visibility.Visible;
                            viewmodel.ChannelTextVisible = Visibility.Hidden; 
                            KeyboardFocus(eReceiverSetupPropreties.Channel);
                            break;
                    }
                    break;

                case Helpers.eKeyBoardActions.KeyEnterPressed:

                    switch (_ctrlgotfocus)
                    {
                        // Enter commits an edit in place and keeps the marker on the same control.
                        case eReceiverSetupPropreties.BufferNumber:
                            if (viewmodel.Editing == true)
                            {
                                viewmodel.BufferNumValueVisible = Visibility.Visible;
                                viewmodel.BufferNumTextVisible = Visibility.Hidden;
                                // Same parse and range check as in the Next branch.
                                int buffernumber = viewmodel.BufferNumText.Length > 0 ? Convert.ToInt16(viewmodel.BufferNumText) : 0;
                                viewmodel.BufferNumber = (short)(Enumerable.Contains(Enumerable.Range(BufferNumValue.Minimum.Value, BufferNumValue.Maximum.Value), buffernumber) ? buffernumber : BufferNumValue.Maximum.Value);
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eReceiverSetupPropreties.BufferNumber);
                            break;

                        case eReceiverSetupPropreties.Channel:
                            if (viewmodel.Editing == true)
                            {
                                viewmodel.ChannelVisible = Visibility.Visible;
                                viewmodel.ChannelTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eReceiverSetupPropreties.Channel);
                            break;

                        // On the three buttons Enter acts like a click. Null event arguments are
                        // passed because the click handlers read neither sender nor e.
                        case eReceiverSetupPropreties.HistoryFIFO:
                            HistoryFIFO_Click(this, null);
                            break;

                        case eReceiverSetupPropreties.FilterFIFO:
                            FilterFIFO_Click(this, null);
                            break;

                        case eReceiverSetupPropreties.CFDSBuffer:
                            CFDSBuffer_Click(this, null);
                            break;
                    }
                    break;

                case Helpers.eKeyBoardActions.KeyExitPressed:
                    NavigationService.GoBack();
                    break;

                // CLR cycles the channel or clears the buffer number text; on the three buttons it
                // does nothing.
                case Helpers.eKeyBoardActions.KeyCLRPressed:
                    switch (_ctrlgotfocus)
                    {
                        case eReceiverSetupPropreties.Channel:
                            if (viewmodel.Editing == false)
                            {
                                viewmodel.ChannelVisible = Visibility.Hidden;
                                viewmodel.ChannelTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            // Advances one item and wraps to 0 after the last one; with four
                            // items, channel 3 becomes 0. The new index is stored in the view
                            // model at once, so the commit steps only need to swap the overlay
                            // back.
                            viewmodel.Channel = (viewmodel.Channel + 1) < ChannelValue.Items.Count ? viewmodel.Channel + 1 : 0;
                            // Each combo item must be a ContentControl, such as a ComboBoxItem, or
                            // this cast throws; the item's Content text becomes the overlay text.
                            viewmodel.ChannelText = ((ContentControl)ChannelValue.Items[viewmodel.Channel]).Content.ToString();
                            break;

                        case eReceiverSetupPropreties.BufferNumber:
                            if (viewmodel.Editing == false)
                            {
                                viewmodel.BufferNumValueVisible = Visibility.Hidden;
                                viewmodel.BufferNumTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            // Clears the overlay so the next digits start a new number. Committing
                            // it while still empty yields 0, which then goes through the range
                            // check.
                            viewmodel.BufferNumText = string.Empty;
                            break;
                    }
                    break;

                // Reached from the GotKeyboardFocus handlers on a mouse click. The first switch
                // finishes the control named by _ctrlgotfocus, committing any edit and hiding its
                // marker; the second shows the marker for the control in value. _ctrlgotfocus is
                // not changed here, so callers update it afterwards.
                case Helpers.eKeyBoardActions.MoveFocusToControl:
                    switch (_ctrlgotfocus)
                    {
                        case eReceiverSetupPropreties.BufferNumber:
                            if (viewmodel.Editing == true)
                            {
                                viewmodel.BufferNumValueVisible = Visibility.Visible;
                                viewmodel.BufferNumTextVisible = Visibility.Hidden;
                                int buffernumber = viewmodel.BufferNumText.Length > 0 ? Convert.ToInt16(viewmodel.BufferNumText) : 0;
                                // Same parse and range check as in the Next and Enter branches, so
                                // a click away never leaves an uncommitted buffer edit.
                                viewmodel.BufferNumber = (short)(Enumerable.Contains(Enumerable.Range(BufferNumValue.Minimum.Value, BufferNumValue.Maximum.Value), buffernumber) ? buffernumber : BufferNumValue.Maximum.Value);
                                viewmodel.Editing = false;
                            }
                            viewmodel.BufferNumImageVisible = Visibility.Hidden;
                            break;
                        case eReceiverSetupPropreties.Channel:
                            if (viewmodel.Editing == true)
                            {
                                viewmodel.ChannelVisible = Visibility.Visible;
                                viewmodel.ChannelTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.ChannelImageVisible = Visibility.Hidden;
                            break;
                        case eReceiverSetupPropreties.HistoryFIFO:
                            viewmodel.HistoryFIFOImageVisible = Visibility.Hidden;
                            break;
                        case eReceiverSetupPropreties.FilterFIFO:
                            viewmodel.FilterFIFOImageVisible = Visibility.Hidden;
                            break;
                        case eReceiverSetupPropreties.CFDSBuffer:
                            viewmodel.CFDSBufferImageVisible = Visibility.Hidden;
                            break;
                    }
                    // Channel and buffer targets are also reset to their normal views, so no stale
                    // overlay stays visible.
                    switch ((eReceiverSetupPropreties)value)
                    {
                        case eReceiverSetupPropreties.BufferNumber:
                            viewmodel.BufferNumImageVisible = Visibility.Visible;
                            viewmodel.BufferNumValueVisible = Visibility.Visible;
                            viewmodel.BufferNumTextVisible = Visibility.Hidden;
                            break;
                        case eReceiverSetupPropreties.Channel:
                            viewmodel.ChannelImageVisible = Visibility.Visible;
                            viewmodel.ChannelVisible = Visibility.Visible;
                            viewmodel.ChannelTextVisible = Visibility.Hidden;
                            break;
                        case eReceiverSetupPropreties.HistoryFIFO:
                            viewmodel.HistoryFIFOImageVisible= Visibility.Visible;
                            break;
                        case eReceiverSetupPropreties.FilterFIFO:
                            viewmodel.FilterFIFOImageVisible = Visibility.Visible;
                            break;
                        case eReceiverSetupPropreties.CFDSBuffer:
                            viewmodel.CFDSBufferImageVisible = Visibility.Visible;
                            break;
                    }
                    break;
            }
        }
        #endregion
    }
}
