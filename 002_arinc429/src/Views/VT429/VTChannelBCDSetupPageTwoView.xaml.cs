/*
 * Drives a WPF setup page whose key actions (numeric, Next, Enter, Exit, CLR) are passed in
 * through UpdateUIElement and applied to one of nine fields at a time, with the view model holding
 * each field's value and its visibility flags. _ctrlgotfocus names the current field and selects
 * the branch in every UpdateUIElement switch. KeyboardFocus and the per-control GotKeyboardFocus
 * handlers keep it in step with WPF keyboard focus, and a mouse click goes through
 * MoveFocusToControl so the field being left is finished first. Digits and CLR put a field into
 * editing, where a text overlay replaces the control, and Next, Enter or a focus move commit that
 * text back to the view model, clamped for the numeric fields. Separately, each view model
 * property change is inspected, and a change named Receiver is written to a connected device.
 */
using arinc429.Helpers;
using arinc429.ViewModels.VT429;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;
namespace arinc429.Views.VT429
{
    public partial class VTChannelBCDSetupPageTwoView: Page
    {
        /// <summary>
        /// Exposes _backingup, which Page_Unloaded sets to true; nothing in this class sets it back
        /// to false, so only a caller using the setter clears it.
        /// </summary>
        public bool BackingUp
        {
            get
            {
                return _backingup;
            }
            set
            {
                _backingup = value;
            }
        }

        /// <summary>
        /// One view model instance for the page's lifetime; it is the DataContext, the source of
        /// the PropertyChanged events, and the store that every UpdateUIElement branch reads and
        /// writes.
        /// </summary>
        VTChannelBCDSetupPageTwoViewModel viewmodel = new VTChannelBCDSetupPageTwoViewModel();
        /// <summary>
        /// Records how the next keyboard focus change came about. Grid_PreviewMouseDown sets
        /// ClickingMouse, and only a tracked control's GotKeyboardFocus handler sets it back to
        /// Programmatically, after routing the change through MoveFocusToControl.
        /// </summary>
        eKeyboardFocusSource _focussource = eKeyboardFocusSource.Programmatically;
        /// <summary>
        /// Control that holds, or should hold, focus for the current field; KeyboardFocus writes it
        /// directly when that control is disabled and cannot take focus.
        /// </summary>
        UIElement _elementgotfocus;
        /// <summary>
        /// Current field. Every switch in UpdateUIElement keys on this value, so it must change
        /// only after any MoveFocusToControl call that needs the old field to be finished.
        /// </summary>
        ViewModels.VT429.eChannelBCDSetupPageTwo _ctrlgotfocus;
        bool _backingup;

        /// <summary>
        /// DataContext is set before subscribing, and the subscription is never removed in this
        /// class, so every property the view model raises, visibility flags included, passes
        /// through HandleSettingChanged.
        /// </summary>
        public VTChannelBCDSetupPageTwoView()
        {
            InitializeComponent();
            DataContext = viewmodel;
            viewmodel.PropertyChanged += HandleSettingChanged;
        }

        /// <summary>
        /// The field marker starts on Page each time the page loads, and the controls are enabled
        /// only while a BLE or serial device is connected.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the five controls listed in Enabled follow the connection state; the other four
            // keep whatever IsEnabled value they already have.
            Enabled(App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected);
            viewmodel.PageNumImageVisible = Visibility.Visible;
            // When PageNum is disabled the focus call does nothing and its GotKeyboardFocus
            // handler never runs, so the two fields are set directly to keep Page as the current
            // field.
            Keyboard.Focus(PageNum);
            _elementgotfocus = PageNum;
            _ctrlgotfocus = eChannelBCDSetupPageTwo.Page;
        }

        /// <summary>
        /// Hides every field's marker and drops any edit in progress without committing its text,
        /// so the next load starts with only the Page marker that Page_Loaded shows.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            viewmodel.PageNumImageVisible = Visibility.Hidden;
            viewmodel.ChannelValueImageVisible = Visibility.Hidden;
            viewmodel.WrapModeValueImageVisible = Visibility.Hidden;
            viewmodel.ReceiverStatusImageVisible = Visibility.Hidden;
            viewmodel.TestModeValueImageVisible = Visibility.Hidden;
            viewmodel.TransmitterValueImageVisible = Visibility.Hidden;
            viewmodel.RxKillTimeSecImageVisible = Visibility.Hidden;
            viewmodel.HIBitPeriodImageVisible = Visibility.Hidden;
            viewmodel.LOBitPeriodImageVisible = Visibility.Hidden;
            viewmodel.Editing = false;
            _backingup = true;
        }

        /// <summary>
        /// Sets IsEnabled on five controls at once; TestModeValue, TransmitterValue, HIBitPeriod
        /// and LOBitPeriod are not touched here.
        /// </summary>
        private void Enabled(bool value)
        {
            PageNum.IsEnabled = value;
            ChannelValue.IsEnabled = value;
            WrapModeValue.IsEnabled = value;
            ReceiverStatus.IsEnabled = value;
            RxKillTimeSec.IsEnabled = value;
        }

        /// <summary>
        /// Runs for every view model property change. Nothing is sent unless a BLE or serial device
        /// is connected, and property names that are not members of eChannelBCDSetupPageTwo are
        /// ignored.
        /// </summary>
        private async void HandleSettingChanged(object sender, PropertyChangedEventArgs e)
        {
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                // Enum.IsDefined with a string compares member names exactly and case-sensitively,
                // so the view model's property name must equal the member name, e.g. Receiver.
                if (Enum.IsDefined(typeof(ViewModels.VT429.eChannelBCDSetupPageTwo), e.PropertyName))
                {
                    var result = Enum.Parse(typeof(ViewModels.VT429.eChannelBCDSetupPageTwo), e.PropertyName);
                    if (result is ViewModels.VT429.eChannelBCDSetupPageTwo)
                    {
                        switch ((ViewModels.VT429.eChannelBCDSetupPageTwo)result)
                        {
                            // Receiver is the only field written from here. The value sent is read
                            // from Models.Setting.GetRx2OutputMode when the event arrives, not
                            // from the event or the view model. Because the handler is async void,
                            // control returns to the property setter at the await, before the
                            // write finishes.
                            case ViewModels.VT429.eChannelBCDSetupPageTwo.Receiver:
                                await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Models.Setting.GetRx2OutputMode()), false);
                                break;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Tab is swallowed before any control sees it, so WPF's own focus traversal never moves
        /// between fields; field order comes only from KeyNextPressed in UpdateUIElement.
        /// </summary>
        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
                e.Handled = true;
        }

        /// <summary>
        /// The preview event runs before the clicked control takes focus, so the GotKeyboardFocus
        /// handler that follows sees ClickingMouse and treats the change as a user click.
        /// </summary>
        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            _focussource = eKeyboardFocusSource.ClickingMouse;
        }

        /// <summary>
        /// Each GotKeyboardFocus handler follows the same steps for its own control. On a
        /// mouse-driven change it first calls MoveFocusToControl while _ctrlgotfocus still names
        /// the old field, so that field is committed and the marker moves here; only then is the
        /// new field recorded. Programmatic focus from KeyboardFocus skips the call, because the
        /// key action that caused it has already updated the view model.
        /// </summary>
        private void PageNum_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Events whose Source is not an IntegerUpDown are ignored and leave the current field
            // unchanged.
            if (e.Source is IntegerUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    // Must come before the assignments below; swapping them would leave the old
                    // field's edit uncommitted and its marker shown.
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageTwo.Page);
                    // Cleared here so that a later programmatic focus change is not taken for a
                    // click.
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelBCDSetupPageTwo.Page;
                _elementgotfocus = PageNum;
            }
        }

        /// <summary>
        /// Same steps as PageNum_GotKeyboardFocus, for the channel ComboBox.
        /// </summary>
        private void ChannelValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageTwo.Channel);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelBCDSetupPageTwo.Channel;
                _elementgotfocus = ChannelValue;
            }
        }

        /// <summary>
        /// Same steps for the wrap mode ComboBox.
        /// </summary>
        private void WrapModeValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageTwo.WrapMode);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelBCDSetupPageTwo.WrapMode;
                _elementgotfocus = WrapModeValue;
            }
        }

        /// <summary>
        /// Same steps for the receiver ComboBox.
        /// </summary>
        private void ReceiverStatus_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageTwo.Receiver);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelBCDSetupPageTwo.Receiver;
                _elementgotfocus = ReceiverStatus;
            }
        }

        /// <summary>
        /// Same steps for the test mode ComboBox.
        /// </summary>
        private void TestModeValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageTwo.TestMode);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelBCDSetupPageTwo.TestMode;
                _elementgotfocus = TestModeValue;
            }
        }

        /// <summary>
        /// Same steps for the transmitter ComboBox.
        /// </summary>
        private void TransmitterValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageTwo.Transmitter);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelBCDSetupPageTwo.Transmitter;
                _elementgotfocus = TransmitterValue;
            }
        }

        /// <summary>
        /// Same steps for the RxKillTimeSec IntegerUpDown.
        /// </summary>
        private void RxKillTimeSec_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is IntegerUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageTwo.RxKillTime);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelBCDSetupPageTwo.RxKillTime;
                _elementgotfocus = RxKillTimeSec;
            }
        }

        /// <summary>
        /// Same steps for the HIBitPeriod IntegerUpDown.
        /// </summary>
        private void HIBitPeriod_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is IntegerUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageTwo.HIBitPeriod);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelBCDSetupPageTwo.HIBitPeriod;
                _elementgotfocus = HIBitPeriod;
            }
        }

        /// <summary>
        /// Same steps for the LOBitPeriod IntegerUpDown.
        /// </summary>
        private void LOBitPeriod_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is IntegerUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageTwo.LOBitPeriod);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eChannelBCDSetupPageTwo.LOBitPeriod;
                _elementgotfocus = LOBitPeriod;
            }
        }

        /// <summary>
        /// Makes element the current field and moves keyboard focus to its control. For an enabled
        /// control, the control's GotKeyboardFocus handler then records _elementgotfocus.
        /// _ctrlgotfocus changes either way, so key actions keep working on a field whose control
        /// is disabled.
        /// </summary>
        void KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo element)
        {
            _ctrlgotfocus = element;
            switch (element)
            {
                case ViewModels.VT429.eChannelBCDSetupPageTwo.Page:
                    // Keyboard.Focus cannot give focus to a disabled control, so the else branch
                    // only records the intended control.
                    if (PageNum.IsEnabled)
                    {
                        Keyboard.Focus(PageNum);
                    }
                    else
                    {
                        _elementgotfocus = PageNum;
                    }
                    break;
                case ViewModels.VT429.eChannelBCDSetupPageTwo.Channel:
                    if (ChannelValue.IsEnabled)
                    {
                        Keyboard.Focus(ChannelValue);
                    }
                    else
                    {
                        _elementgotfocus = ChannelValue;
                    }
                    break;
                case ViewModels.VT429.eChannelBCDSetupPageTwo.WrapMode:
                    if (WrapModeValue.IsEnabled)
                    {
                        Keyboard.Focus(WrapModeValue);
                    }
                    else
                    {
                        _elementgotfocus = WrapModeValue;
                    }
                    break;
                case ViewModels.VT429.eChannelBCDSetupPageTwo.Receiver:
                    if (ReceiverStatus.IsEnabled)
                    {
                        Keyboard.Focus(ReceiverStatus);
                    }
                    else
                    {
                        _elementgotfocus = ReceiverStatus;
                    }
                    break;
                case ViewModels.VT429.eChannelBCDSetupPageTwo.TestMode:
                    if (TestModeValue.IsEnabled)
                    {
                        Keyboard.Focus(TestModeValue);
                    }
                    else
                    {
                        _elementgotfocus = TestModeValue;
                    }
                    break;
                case ViewModels.VT429.eChannelBCDSetupPageTwo.Transmitter:
                    if (TransmitterValue.IsEnabled)
                    {
                        Keyboard.Focus(TransmitterValue);
                    }
                    else
                    {
                        _elementgotfocus = TransmitterValue;
                    }
                    break;
                case ViewModels.VT429.eChannelBCDSetupPageTwo.RxKillTime:
                    if (RxKillTimeSec.IsEnabled)
                    {
                        Keyboard.Focus(RxKillTimeSec);
                    }
                    else
                    {
                        _elementgotfocus = RxKillTimeSec;
                    }
                    break;
                case ViewModels.VT429.eChannelBCDSetupPageTwo.HIBitPeriod:
                    if (HIBitPeriod.IsEnabled)
                    {
                        Keyboard.Focus(HIBitPeriod);
                    }
                    else
                    {
                        _elementgotfocus = HIBitPeriod;
                    }
                    break;
                case ViewModels.VT429.eChannelBCDSetupPageTwo.LOBitPeriod:
                    if (LOBitPeriod.IsEnabled)
                    {
                        Keyboard.Focus(LOBitPeriod);
                    }
                    else
                    {
                        _elementgotfocus = LOBitPeriod;
                    }
                    break;
            }
        }

        /// <summary>
        /// Entry point for key actions, applied to the field named by _ctrlgotfocus. value carries
        /// the digit for KeyNumericPressed and the target eChannelBCDSetupPageTwo for
        /// MoveFocusToControl; the other actions ignore it.
        /// </summary>
        public void UpdateUIElement(eKeyBoardActions action, object value, object value1 = null)
        {
            switch (action)
            {
                // A digit either starts an edit, swapping the control for its text overlay, or
                // appends to the text. Only Page and RxKillTime use the digit itself; Channel,
                // Receiver and Transmitter just switch to their text display.
                case eKeyBoardActions.KeyNumericPressed:
                    switch (_ctrlgotfocus)
                    {
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Page:
                            decimal pagenum = 0;

                            if (!viewmodel.Editing)
                            {
                                viewmodel.PageNumVisible = Visibility.Hidden;
                                viewmodel.PageNumTextVisible = Visibility.Visible;
                                // The first digit replaces any earlier text: value 4 gives "4". A
                                // value that does not parse as a number gives an empty string but
                                // still starts editing.
                                viewmodel.PageNumText = decimal.TryParse(value.ToString(), out pagenum) ? pagenum.ToString() : string.Empty;
                                viewmodel.Editing = true;
                            }
                            else
                            {
                                // Page text is capped at one character: once it holds "4", a
                                // further digit 7 leaves it as "4", while an empty text still
                                // accepts the next digit.
                                viewmodel.PageNumText = viewmodel.PageNumText.Length < 1 ? viewmodel.PageNumText + (decimal.TryParse(value.ToString(), out pagenum) ? pagenum.ToString() : string.Empty) : viewmodel.PageNumText;
                            }
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.Page);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Channel:
                            // Shows the overlay and sets Editing but leaves ChannelValueText as it
                            // is, so the overlay shows the text it last held.
                            viewmodel.ChannelValueTextVisible = Visibility.Visible;
                            viewmodel.ChannelValueVisible = Visibility.Hidden;
                            viewmodel.Editing = true;
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.Channel);
                            break;
                        // WrapMode, TestMode, HIBitPeriod and LOBitPeriod take no digits; the key
                        // only refocuses the field.
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.WrapMode:
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.WrapMode);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Receiver:
                            viewmodel.ReceiverStatusTextVisible = Visibility.Visible;
                            viewmodel.ReceiverStatusVisible = Visibility.Hidden;
                            viewmodel.Editing = true;
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.Receiver);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.TestMode:
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.TestMode);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Transmitter:
                            viewmodel.TransmitterValueTextVisible = Visibility.Visible;
                            viewmodel.TransmitterValueVisible = Visibility.Hidden;
                            viewmodel.Editing = true;
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.Transmitter);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.RxKillTime:
                            decimal rxkilltimesec = 0;

                            // Starts and extends the edit the same way as Page, with a longer cap.
                            if (!viewmodel.Editing)
                            {
                                viewmodel.RxKillTimeSecVisible = Visibility.Hidden;
                                viewmodel.RxKillTimeSecTextVisible = Visibility.Visible;
                                viewmodel.RxKillTimeSecText = decimal.TryParse(value.ToString(), out rxkilltimesec) ? rxkilltimesec.ToString() : string.Empty;
                                viewmodel.Editing = true;
                            }
                            else
                            {
                                // Up to three characters are kept: digits 1, 2, 0 give "120", and
                                // a fourth digit is ignored while the length is 3.
                                viewmodel.RxKillTimeSecText = viewmodel.RxKillTimeSecText.Length < 3 ? viewmodel.RxKillTimeSecText + (decimal.TryParse(value.ToString(), out rxkilltimesec) ? rxkilltimesec.ToString() : string.Empty) : viewmodel.RxKillTimeSecText;
                            }
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.RxKillTime);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.HIBitPeriod:
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.HIBitPeriod);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.LOBitPeriod:
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.LOBitPeriod);
                            break;
                    }
                    break;
                // Commits any edit on the current field and advances along the fixed cycle Page,
                // Channel, Receiver, Transmitter, WrapMode, TestMode, RxKillTime, HIBitPeriod,
                // LOBitPeriod and back to Page. Each branch hides the old marker, shows the next
                // field's marker and normal display, then focuses it.
                case eKeyBoardActions.KeyNextPressed:
                    switch (_ctrlgotfocus)
                    {
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Page:
                            if (viewmodel.Editing)
                            {
                                viewmodel.PageNumVisible = Visibility.Visible;
                                viewmodel.PageNumTextVisible = Visibility.Hidden;
                                // Empty text, as left by CLR, commits the control's Minimum.
                                short page = viewmodel.PageNumText.Length > 0 ? Convert.ToInt16(viewmodel.PageNumText) : (short)PageNum.Minimum.Value;
                                // The typed value is kept when it lies in the Enumerable.Range
                                // span that starts at Minimum; otherwise it becomes Minimum if it
                                // is below that and Maximum if not. With Minimum 1 and Maximum 9,
                                // text "0" commits 1.
                                viewmodel.Page = Enumerable.Range(PageNum.Minimum.Value, PageNum.Maximum.Value).Contains(page) ? page : page < PageNum.Minimum.Value ? (int)PageNum.Minimum.Value : (int)PageNum.Maximum.Value;
                                viewmodel.Editing = false;
                            }
                            // The marker moves even when nothing was being edited, so pressing
                            // Next again and again walks it round all nine fields.
                            viewmodel.PageNumImageVisible = Visibility.Hidden;
                            viewmodel.ChannelValueImageVisible = Visibility.Visible;
                            viewmodel.ChannelValueVisible = Visibility.Visible;
                            viewmodel.ChannelValueTextVisible = Visibility.Hidden;
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.Channel);
                            break;
                        // Channel has no typed text to commit; leaving editing only swaps the
                        // overlay back for the ComboBox, since any CLR change is already in
                        // viewmodel.Channel.
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Channel:
                            if (viewmodel.Editing)
                            {
                                viewmodel.ChannelValueVisible = Visibility.Visible;
                                viewmodel.ChannelValueTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.ChannelValueImageVisible = Visibility.Hidden;
                            viewmodel.ReceiverStatusImageVisible = Visibility.Visible;
                            viewmodel.ReceiverStatusVisible = Visibility.Visible;
                            viewmodel.ReceiverStatusTextVisible = Visibility.Hidden;
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.Receiver);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Receiver:
                            if (viewmodel.Editing)
                            {
                                viewmodel.ReceiverStatusVisible = Visibility.Visible;
                                viewmodel.ReceiverStatusTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.ReceiverStatusImageVisible = Visibility.Hidden;
                            viewmodel.TransmitterValueImageVisible = Visibility.Visible;
                            viewmodel.TransmitterValueVisible = Visibility.Visible;
                            viewmodel.TransmitterValueTextVisible = Visibility.Hidden;
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.Transmitter);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Transmitter:
                            if (viewmodel.Editing)
                            {
                                viewmodel.TransmitterValueVisible = Visibility.Visible;
                                viewmodel.TransmitterValueTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.TransmitterValueImageVisible = Visibility.Hidden;
                            viewmodel.WrapModeValueImageVisible = Visibility.Visible;
                            viewmodel.WrapModeValueVisible = Visibility.Visible;
                            viewmodel.WrapModeValueTextVisible = Visibility.Hidden;
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.WrapMode);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.WrapMode:
                            if (viewmodel.Editing)
                            {
                                viewmodel.WrapModeValueVisible = Visibility.Visible;
                                viewmodel.WrapModeValueTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.WrapModeValueImageVisible = Visibility.Hidden;
                            viewmodel.TestModeValueImageVisible = Visibility.Visible;
                            viewmodel.TestModeValueVisible = Visibility.Visible;
                            viewmodel.TestModeValueTextVisible = Visibility.Hidden;
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.TestMode);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.TestMode:
                            if (viewmodel.Editing)
                            {
                                viewmodel.TestModeValueVisible = Visibility.Visible;
                                viewmodel.TestModeValueTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.TestModeValueImageVisible = Visibility.Hidden;
                            viewmodel.RxKillTimeSecImageVisible = Visibility.Visible;
                            viewmodel.RxKillTimeSecVisible = Visibility.Visible;
                            viewmodel.RxKillTimeSecTextVisible = Visibility.Hidden;
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.RxKillTime);
                            break;
                        // Commits the same way as Page, with empty text falling back to
                        // RxKillTimeSec.Minimum, then hands over to HIBitPeriod.
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.RxKillTime:
                            if (viewmodel.Editing)
                            {
                                viewmodel.RxKillTimeSecVisible = Visibility.Visible;
                                viewmodel.RxKillTimeSecTextVisible = Visibility.Hidden;
                                short rxkilltimesec = viewmodel.RxKillTimeSecText.Length > 0 ? Convert.ToInt16(viewmodel.RxKillTimeSecText) : (short)RxKillTimeSec.Minimum.Value;
                                viewmodel.RxKillTime = Enumerable.Range(RxKillTimeSec.Minimum.Value, RxKillTimeSec.Maximum.Value).Contains(rxkilltimesec) ? rxkilltimesec : rxkilltimesec < RxKillTimeSec.Minimum.Value ? (int)RxKillTimeSec.Minimum.Value : (int)RxKillTimeSec.Maximum.Value;
                                viewmodel.Editing = false;
                            }
                            viewmodel.RxKillTimeSecImageVisible = Visibility.Hidden;
                            viewmodel.HIBitPeriodImageVisible = Visibility.Visible;
                            viewmodel.HIBitPeriodVisible = Visibility.Visible;
                            viewmodel.HIBitPeriodTextVisible = Visibility.Hidden;
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.HIBitPeriod);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.HIBitPeriod:
                            if (viewmodel.Editing)
                            {
                                viewmodel.HIBitPeriodVisible = Visibility.Visible;
                                viewmodel.HIBitPeriodTextVisible = Visibility.Hidden;
                                // Reads HIBitPeriodText with the same empty-text fallback and
                                // range test as Page.
                                short hibitperiod = viewmodel.HIBitPeriodText.Length > 0 ? Convert.ToInt16(viewmodel.HIBitPeriodText) : (short)HIBitPeriod.Minimum.Value;
                                viewmodel.HIBitPeriod = Enumerable.Range(HIBitPeriod.Minimum.Value, HIBitPeriod.Maximum.Value).Contains(hibitperiod) ? hibitperiod : hibitperiod < HIBitPeriod.Minimum.Value ? (int)HIBitPeriod.Minimum.Value : (int)HIBitPeriod.Maximum.Value;
                                viewmodel.Editing = false;
                            }
                            viewmodel.HIBitPeriodImageVisible = Visibility.Hidden;
                            viewmodel.LOBitPeriodImageVisible = Visibility.Visible;
                            viewmodel.LOBitPeriodVisible = Visibility.Visible;
                            viewmodel.LOBitPeriodTextVisible = Visibility.Hidden;
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.LOBitPeriod);
                            break;
                        // Last field in the cycle; Next from here returns the marker and focus to
                        // Page.
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.LOBitPeriod:
                            if (viewmodel.Editing)
                            {
                                viewmodel.LOBitPeriodVisible = Visibility.Visible;
                                viewmodel.LOBitPeriodTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.LOBitPeriodImageVisible = Visibility.Hidden;
                            viewmodel.PageNumImageVisible = Visibility.Visible;
                            viewmodel.PageNumVisible = Visibility.Visible;
                            viewmodel.PageNumTextVisible = Visibility.Hidden;
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.Page);
                            break;
                    }
                    break;
                // Commits any edit on the current field but keeps the marker and focus on it. The
                // numeric fields are clamped by direct comparison with Minimum and Maximum instead
                // of a range membership test.
                case eKeyBoardActions.KeyEnterPressed:
                    switch (_ctrlgotfocus)
                    {
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Page:
                            if (viewmodel.Editing)
                            {
                                viewmodel.PageNumVisible = Visibility.Visible;
                                viewmodel.PageNumTextVisible = Visibility.Hidden;
                                short page = viewmodel.PageNumText.Length > 0 ? Convert.ToInt16(viewmodel.PageNumText) : (short)PageNum.Minimum.Value;
                                // Text outside the range is clamped to the side it fell on: with
                                // Minimum 1 and Maximum 9, "0" commits 1, and an in-range "5"
                                // commits 5 unchanged.
                                viewmodel.Page = page < PageNum.Minimum.Value || page > PageNum.Maximum.Value ? page >= PageNum.Minimum.Value ? (int)PageNum.Maximum.Value : (int)PageNum.Minimum.Value : page;
                                viewmodel.Editing = false;
                            }
                            // Focus is set again on the same field rather than moved.
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.Page);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Channel:
                            if (viewmodel.Editing)
                            {
                                viewmodel.ChannelValueVisible = Visibility.Visible;
                                viewmodel.ChannelValueTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.Channel);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Receiver:
                            if (viewmodel.Editing)
                            {
                                viewmodel.ReceiverStatusVisible = Visibility.Visible;
                                viewmodel.ReceiverStatusTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.Receiver);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Transmitter:
                            if (viewmodel.Editing)
                            {
                                viewmodel.TransmitterValueVisible = Visibility.Visible;
                                viewmodel.TransmitterValueTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.Transmitter);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.HIBitPeriod:
                            if (viewmodel.Editing)
                            {
                                viewmodel.HIBitPeriodVisible = Visibility.Visible;
                                viewmodel.HIBitPeriodTextVisible = Visibility.Hidden;
                                short hibitperiod = viewmodel.HIBitPeriodText.Length > 0 ? Convert.ToInt16(viewmodel.HIBitPeriodText) : (short)HIBitPeriod.Minimum.Value;
                                // Same clamp as the Page branch of Enter.
                                viewmodel.HIBitPeriod = hibitperiod < HIBitPeriod.Minimum.Value || hibitperiod > HIBitPeriod.Maximum.Value ? hibitperiod >= HIBitPeriod.Minimum.Value ? (int)HIBitPeriod.Maximum.Value : (int)HIBitPeriod.Minimum.Value : hibitperiod;
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.HIBitPeriod);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.LOBitPeriod:
                            if (viewmodel.Editing)
                            {
                                viewmodel.LOBitPeriodVisible = Visibility.Visible;
                                viewmodel.LOBitPeriodTextVisible = Visibility.Hidden;
                                short lobitperiod = viewmodel.LOBitPeriodText.Length > 0 ? Convert.ToInt16(viewmodel.LOBitPeriodText) : (short)LOBitPeriod.Minimum.Value;
                                viewmodel.LOBitPeriod = lobitperiod < LOBitPeriod.Minimum.Value || lobitperiod > LOBitPeriod.Maximum.Value ? lobitperiod >= LOBitPeriod.Minimum.Value ? (int)LOBitPeriod.Maximum.Value : (int)LOBitPeriod.Minimum.Value : lobitperiod;
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.LOBitPeriod);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.WrapMode:
                            if (viewmodel.Editing)
                            {
                                viewmodel.WrapModeValueVisible = Visibility.Visible;
                                viewmodel.WrapModeValueTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.WrapMode);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.TestMode:
                            if (viewmodel.Editing)
                            {
                                viewmodel.TestModeValueVisible = Visibility.Visible;
                                viewmodel.TestModeValueTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.TestMode);
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.RxKillTime:
                            if (viewmodel.Editing)
                            {
                                viewmodel.RxKillTimeSecVisible = Visibility.Visible;
                                viewmodel.RxKillTimeSecTextVisible = Visibility.Hidden;
                                short rxkilltimesec = viewmodel.RxKillTimeSecText.Length > 0 ? Convert.ToInt16(viewmodel.RxKillTimeSecText) : (short)RxKillTimeSec.Minimum.Value;
                                // Same clamp for RxKillTime; with empty text the result is
                                // RxKillTimeSec.Minimum.
                                viewmodel.RxKillTime = rxkilltimesec < RxKillTimeSec.Minimum.Value || rxkilltimesec > RxKillTimeSec.Maximum.Value ? rxkilltimesec >= RxKillTimeSec.Minimum.Value ? (int)RxKillTimeSec.Maximum.Value : (int)RxKillTimeSec.Minimum.Value : rxkilltimesec;
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(ViewModels.VT429.eChannelBCDSetupPageTwo.RxKillTime);
                            break;
                    }
                    break;
                // Leaves the page through its NavigationService; Page_Unloaded then hides the
                // markers and discards any uncommitted edit.
                case eKeyBoardActions.KeyExitPressed:
                    NavigationService.GoBack();
                    break;
                // CLR clears the typed text of Page and RxKillTime, starting editing if needed so
                // that the empty overlay shows. For Channel, Receiver and Transmitter it steps to
                // the next ComboBox item instead, and the other fields ignore it.
                case eKeyBoardActions.KeyCLRPressed:
                    switch (_ctrlgotfocus)
                    {
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Page:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.PageNumVisible = Visibility.Hidden;
                                viewmodel.PageNumTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            // Committing this empty text later stores PageNum.Minimum.
                            viewmodel.PageNumText = string.Empty;
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Channel:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.ChannelValueVisible = Visibility.Hidden;
                                viewmodel.ChannelValueTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            // Steps the index forward and wraps past the last item: with three
                            // items, index 2 goes to 0 and index 0 to 1. The overlay text is that
                            // item's Content, so each ComboBox item must be a ContentControl or
                            // the cast throws.
                            viewmodel.Channel = viewmodel.Channel + 1 >= ChannelValue.Items.Count ? 0 : viewmodel.Channel + 1;
                            viewmodel.ChannelValueText = ((ContentControl)ChannelValue.Items[viewmodel.Channel]).Content.ToString();
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Receiver:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.ReceiverStatusVisible = Visibility.Hidden;
                                viewmodel.ReceiverStatusTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            // Same stepping for Receiver. If setting viewmodel.Receiver raises
                            // PropertyChanged named Receiver, HandleSettingChanged writes to a
                            // connected device on each CLR press, before Next or Enter is pressed.
                            viewmodel.Receiver = viewmodel.Receiver + 1 >= ReceiverStatus.Items.Count ? 0 : viewmodel.Receiver + 1;
                            viewmodel.ReceiverStatusText = ((ContentControl)ReceiverStatus.Items[viewmodel.Receiver]).Content.ToString();
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Transmitter:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.TransmitterValueVisible = Visibility.Hidden;
                                viewmodel.TransmitterValueTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            // Same stepping for Transmitter; HandleSettingChanged has no branch
                            // for this field.
                            viewmodel.Transmitter = viewmodel.Transmitter + 1 >= TransmitterValue.Items.Count ? 0 : viewmodel.Transmitter + 1;
                            viewmodel.TransmitterValueText = ((ContentControl)TransmitterValue.Items[viewmodel.Transmitter]).Content.ToString();
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.RxKillTime:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.RxKillTimeSecVisible = Visibility.Hidden;
                                viewmodel.RxKillTimeSecTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            // Clears the RxKillTime text; committing it empty stores
                            // RxKillTimeSec.Minimum.
                            viewmodel.RxKillTimeSecText = string.Empty;
                            break;
                    }
                    break;
                // Used by the click path of the GotKeyboardFocus handlers. The first switch
                // finishes the field being left, named by _ctrlgotfocus, committing its text and
                // hiding its marker; the second shows the marker and normal display of the field
                // named by value.
                case eKeyBoardActions.MoveFocusToControl:
                    switch (_ctrlgotfocus)
                    {
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Page:
                            if (viewmodel.Editing)
                            {
                                viewmodel.PageNumVisible = Visibility.Visible;
                                viewmodel.PageNumTextVisible = Visibility.Hidden;
                                // Same parsing and clamp as the Enter branch, so clicking away
                                // keeps a typed page number.
                                short page = viewmodel.PageNumText.Length > 0 ? Convert.ToInt16(viewmodel.PageNumText) : (short)PageNum.Minimum.Value;
                                viewmodel.Page = page < PageNum.Minimum.Value || page > PageNum.Maximum.Value ? page >= PageNum.Minimum.Value ? (int)PageNum.Maximum.Value : (int)PageNum.Minimum.Value : page;
                                viewmodel.Editing = false;
                            }
                            viewmodel.PageNumImageVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Channel:
                            if (viewmodel.Editing)
                            {
                                viewmodel.ChannelValueVisible = Visibility.Visible;
                                viewmodel.ChannelValueTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.ChannelValueImageVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Receiver:
                            if (viewmodel.Editing)
                            {
                                viewmodel.ReceiverStatusVisible = Visibility.Visible;
                                viewmodel.ReceiverStatusTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.ReceiverStatusImageVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Transmitter:
                            if (viewmodel.Editing)
                            {
                                viewmodel.TransmitterValueVisible = Visibility.Visible;
                                viewmodel.TransmitterValueTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.TransmitterValueImageVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.HIBitPeriod:
                            if (viewmodel.Editing)
                            {
                                viewmodel.HIBitPeriodVisible = Visibility.Visible;
                                viewmodel.HIBitPeriodTextVisible = Visibility.Hidden;
                                short hibitperiod = viewmodel.HIBitPeriodText.Length > 0 ? Convert.ToInt16(viewmodel.HIBitPeriodText) : (short)HIBitPeriod.Minimum.Value;
                                viewmodel.HIBitPeriod = hibitperiod < HIBitPeriod.Minimum.Value || hibitperiod > HIBitPeriod.Maximum.Value ? hibitperiod >= HIBitPeriod.Minimum.Value ? (int)HIBitPeriod.Maximum.Value : (int)HIBitPeriod.Minimum.Value : hibitperiod;
                                viewmodel.Editing = false;
                            }
                            viewmodel.HIBitPeriodImageVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.LOBitPeriod:
                            if (viewmodel.Editing)
                            {
                                viewmodel.LOBitPeriodVisible = Visibility.Visible;
                                viewmodel.LOBitPeriodTextVisible = Visibility.Hidden;
                                short lobitperiod = viewmodel.LOBitPeriodText.Length > 0 ? Convert.ToInt16(viewmodel.LOBitPeriodText) : (short)LOBitPeriod.Minimum.Value;
                                viewmodel.LOBitPeriod = lobitperiod < LOBitPeriod.Minimum.Value || lobitperiod > LOBitPeriod.Maximum.Value ? lobitperiod >= LOBitPeriod.Minimum.Value ? (int)LOBitPeriod.Maximum.Value : (int)LOBitPeriod.Minimum.Value : lobitperiod;
                                viewmodel.Editing = false;
                            }
                            viewmodel.LOBitPeriodImageVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.WrapMode:
                            if (viewmodel.Editing)
                            {
                                viewmodel.WrapModeValueVisible = Visibility.Visible;
                                viewmodel.WrapModeValueTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.WrapModeValueImageVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.TestMode:
                            if (viewmodel.Editing)
                            {
                                viewmodel.TestModeValueVisible = Visibility.Visible;
                                viewmodel.TestModeValueTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.TestModeValueImageVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.RxKillTime:
                            if (viewmodel.Editing)
                            {
                                viewmodel.RxKillTimeSecVisible = Visibility.Visible;
                                viewmodel.RxKillTimeSecTextVisible = Visibility.Hidden;
                                short rxkilltimesec = viewmodel.RxKillTimeSecText.Length > 0 ? Convert.ToInt16(viewmodel.RxKillTimeSecText) : (short)RxKillTimeSec.Minimum.Value;
                                viewmodel.RxKillTime = rxkilltimesec < RxKillTimeSec.Minimum.Value || rxkilltimesec > RxKillTimeSec.Maximum.Value ? rxkilltimesec >= RxKillTimeSec.Minimum.Value ? (int)RxKillTimeSec.Maximum.Value : (int)RxKillTimeSec.Minimum.Value : rxkilltimesec;
                                viewmodel.Editing = false;
                            }
                            viewmodel.RxKillTimeSecImageVisible = Visibility.Hidden;
                            break;
                    }
                    // value must be a boxed eChannelBCDSetupPageTwo, or this cast throws. When
                    // value names the field being left, its marker is hidden above and shown again
                    // here.
                    switch ((ViewModels.VT429.eChannelBCDSetupPageTwo)value)
                    {
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Page:
                            viewmodel.PageNumImageVisible = Visibility.Visible;
                            viewmodel.PageNumVisible = Visibility.Visible;
                            viewmodel.PageNumTextVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Channel:
                            viewmodel.ChannelValueImageVisible = Visibility.Visible;
                            viewmodel.ChannelValueVisible = Visibility.Visible;
                            viewmodel.ChannelValueTextVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Receiver:
                            viewmodel.ReceiverStatusImageVisible = Visibility.Visible;
                            viewmodel.ReceiverStatusVisible = Visibility.Visible;
                            viewmodel.ReceiverStatusTextVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.Transmitter:
                            viewmodel.TransmitterValueImageVisible = Visibility.Visible;
                            viewmodel.TransmitterValueVisible = Visibility.Visible;
                            viewmodel.TransmitterValueTextVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.HIBitPeriod:
                            viewmodel.HIBitPeriodImageVisible = Visibility.Visible;
                            viewmodel.HIBitPeriodVisible = Visibility.Visible;
                            viewmodel.HIBitPeriodTextVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.LOBitPeriod:
                            viewmodel.LOBitPeriodImageVisible = Visibility.Visible;
                            viewmodel.LOBitPeriodVisible = Visibility.Visible;
                            viewmodel.LOBitPeriodTextVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.WrapMode:
                            viewmodel.WrapModeValueImageVisible = Visibility.Visible;
                            viewmodel.WrapModeValueVisible = Visibility.Visible;
                            viewmodel.WrapModeValueTextVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.TestMode:
                            viewmodel.TestModeValueImageVisible = Visibility.Visible;
                            viewmodel.TestModeValueVisible = Visibility.Visible;
                            viewmodel.TestModeValueTextVisible = Visibility.Hidden;
                            break;
                        case ViewModels.VT429.eChannelBCDSetupPageTwo.RxKillTime:
                            viewmodel.RxKillTimeSecImageVisible = Visibility.Visible;
                            viewmodel.RxKillTimeSecVisible = Visibility.Visible;
                            viewmodel.RxKillTimeSecTextVisible = Visibility.Hidden;
                            break;
                    }
                    break;
            }
        }
    }
}
