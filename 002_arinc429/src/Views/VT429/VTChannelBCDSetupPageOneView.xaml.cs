/*
 * Drives the first page of a channel setup screen from key-pad style input. UpdateUIElement
 * receives key actions (digit, next, enter, exit, clear), and the focus handlers route
 * mouse-driven focus changes into the same method. The page tracks one current field in
 * _ctrlgotfocus and shares a single view-model Editing flag across all fields. Each field shows
 * either its bound control or a text overlay while an entry is in progress, plus an image marker
 * on the selected field. Numeric fields collect typed characters and are converted and checked
 * against the control's Minimum and Maximum when Next, Enter or a focus move commits them; the
 * clear key steps the page number and the list fields. Enter on the page field with Page 2 opens a
 * reused second-page view, whose BackingUp flag makes this page pass a back-navigation straight
 * through.
 */
using arinc429.Models;
using arinc429.Views.VT429;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Xceed.Wpf.Toolkit;
using arinc429.ViewModels.VT429;
using arinc429.Helpers;

namespace arinc429.Views.VT429
{
    /// <summary>
    /// Interaction logic for VTChannelBCDSetupPageOneView.xaml
    /// </summary>
    public partial class VTChannelBCDSetupPageOneView : Page
    {
        /// <summary>
        /// Created with the page and set as DataContext, so the XAML bindings and this code-behind
        /// read and write the same instance. Every visibility toggle below goes through its
        /// properties, not through the controls.
        /// </summary>
        private VTChannelBCDSetupPageOneViewModel viewmodel = new VTChannelBCDSetupPageOneViewModel();

        /// <summary>
        /// The control element that the page last focused or targeted. KeyboardFocus stores it here
        /// directly when the target control is disabled, so it still names the logical field even
        /// when WPF focus could not move.
        /// </summary>
        private UIElement _elementgotfocus;
        /// <summary>
        /// The logical field that every UpdateUIElement branch switches on. It must still name the
        /// previously selected field when MoveFocusToControl runs, because that action first closes
        /// the old field's edit before marking the new one.
        /// </summary>
        private eChannelBCDSetupPageOne _ctrlgotfocus;
        /// <summary>
        /// Created on the first Enter with Page 2 and reused after that. Page_Loaded and
        /// Page_Unloaded also read and reset its BackingUp flag.
        /// </summary>
        VTChannelBCDSetupPageTwoView _channelbcdsetuppagetwoview;
        /// <summary>
        /// Lets other code supply or read the second-page instance. When it is set before the first
        /// Enter, that instance is the one navigated to.
        /// </summary>
        public VTChannelBCDSetupPageTwoView ChannelBCDSetupPageTwoView
        {
            get { return _channelbcdsetuppagetwoview; }
            set { _channelbcdsetuppagetwoview = value; }
        }

        /// <summary>
        /// Records whether the next GotKeyboardFocus comes from a mouse press. Only
        /// Grid_PreviewMouseDown sets ClickingMouse, and it stays set until one of the focus
        /// handlers resets it after calling MoveFocusToControl.
        /// </summary>
        private eKeyboardFocusSource _focussource = eKeyboardFocusSource.Programmatically;

        /// <summary>
        /// Subscribes to the view model's PropertyChanged after assigning DataContext, so every
        /// property change on the shared view model reaches HandleSettingChanged.
        /// </summary>
        public VTChannelBCDSetupPageOneView()
        {
            InitializeComponent();
            this.DataContext = viewmodel;
            viewmodel.PropertyChanged += HandleSettingChanged;
        }

        /// <summary>
        /// Runs on every navigation into the page, including returns from page two, so the initial
        /// focus and marker state are re-applied each time.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // When page two is unwinding with its BackingUp flag set, this page goes straight back
            // again without touching focus or enabled state. A back press on page two therefore
            // skips over this page; Page_Unloaded then clears the flag.
            if (_channelbcdsetuppagetwoview != null && _channelbcdsetuppagetwoview.BackingUp)
            {
                NavigationService.GoBack();
                return;
            }

            // Enables the five selection controls when either the BLE or the serial device reports
            // a connection. The Gap, DiffVltg, Bits and TxClock controls keep whatever IsEnabled
            // state they already have.
            Enabled(App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected);

            // Starts on the page-number field. The marker is shown, keyboard focus is requested,
            // and both focus fields are set directly, because Keyboard.Focus does not succeed on a
            // disabled control.
            this.viewmodel.PageNumImageVisible = Visibility.Visible;
            Keyboard.Focus(this.PageNum);
            _elementgotfocus = this.PageNum;
            _ctrlgotfocus = eChannelBCDSetupPageOne.Page;

        }

        /// <summary>
        /// Hides every field marker so that no stale selection shows when the page is loaded again.
        /// Page_Loaded then shows only the PageNum marker.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            this.viewmodel.PageNumImageVisible = Visibility.Hidden;
            this.viewmodel.ChannelValueImageVisible = Visibility.Hidden;
            this.viewmodel.DefaultValueImageVisible = Visibility.Hidden;
            this.viewmodel.TxSpeedValueImageVisible = Visibility.Hidden;
            this.viewmodel.RxSpeedValueImageVisible = Visibility.Hidden;
            this.viewmodel.GapValueImageVisible = Visibility.Hidden;
            this.viewmodel.DiffVltgValueImageVisible = Visibility.Hidden;
            this.viewmodel.BitsValueImageVisible = Visibility.Hidden;
            this.viewmodel.TxClockValueImageVisible = Visibility.Hidden;

            // Clears page two's BackingUp flag on every unload of this page. This covers both the
            // pass-through back-navigation and a forward navigation to page two.
            if(_channelbcdsetuppagetwoview!=null)
            {
                _channelbcdsetuppagetwoview.BackingUp = false;
            }
        }

        /// <summary>
        /// Uses one chained assignment, so all five controls always end up with the same IsEnabled
        /// value.
        /// </summary>
        private void Enabled(bool value)
        {
            this.PageNum.IsEnabled =
            this.ChannelValue.IsEnabled =
            this.DefaultValue.IsEnabled =
            this.TxSpeedValue.IsEnabled =
            this.RxSpeedValue.IsEnabled = value;
        }

        /// <summary>
        /// Reacts only to view-model property names that match a member of eChannelBCDSetupPageOne.
        /// </summary>
        private void HandleSettingChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // IsDefined is checked first so that Enum.Parse never sees a property name without a
            // matching member, which would make it throw.
            if (Enum.IsDefined(typeof(eChannelBCDSetupPageOne), e.PropertyName))
            {
                object parsedEnumValue = Enum.Parse(typeof(eChannelBCDSetupPageOne), e.PropertyName);

                if (parsedEnumValue is eChannelBCDSetupPageOne e1)
                {
                    switch (e1)
                    {
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Swallows Tab in the preview phase so WPF's own tab navigation cannot move focus between
        /// fields. Field-to-field movement goes only through KeyNextPressed and the mouse path,
        /// which keeps _ctrlgotfocus and the markers in step.
        /// </summary>
        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs in the preview phase, before the clicked control takes focus. The GotKeyboardFocus
        /// handler that follows can then tell a mouse-driven focus change from one made by
        /// KeyboardFocus.
        /// </summary>
        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            _focussource = eKeyboardFocusSource.ClickingMouse;
        }

        /// <summary>
        /// Same pattern for every field. On a mouse-driven focus change it calls MoveFocusToControl
        /// with this field, which commits or cancels the edit in the field still held in
        /// _ctrlgotfocus and moves the marker. It then resets the flag and records this field as
        /// current.
        /// </summary>
        private void PageNum_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Acts only when the event source is the IntegerUpDown itself, so other focus events
            // that reach this handler change nothing.
            if (e.Source is IntegerUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    // Must run before _ctrlgotfocus is overwritten below, because
                    // MoveFocusToControl reads it to find the field being left.
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageOne.Page, null);
                    // Resets the flag so that later programmatic Keyboard.Focus calls, which also
                    // raise this event, skip the MoveFocusToControl step.
                    _focussource = eKeyboardFocusSource.Programmatically;
                }

                _ctrlgotfocus = eChannelBCDSetupPageOne.Page;
                _elementgotfocus = PageNum;
            }
        }

        /// <summary>
        /// ComboBox variant of the focus pattern for the Default field. It acts only when the
        /// source is the ComboBox.
        /// </summary>
        private void DefaultValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageOne.Default, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }

                _ctrlgotfocus = eChannelBCDSetupPageOne.Default;
                _elementgotfocus = DefaultValue;
            }
        }

        /// <summary>
        /// ComboBox variant of the focus pattern for the TxSpeed field.
        /// </summary>
        private void TxSpeedValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageOne.TxSpeed, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }

                _ctrlgotfocus = eChannelBCDSetupPageOne.TxSpeed;
                _elementgotfocus = TxSpeedValue;
            }
        }

        /// <summary>
        /// ComboBox variant of the focus pattern for the RxSpeed field.
        /// </summary>
        private void RxSpeedValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageOne.RxSpeed, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }

                _ctrlgotfocus = eChannelBCDSetupPageOne.RxSpeed;
                _elementgotfocus = RxSpeedValue;
            }
        }

        /// <summary>
        /// IntegerUpDown variant of the focus pattern for the Gap field. A click here commits any
        /// pending typed entry in the field being left through MoveFocusToControl.
        /// </summary>
        private void GapValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is IntegerUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageOne.Gap, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }

                _ctrlgotfocus = eChannelBCDSetupPageOne.Gap;
                _elementgotfocus = GapValue;
            }
        }

        /// <summary>
        /// IntegerUpDown variant of the focus pattern for the DiffVLTG field.
        /// </summary>
        private void DiffVltgValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is IntegerUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageOne.DiffVLTG, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }

                _ctrlgotfocus = eChannelBCDSetupPageOne.DiffVLTG;
                _elementgotfocus = DiffVltgValue;
            }
        }

        /// <summary>
        /// IntegerUpDown variant of the focus pattern for the Bits field.
        /// </summary>
        private void BitsValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is IntegerUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageOne.Bits, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }

                _ctrlgotfocus = eChannelBCDSetupPageOne.Bits;
                _elementgotfocus = BitsValue;
            }
        }

        /// <summary>
        /// IntegerUpDown variant of the focus pattern for the TxClock field.
        /// </summary>
        private void TxClockValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is IntegerUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageOne.TxClock, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }

                _ctrlgotfocus = eChannelBCDSetupPageOne.TxClock;
                _elementgotfocus = TxClockValue;
            }
        }

        /// <summary>
        /// ComboBox variant of the focus pattern for the Channel field.
        /// </summary>
        private void ChannelValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eChannelBCDSetupPageOne.Channel, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }

                _ctrlgotfocus = eChannelBCDSetupPageOne.Channel;
                _elementgotfocus = ChannelValue;
            }
        }

        /// <summary>
        /// Makes a field current programmatically. _ctrlgotfocus is set first, so key handling
        /// follows the field even when its control is disabled. For an enabled control,
        /// Keyboard.Focus raises the matching GotKeyboardFocus handler, which updates
        /// _elementgotfocus; _focussource is Programmatically then, so that handler does not call
        /// MoveFocusToControl again.
        /// </summary>
        private void KeyboardFocus(eChannelBCDSetupPageOne element)
        {
            _ctrlgotfocus = element;

            switch (element)
            {
                case eChannelBCDSetupPageOne.Page:
                    // A disabled control cannot take keyboard focus and would raise no
                    // GotKeyboardFocus event. The element is therefore stored here by hand
                    // instead.
                    if (this.PageNum.IsEnabled)
                        Keyboard.Focus(this.PageNum);
                    else
                        _elementgotfocus = this.PageNum;
                    break;
                case eChannelBCDSetupPageOne.Channel:
                    if (this.ChannelValue.IsEnabled)
                        Keyboard.Focus(this.ChannelValue);
                    else
                        _elementgotfocus = this.ChannelValue;
                    break;
                case eChannelBCDSetupPageOne.Default:
                    if (this.DefaultValue.IsEnabled)
                        Keyboard.Focus(this.DefaultValue);
                    else
                        _elementgotfocus = this.DefaultValue;
                    break;
                case eChannelBCDSetupPageOne.TxSpeed:
                    if (this.TxSpeedValue.IsEnabled)
                        Keyboard.Focus(this.TxSpeedValue);
                    else
                        _elementgotfocus = this.TxSpeedValue;
                    break;
                case eChannelBCDSetupPageOne.RxSpeed:
                    if (this.RxSpeedValue.IsEnabled)
                        Keyboard.Focus(this.RxSpeedValue);
                    else
                        _elementgotfocus = this.RxSpeedValue;
                    break;
                case eChannelBCDSetupPageOne.Gap:
                    if (this.GapValue.IsEnabled)
                        Keyboard.Focus(this.GapValue);
                    else
                        _elementgotfocus = this.GapValue;
                    break;
                case eChannelBCDSetupPageOne.DiffVLTG:
                    if (this.DiffVltgValue.IsEnabled)
                        Keyboard.Focus(this.DiffVltgValue);
                    else
                        _elementgotfocus = this.DiffVltgValue;
                    break;
                case eChannelBCDSetupPageOne.Bits:
                    if (this.BitsValue.IsEnabled)
                        Keyboard.Focus(this.BitsValue);
                    else
                        _elementgotfocus = this.BitsValue;
                    break;
                case eChannelBCDSetupPageOne.TxClock:
                    if (this.TxClockValue.IsEnabled)
                        Keyboard.Focus(this.TxClockValue);
                    else
                        _elementgotfocus = this.TxClockValue;
                    break;

            }
        }

        /// <summary>
        /// Single entry point for key actions on this page. The action chooses the branch, and
        /// _ctrlgotfocus chooses the field. value is the key's digit for KeyNumericPressed and the
        /// target field enum for MoveFocusToControl; value1 is not read in this method.
        /// </summary>
        public void UpdateUIElement(eKeyBoardActions action, object value, object value1)
        {
            switch (action)
            {
                // Digit key. It always enters edit display for the current field and re-focuses
                // it. Only the four numeric fields store the digit, and only while their control
                // is enabled.
                case eKeyBoardActions.KeyNumericPressed:

                    // Shared out variable for the Decimal.TryParse calls in the numeric cases
                    // below.
                    decimal nums;
                    switch (this._ctrlgotfocus)
                    {
                        // Page, Channel, Default, TxSpeed and RxSpeed do not take typed digits. A
                        // digit only switches them to the text overlay and sets Editing; their
                        // values change through the clear key.
                        case eChannelBCDSetupPageOne.Page:
                            this.viewmodel.PageNumTextVisible = Visibility.Visible;
                            this.viewmodel.PageNumVisible = Visibility.Hidden;
                            this.viewmodel.Editing = true;
                            KeyboardFocus(eChannelBCDSetupPageOne.Page);
                            break;
                        case eChannelBCDSetupPageOne.Channel:
                            this.viewmodel.ChannelValueTextVisible = Visibility.Visible;
                            this.viewmodel.ChannelValueVisible = Visibility.Hidden;
                            this.viewmodel.Editing = true;
                            KeyboardFocus(eChannelBCDSetupPageOne.Channel);
                            break;
                        case eChannelBCDSetupPageOne.Default:
                            this.viewmodel.DefaultValueTextVisible = Visibility.Visible;
                            this.viewmodel.DefaultValueVisible = Visibility.Hidden;
                            this.viewmodel.Editing = true;
                            KeyboardFocus(eChannelBCDSetupPageOne.Default);
                            break;
                        case eChannelBCDSetupPageOne.TxSpeed:
                            this.viewmodel.TxSpeedValueTextVisible = Visibility.Visible;
                            this.viewmodel.TxSpeedValueVisible = Visibility.Hidden;
                            this.viewmodel.Editing = true;
                            KeyboardFocus(eChannelBCDSetupPageOne.TxSpeed);
                            break;
                        case eChannelBCDSetupPageOne.RxSpeed:
                            this.viewmodel.RxSpeedValueTextVisible = Visibility.Visible;
                            this.viewmodel.RxSpeedValueVisible = Visibility.Hidden;
                            this.viewmodel.Editing = true;
                            KeyboardFocus(eChannelBCDSetupPageOne.RxSpeed);
                            break;
                        // Gap takes typed digits only while its control is enabled. Otherwise the
                        // key just re-focuses the field.
                        case eChannelBCDSetupPageOne.Gap:
                            if (this.GapValue.IsEnabled)
                            {
                                // The first digit of an entry replaces the overlay text and starts
                                // editing. Later digits are appended while Editing stays true.
                                if (!this.viewmodel.Editing)
                                {
                                    this.viewmodel.GapValueVisible = Visibility.Hidden;
                                    this.viewmodel.GapValueTextVisible = Visibility.Visible;

                                    // A value that does not parse as a decimal gives empty text
                                    // rather than an exception. The parsed number is written back
                                    // through string interpolation, so "7" stays "7".
                                    this.viewmodel.GapValueText = Decimal.TryParse(value.ToString(), out nums) ? $"{nums}" : String.Empty;
                                    this.viewmodel.Editing = true;
                                }
                                else
                                {
                                    // Appends only while the text is shorter than three
                                    // characters. For example, the keys 1, 2, 5, 7 give "1" then
                                    // "12" then "125", and the 7 is dropped, so single-digit keys
                                    // keep the entry within Int16 range for the later conversion.
                                    this.viewmodel.GapValueText = this.viewmodel.GapValueText.Length < 3 ? this.viewmodel.GapValueText + (Decimal.TryParse(value.ToString(), out nums) ? $"{nums}" : String.Empty) : this.viewmodel.GapValueText;
                                }
                            }
                            KeyboardFocus(eChannelBCDSetupPageOne.Gap);
                            break;
                        // Same digit-entry rule as Gap, applied to the DiffVLTG text: the first
                        // digit replaces the text and later digits are appended up to three
                        // characters.
                        case eChannelBCDSetupPageOne.DiffVLTG:
                            if (this.DiffVltgValue.IsEnabled)
                            {
                                if (!this.viewmodel.Editing)
                                {
                                    this.viewmodel.DiffVltgValueVisible = Visibility.Hidden;
                                    this.viewmodel.DiffVltgValueTextVisible = Visibility.Visible;

                                    this.viewmodel.DiffVltgValueText = Decimal.TryParse(value.ToString(), out nums) ? $"{nums}" : String.Empty;
                                    this.viewmodel.Editing = true;
                                }
                                else
                                {
                                    this.viewmodel.DiffVltgValueText = this.viewmodel.DiffVltgValueText.Length < 3 ? this.viewmodel.DiffVltgValueText + (Decimal.TryParse(value.ToString(), out nums) ? $"{nums}" : String.Empty) : this.viewmodel.DiffVltgValueText;
                                }
                            }
                            KeyboardFocus(eChannelBCDSetupPageOne.DiffVLTG);
                            break;
                        // Same digit-entry rule as Gap, applied to the Bits text.
                        case eChannelBCDSetupPageOne.Bits:
                            if (this.BitsValue.IsEnabled)
                            {
                                if (!this.viewmodel.Editing)
                                {
                                    this.viewmodel.BitsValueVisible = Visibility.Hidden;
                                    this.viewmodel.BitsValueTextVisible = Visibility.Visible;

                                    this.viewmodel.BitsValueText = Decimal.TryParse(value.ToString(), out nums) ? $"{nums}" : String.Empty;
                                    this.viewmodel.Editing = true;
                                }
                                else
                                {
                                    this.viewmodel.BitsValueText = this.viewmodel.BitsValueText.Length < 3 ? this.viewmodel.BitsValueText + (Decimal.TryParse(value.ToString(), out nums) ? $"{nums}" : String.Empty) : this.viewmodel.BitsValueText;
                                }
                            }
                            KeyboardFocus(eChannelBCDSetupPageOne.Bits);
                            break;
                        // Same digit-entry rule as Gap, applied to the TxClock text.
                        case eChannelBCDSetupPageOne.TxClock:
                            if (this.TxClockValue.IsEnabled)
                            {
                                if (!this.viewmodel.Editing)
                                {
                                    this.viewmodel.TxClockValueVisible = Visibility.Hidden;
                                    this.viewmodel.TxClockValueTextVisible = Visibility.Visible;
                                    this.viewmodel.TxClockValueText = Decimal.TryParse(value.ToString(), out nums) ? $"{nums}" : String.Empty;
                                    this.viewmodel.Editing = true;
                                }
                                else
                                {
                                    this.viewmodel.TxClockValueText = this.viewmodel.TxClockValueText.Length < 3 ? this.viewmodel.TxClockValueText + (Decimal.TryParse(value.ToString(), out nums) ? $"{nums}" : String.Empty) : this.viewmodel.TxClockValueText;
                                }
                            }
                            KeyboardFocus(eChannelBCDSetupPageOne.TxClock);
                            break;

                        default:
                            break;

                    }
                    break;

                // Next key. It commits any pending entry in the current field, hides its marker
                // and moves to the next field in a fixed cycle: Page, Channel, TxSpeed, Gap, Bits,
                // Default, RxSpeed, DiffVLTG, TxClock, then back to Page. The target field is
                // always reset to its control view with the overlay hidden.
                case eKeyBoardActions.KeyNextPressed:
                    switch (this._ctrlgotfocus)
                    {
                        // For the page number and the list fields, ending an edit only restores
                        // the control view. Their values were already written to the view model by
                        // the clear key.
                        case eChannelBCDSetupPageOne.Page:
                            if (this.viewmodel.Editing)
                            {
                                this.viewmodel.PageNumVisible = Visibility.Visible;
                                this.viewmodel.PageNumTextVisible = Visibility.Hidden;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.PageNumImageVisible = Visibility.Hidden;
                            this.viewmodel.ChannelValueImageVisible = Visibility.Visible;
                            this.viewmodel.ChannelValueVisible = Visibility.Visible;
                            this.viewmodel.ChannelValueTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelBCDSetupPageOne.Channel);
                            break;
                        case eChannelBCDSetupPageOne.Channel:
                            if (this.viewmodel.Editing)
                            {
                                this.viewmodel.ChannelValueVisible = Visibility.Visible;
                                this.viewmodel.ChannelValueTextVisible = Visibility.Hidden;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.ChannelValueImageVisible = Visibility.Hidden;
                            this.viewmodel.TxSpeedValueImageVisible = Visibility.Visible;
                            this.viewmodel.TxSpeedValueVisible = Visibility.Visible;
                            this.viewmodel.TxSpeedValueTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelBCDSetupPageOne.TxSpeed);
                            break;
                        case eChannelBCDSetupPageOne.TxSpeed:
                            if (this.viewmodel.Editing)
                            {
                                this.viewmodel.TxSpeedValueVisible = Visibility.Visible;
                                this.viewmodel.TxSpeedValueTextVisible = Visibility.Hidden;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.TxSpeedValueImageVisible = Visibility.Hidden;
                            this.viewmodel.GapValueImageVisible = Visibility.Visible;
                            this.viewmodel.GapValueVisible = Visibility.Visible;
                            this.viewmodel.GapValueTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelBCDSetupPageOne.Gap);
                            break;
                        // Gap is the first numeric field in the cycle. Its typed text must be
                        // turned back into a number before the control view is restored.
                        case eChannelBCDSetupPageOne.Gap:
                            if (this.viewmodel.Editing)
                            {
                                this.viewmodel.GapValueVisible = Visibility.Visible;
                                this.viewmodel.GapValueTextVisible = Visibility.Hidden;

                                // Empty text, for example after the clear key, falls back to the
                                // control's Minimum. Otherwise the overlay text is converted to
                                // Int16.
                                Int16 _gap = (this.viewmodel.GapValueText.Length > 0) ? Convert.ToInt16(this.viewmodel.GapValueText) : (Int16)this.GapValue.Minimum.Value;
                                // A value that fails the range test is replaced by Maximum when it
                                // is at or above Minimum, and by Minimum when it is below. The
                                // result goes to the view model, not to the control.
                                this.viewmodel.Gap = Enumerable.Range(this.GapValue.Minimum.Value, this.GapValue.Maximum.Value).Contains(_gap) ? _gap : (_gap >= this.GapValue.Minimum.Value) ? this.GapValue.Maximum.Value : this.GapValue.Minimum.Value;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.GapValueImageVisible = Visibility.Hidden;
                            this.viewmodel.BitsValueImageVisible = Visibility.Visible;
                            this.viewmodel.BitsValueVisible = Visibility.Visible;
                            this.viewmodel.BitsValueTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelBCDSetupPageOne.Bits);
                            break;
                        // Bits is committed the same way as Gap: empty text means Minimum, and an
                        // out-of-range value falls back to Maximum or Minimum.
                        case eChannelBCDSetupPageOne.Bits:
                            if (this.viewmodel.Editing)
                            {
                                this.viewmodel.BitsValueVisible = Visibility.Visible;
                                this.viewmodel.BitsValueTextVisible = Visibility.Hidden;

                                Int16 _bits = (viewmodel.BitsValueText.Length > 0) ? Convert.ToInt16(this.viewmodel.BitsValueText) : (Int16)this.BitsValue.Minimum.Value;
                                this.viewmodel.Bits = Enumerable.Range(this.BitsValue.Minimum.Value, this.BitsValue.Maximum.Value).Contains(_bits) ? _bits : (_bits >= this.BitsValue.Minimum.Value) ? this.BitsValue.Maximum.Value : this.BitsValue.Minimum.Value;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.BitsValueImageVisible = Visibility.Hidden;
                            this.viewmodel.DefaultValueImageVisible = Visibility.Visible;
                            this.viewmodel.DefaultValueVisible = Visibility.Visible;
                            this.viewmodel.DefaultValueTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelBCDSetupPageOne.Default);
                            break;
                        // Default is a list field, so only the display is restored before moving
                        // on to RxSpeed.
                        case eChannelBCDSetupPageOne.Default:
                            if (this.viewmodel.Editing)
                            {
                                this.viewmodel.DefaultValueVisible = Visibility.Visible;
                                this.viewmodel.DefaultValueTextVisible = Visibility.Hidden;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.DefaultValueImageVisible = Visibility.Hidden;
                            this.viewmodel.RxSpeedValueImageVisible = Visibility.Visible;
                            this.viewmodel.RxSpeedValueVisible = Visibility.Visible;
                            this.viewmodel.RxSpeedValueTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelBCDSetupPageOne.RxSpeed);
                            break;
                        case eChannelBCDSetupPageOne.RxSpeed:
                            if (this.viewmodel.Editing)
                            {
                                this.viewmodel.RxSpeedValueVisible = Visibility.Visible;
                                this.viewmodel.RxSpeedValueTextVisible = Visibility.Hidden;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.RxSpeedValueImageVisible = Visibility.Hidden;
                            this.viewmodel.DiffVltgValueImageVisible = Visibility.Visible;
                            this.viewmodel.DiffVltgValueVisible = Visibility.Visible;
                            this.viewmodel.DiffVltgValueTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelBCDSetupPageOne.DiffVLTG);
                            break;
                        // DiffVLTG is committed like Gap before the cycle moves on to TxClock.
                        case eChannelBCDSetupPageOne.DiffVLTG:
                            if (this.viewmodel.Editing)
                            {
                                this.viewmodel.DiffVltgValueVisible = Visibility.Visible;
                                this.viewmodel.DiffVltgValueTextVisible = Visibility.Hidden;
                                Int16 _diffv = (this.viewmodel.DiffVltgValueText.Length > 0) ? Convert.ToInt16(this.viewmodel.DiffVltgValueText) : (Int16)this.DiffVltgValue.Minimum.Value;
                                this.viewmodel.DiffVLTG = Enumerable.Range(this.DiffVltgValue.Minimum.Value, this.DiffVltgValue.Maximum.Value).Contains(_diffv) ? _diffv : (_diffv >= this.DiffVltgValue.Minimum.Value) ? this.DiffVltgValue.Maximum.Value : this.DiffVltgValue.Minimum.Value;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.DiffVltgValueImageVisible = Visibility.Hidden;
                            this.viewmodel.TxClockValueImageVisible = Visibility.Visible;
                            this.viewmodel.TxClockValueVisible = Visibility.Visible;
                            this.viewmodel.TxClockValueTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelBCDSetupPageOne.TxClock);
                            break;
                        // TxClock is the last field in the cycle, so Next wraps back to the
                        // page-number field.
                        case eChannelBCDSetupPageOne.TxClock:
                            if (this.viewmodel.Editing)
                            {
                                this.viewmodel.TxClockValueVisible = Visibility.Visible;
                                this.viewmodel.TxClockValueTextVisible = Visibility.Hidden;

                                Int16 _txclock = (this.viewmodel.TxClockValueText.Length > 0) ? Convert.ToInt16(this.viewmodel.TxClockValueText) : (Int16)this.TxClockValue.Minimum.Value;
                                // Keeps values inside Minimum to Maximum inclusive. For example,
                                // with Minimum 1 and Maximum 50, text "75" gives 50, "0" gives 1,
                                // and empty text gives 1.
                                this.viewmodel.TxClock = (_txclock >= this.TxClockValue.Minimum.Value && _txclock <= this.TxClockValue.Maximum.Value) ? _txclock : (_txclock >= this.TxClockValue.Minimum.Value) ? this.TxClockValue.Maximum.Value : this.TxClockValue.Minimum.Value;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.TxClockValueImageVisible = Visibility.Hidden;
                            this.viewmodel.PageNumImageVisible = Visibility.Visible;
                            this.viewmodel.PageNumVisible = Visibility.Visible;
                            this.viewmodel.PageNumTextVisible = Visibility.Hidden;
                            KeyboardFocus(eChannelBCDSetupPageOne.Page);
                            break;
                        default:
                            break;
                    }
                    break;

                // Enter key. It commits the current field like Next does but stays on the same
                // field and re-focuses it. On the page-number field it can also open page two.
                case eKeyBoardActions.KeyEnterPressed:

                    switch (this._ctrlgotfocus)
                    {
                        case eChannelBCDSetupPageOne.Page:
                            if (this.viewmodel.Editing)
                            {
                                this.viewmodel.PageNumVisible = Visibility.Visible;
                                this.viewmodel.PageNumTextVisible = Visibility.Hidden;
                                this.viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelBCDSetupPageOne.Page);

                            // Only Page 2 navigates. Any other value leaves the page where it is,
                            // with the edit already closed.
                            switch (this.viewmodel.Page)
                            {
                                case 2:

                                    // Creates the second page once and keeps it, so later Enter
                                    // presses and the BackingUp check in Page_Loaded all work with
                                    // the same instance.
                                    if (_channelbcdsetuppagetwoview == null)
                                    {
                                        _channelbcdsetuppagetwoview = new VTChannelBCDSetupPageTwoView();
                                    }

                                    this.NavigationService.Navigate(_channelbcdsetuppagetwoview);
                                    break;
                                default:
                                    break;
                            }
                            break;

                        // Channel only re-focuses here. The Editing flag and overlay are left
                        // unchanged by Enter.
                        case eChannelBCDSetupPageOne.Channel:
                            KeyboardFocus(eChannelBCDSetupPageOne.Channel);
                            break;
                        case eChannelBCDSetupPageOne.Default:
                            if (this.viewmodel.Editing)
                            {
                                this.viewmodel.DefaultValueVisible = Visibility.Visible;
                                this.viewmodel.DefaultValueTextVisible = Visibility.Hidden;
                                this.viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelBCDSetupPageOne.Default);
                            break;
                        case eChannelBCDSetupPageOne.TxSpeed:
                            if (this.viewmodel.Editing)
                            {
                                this.viewmodel.TxSpeedValueVisible = Visibility.Visible;
                                this.viewmodel.TxSpeedValueTextVisible = Visibility.Hidden;
                                this.viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelBCDSetupPageOne.TxSpeed);
                            break;
                        case eChannelBCDSetupPageOne.RxSpeed:
                            if (this.viewmodel.Editing)
                            {
                                this.viewmodel.RxSpeedValueVisible = Visibility.Visible;
                                this.viewmodel.RxSpeedValueTextVisible = Visibility.Hidden;
                                this.viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelBCDSetupPageOne.RxSpeed);
                            break;
                        // Gap commit with an inclusive bounds check. For example, if Minimum were
                        // 0 and Maximum 15, text "20" is above 15 but not below 0, so Gap becomes
                        // 15.
                        case eChannelBCDSetupPageOne.Gap:
                            if (this.viewmodel.Editing)
                            {
                                this.viewmodel.GapValueVisible = Visibility.Visible;
                                this.viewmodel.GapValueTextVisible = Visibility.Hidden;

                                Int16 _gap = (this.viewmodel.GapValueText.Length > 0) ? Convert.ToInt16(this.viewmodel.GapValueText) : (Int16)this.GapValue.Minimum.Value;
                                this.viewmodel.Gap = (_gap >= this.GapValue.Minimum.Value && _gap <= this.GapValue.Maximum.Value) ? _gap : (_gap >= this.GapValue.Minimum.Value) ? this.GapValue.Maximum.Value : this.GapValue.Minimum.Value;
                                this.viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelBCDSetupPageOne.Gap);
                            break;
                        case eChannelBCDSetupPageOne.DiffVLTG:
                            if (this.viewmodel.Editing)
                            {
                                this.viewmodel.DiffVltgValueVisible = Visibility.Visible;
                                this.viewmodel.DiffVltgValueTextVisible = Visibility.Hidden;
                                Int16 _diffv = (this.viewmodel.DiffVltgValueText.Length > 0) ? Convert.ToInt16(this.viewmodel.DiffVltgValueText) : (Int16)this.DiffVltgValue.Minimum.Value;
                                this.viewmodel.DiffVLTG = (_diffv >= this.DiffVltgValue.Minimum.Value && _diffv <= this.DiffVltgValue.Maximum.Value) ? _diffv : (_diffv >= this.DiffVltgValue.Minimum.Value) ? this.DiffVltgValue.Maximum.Value : this.DiffVltgValue.Minimum.Value;
                                this.viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelBCDSetupPageOne.DiffVLTG);
                            break;
                        case eChannelBCDSetupPageOne.Bits:
                            if (this.viewmodel.Editing)
                            {
                                this.viewmodel.BitsValueVisible = Visibility.Visible;
                                this.viewmodel.BitsValueTextVisible = Visibility.Hidden;

                                Int16 _bits = (viewmodel.BitsValueText.Length > 0) ? Convert.ToInt16(this.viewmodel.BitsValueText) : (Int16)this.BitsValue.Minimum.Value;
                                this.viewmodel.Bits = (_bits >= this.BitsValue.Minimum.Value && _bits <= this.BitsValue.Maximum.Value) ? _bits : (_bits >= this.BitsValue.Minimum.Value) ? this.BitsValue.Maximum.Value : this.BitsValue.Minimum.Value;
                                this.viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelBCDSetupPageOne.Bits);
                            break;
                        case eChannelBCDSetupPageOne.TxClock:
                            if (this.viewmodel.Editing)
                            {
                                this.viewmodel.TxClockValueVisible = Visibility.Visible;
                                this.viewmodel.TxClockValueTextVisible = Visibility.Hidden;

                                Int16 _txclock = (this.viewmodel.TxClockValueText.Length > 0) ? Convert.ToInt16(this.viewmodel.TxClockValueText) : (Int16)this.TxClockValue.Minimum.Value;
                                this.viewmodel.TxClock = (_txclock >= this.TxClockValue.Minimum.Value && _txclock <= this.TxClockValue.Maximum.Value) ? _txclock : (_txclock >= this.TxClockValue.Minimum.Value) ? this.TxClockValue.Maximum.Value : this.TxClockValue.Minimum.Value;
                                this.viewmodel.Editing = false;
                            }
                            KeyboardFocus(eChannelBCDSetupPageOne.TxClock);
                            break;
                        default:
                            break;
                    }
                    break;


                // Exit key. It leaves the page through the navigation journal without committing a
                // pending typed entry.
                case eKeyBoardActions.KeyExitPressed:
                    NavigationService.GoBack();
                    break;
                // Clear key. It has two meanings: the page number and the list fields step to
                // their next value and wrap around, while the four numeric fields have their typed
                // text emptied.
                case eKeyBoardActions.KeyCLRPressed:

                    switch (this._ctrlgotfocus)
                    {
                        case eChannelBCDSetupPageOne.Page:
                            if (this.viewmodel.Editing == false)
                            {
                                this.viewmodel.PageNumVisible = Visibility.Hidden;
                                this.viewmodel.PageNumTextVisible = Visibility.Visible;
                                this.viewmodel.Editing = true;
                            }
                            // Steps the page number and wraps past Maximum to Minimum. For
                            // example, with Minimum 1 and Maximum 2, Page 2 becomes 1 and Page 1
                            // becomes 2. The overlay text mirrors the new number.
                            this.viewmodel.Page = (this.viewmodel.Page + 1) > PageNum.Maximum ? (Int32)PageNum.Minimum : this.viewmodel.Page + 1;
                            this.viewmodel.PageNumText = $"{this.viewmodel.Page}";
                            break;

                        case eChannelBCDSetupPageOne.Channel:
                            if (this.viewmodel.Editing == false)
                            {
                                this.viewmodel.ChannelValueVisible = Visibility.Hidden;
                                this.viewmodel.ChannelValueTextVisible = Visibility.Visible;
                                this.viewmodel.Editing = true;
                            }
                            // Steps the selected index and wraps to 0 after the last item. For
                            // example, with 3 items, index 2 becomes 0.
                            this.viewmodel.Channel = (this.viewmodel.Channel + 1) >= this.ChannelValue.Items.Count ? 0 : this.viewmodel.Channel + 1;
                            // Shows the chosen item's content in the overlay. This cast requires
                            // the ComboBox items to be ContentControl instances, such as
                            // ComboBoxItem.
                            this.viewmodel.ChannelValueText = ((ContentControl)ChannelValue.Items[this.viewmodel.Channel]).Content.ToString();
                            break;

                        case eChannelBCDSetupPageOne.Default:
                            if (this.viewmodel.Editing == false)
                            {
                                this.viewmodel.DefaultValueVisible = Visibility.Hidden;
                                this.viewmodel.DefaultValueTextVisible = Visibility.Visible;
                                this.viewmodel.Editing = true;
                            }
                            // Same stepping rule as Channel, applied to the Default selection
                            // index.
                            this.viewmodel.Default = (this.viewmodel.Default + 1) >= this.DefaultValue.Items.Count ? 0 : this.viewmodel.Default + 1;
                            this.viewmodel.DefaultValueText = ((ContentControl)this.DefaultValue.Items[this.viewmodel.Default]).Content.ToString();
                            break;

                        case eChannelBCDSetupPageOne.TxSpeed:
                            if (this.viewmodel.Editing == false)
                            {
                                this.viewmodel.TxSpeedValueVisible = Visibility.Hidden;
                                this.viewmodel.TxSpeedValueTextVisible = Visibility.Visible;
                                this.viewmodel.Editing = true;
                            }
                            // Same stepping rule as Channel, applied to the TxSpeed selection
                            // index.
                            this.viewmodel.TxSpeed = (this.viewmodel.TxSpeed + 1) >= this.TxSpeedValue.Items.Count ? 0 : this.viewmodel.TxSpeed + 1;
                            this.viewmodel.TxSpeedValueText = ((ContentControl)this.TxSpeedValue.Items[this.viewmodel.TxSpeed]).Content.ToString();
                            break;
                        case eChannelBCDSetupPageOne.RxSpeed:
                            if (this.viewmodel.Editing == false)
                            {
                                this.viewmodel.RxSpeedValueVisible = Visibility.Hidden;
                                this.viewmodel.RxSpeedValueTextVisible = Visibility.Visible;
                                this.viewmodel.Editing = true;
                            }
                            // Same stepping rule as Channel, applied to the RxSpeed selection
                            // index.
                            this.viewmodel.RxSpeed = (this.viewmodel.RxSpeed + 1) >= this.RxSpeedValue.Items.Count ? 0 : this.viewmodel.RxSpeed + 1;
                            this.viewmodel.RxSpeedValueText = ((ContentControl)this.RxSpeedValue.Items[this.viewmodel.RxSpeed]).Content.ToString();
                            break;
                        // Clearing a numeric field starts an edit with empty text. If it is
                        // committed without new digits, the value becomes the control's Minimum.
                        case eChannelBCDSetupPageOne.Gap:
                            if (this.GapValue.IsEnabled)
                            {
                                if (this.viewmodel.Editing == false)
                                {
                                    this.viewmodel.GapValueVisible = Visibility.Hidden;
                                    this.viewmodel.GapValueTextVisible = Visibility.Visible;
                                    this.viewmodel.Editing = true;
                                }
                                // Runs on every clear press, even when an edit is already in
                                // progress, so it discards any digits typed so far.
                                this.viewmodel.GapValueText = String.Empty;
                            }
                            break;
                        // Same clear rule as Gap, applied to DiffVLTG while its control is
                        // enabled.
                        case eChannelBCDSetupPageOne.DiffVLTG:
                            if (this.DiffVltgValue.IsEnabled)
                            {
                                if (this.viewmodel.Editing == false)
                                {
                                    this.viewmodel.DiffVltgValueVisible = Visibility.Hidden;
                                    this.viewmodel.DiffVltgValueTextVisible = Visibility.Visible;
                                    this.viewmodel.Editing = true;
                                }
                                this.viewmodel.DiffVltgValueText = String.Empty;
                            }
                            break;
                        // Same clear rule as Gap, applied to Bits while its control is enabled.
                        case eChannelBCDSetupPageOne.Bits:
                            if (this.BitsValue.IsEnabled)
                            {
                                if (this.viewmodel.Editing == false)
                                {
                                    this.viewmodel.BitsValueVisible = Visibility.Hidden;
                                    this.viewmodel.BitsValueTextVisible = Visibility.Visible;
                                    this.viewmodel.Editing = true;
                                }
                                this.viewmodel.BitsValueText = String.Empty;
                            }
                            break;
                        // Same clear rule as Gap, applied to TxClock while its control is enabled.
                        case eChannelBCDSetupPageOne.TxClock:
                            if (this.TxClockValue.IsEnabled)
                            {
                                if (this.viewmodel.Editing == false)
                                {
                                    this.viewmodel.TxClockValueVisible = Visibility.Hidden;
                                    this.viewmodel.TxClockValueTextVisible = Visibility.Visible;
                                    this.viewmodel.Editing = true;
                                }
                                this.viewmodel.TxClockValueText = String.Empty;
                            }
                            break;

                        default:
                            break;
                    }
                    break;
                // Mouse-driven field change, called by the GotKeyboardFocus handlers. It runs in
                // two phases: first it closes the field still held in _ctrlgotfocus, then it marks
                // the field passed in value. It does not update _ctrlgotfocus itself, because the
                // calling handler does that next.
                case eKeyBoardActions.MoveFocusToControl:
                    // Phase one: a pending entry in the old field is ended, and numeric fields are
                    // committed with the same inclusive bounds check as Enter. The old field's
                    // marker is then hidden.
                    switch (this._ctrlgotfocus)
                    {
                        case eChannelBCDSetupPageOne.Page:
                            if (this.viewmodel.Editing == true)
                            {
                                this.viewmodel.PageNumVisible = Visibility.Visible;
                                this.viewmodel.PageNumTextVisible = Visibility.Hidden;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.PageNumImageVisible = Visibility.Hidden;
                            break;
                        case eChannelBCDSetupPageOne.Channel:
                            if (this.viewmodel.Editing == true)
                            {
                                this.viewmodel.ChannelValueVisible = Visibility.Visible;
                                this.viewmodel.ChannelValueTextVisible = Visibility.Hidden;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.ChannelValueImageVisible = Visibility.Hidden;
                            break;
                        case eChannelBCDSetupPageOne.Default:
                            if (this.viewmodel.Editing == true)
                            {
                                this.viewmodel.DefaultValueVisible = Visibility.Visible;
                                this.viewmodel.DefaultValueTextVisible = Visibility.Hidden;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.DefaultValueImageVisible = Visibility.Hidden;
                            break;
                        case eChannelBCDSetupPageOne.TxSpeed:
                            if (this.viewmodel.Editing == true)
                            {
                                this.viewmodel.TxSpeedValueVisible = Visibility.Visible;
                                this.viewmodel.TxSpeedValueTextVisible = Visibility.Hidden;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.TxSpeedValueImageVisible = Visibility.Hidden;
                            break;
                        case eChannelBCDSetupPageOne.RxSpeed:
                            if (this.viewmodel.Editing == true)
                            {
                                this.viewmodel.RxSpeedValueVisible = Visibility.Visible;
                                this.viewmodel.RxSpeedValueTextVisible = Visibility.Hidden;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.RxSpeedValueImageVisible = Visibility.Hidden;
                            break;
                        case eChannelBCDSetupPageOne.Gap:
                            if (this.viewmodel.Editing == true)
                            {
                                this.viewmodel.GapValueVisible = Visibility.Visible;
                                this.viewmodel.GapValueTextVisible = Visibility.Hidden;

                                // Empty Gap text commits as the control's Minimum, so clearing and
                                // then clicking away sets the minimum value.
                                Int16 _gap = (this.viewmodel.GapValueText.Length > 0) ? Convert.ToInt16(this.viewmodel.GapValueText) : (Int16)this.GapValue.Minimum.Value;
                                // Out-of-range Gap values fall back to Maximum when at or above
                                // Minimum, and to Minimum when below.
                                this.viewmodel.Gap = (_gap >= this.GapValue.Minimum.Value && _gap <= this.GapValue.Maximum.Value) ? _gap : (_gap >= this.GapValue.Minimum.Value) ? this.GapValue.Maximum.Value : this.GapValue.Minimum.Value;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.GapValueImageVisible = Visibility.Hidden;
                            break;
                        case eChannelBCDSetupPageOne.DiffVLTG:
                            if (this.viewmodel.Editing == true)
                            {
                                this.viewmodel.DiffVltgValueVisible = Visibility.Visible;
                                this.viewmodel.DiffVltgValueTextVisible = Visibility.Hidden;
                                Int16 _diffv = (this.viewmodel.DiffVltgValueText.Length > 0) ? Convert.ToInt16(this.viewmodel.DiffVltgValueText) : (Int16)this.DiffVltgValue.Minimum.Value;
                                this.viewmodel.DiffVLTG = (_diffv >= this.DiffVltgValue.Minimum.Value && _diffv <= this.DiffVltgValue.Maximum.Value) ? _diffv : (_diffv >= this.DiffVltgValue.Minimum.Value) ? this.DiffVltgValue.Maximum.Value : this.DiffVltgValue.Minimum.Value;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.DiffVltgValueImageVisible = Visibility.Hidden;
                            break;
                        case eChannelBCDSetupPageOne.Bits:
                            if (this.viewmodel.Editing == true)
                            {
                                this.viewmodel.BitsValueVisible = Visibility.Visible;
                                this.viewmodel.BitsValueTextVisible = Visibility.Hidden;

                                Int16 _bits = (viewmodel.BitsValueText.Length > 0) ? Convert.ToInt16(this.viewmodel.BitsValueText) : (Int16)this.BitsValue.Minimum.Value;
                                this.viewmodel.Bits = (_bits >= this.BitsValue.Minimum.Value && _bits <= this.BitsValue.Maximum.Value) ? _bits : (_bits >= this.BitsValue.Minimum.Value) ? this.BitsValue.Maximum.Value : this.BitsValue.Minimum.Value;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.BitsValueImageVisible = Visibility.Hidden;
                            break;
                        case eChannelBCDSetupPageOne.TxClock:
                            if (this.viewmodel.Editing == true)
                            {
                                this.viewmodel.TxClockValueVisible = Visibility.Visible;
                                this.viewmodel.TxClockValueTextVisible = Visibility.Hidden;

                                Int16 _txclock = (this.viewmodel.TxClockValueText.Length > 0) ? Convert.ToInt16(this.viewmodel.TxClockValueText) : (Int16)this.TxClockValue.Minimum.Value;
                                this.viewmodel.TxClock = (_txclock >= this.TxClockValue.Minimum.Value && _txclock <= this.TxClockValue.Maximum.Value) ? _txclock : (_txclock >= this.TxClockValue.Minimum.Value) ? this.TxClockValue.Maximum.Value : this.TxClockValue.Minimum.Value;
                                this.viewmodel.Editing = false;
                            }
                            this.viewmodel.TxClockValueImageVisible = Visibility.Hidden;
                            break;

                        default:
                            break;
                    }
                    // Phase two: value must be a boxed eChannelBCDSetupPageOne, or this cast
                    // throws. The target gets its marker and control view, and its overlay is
                    // hidden.
                    switch ((eChannelBCDSetupPageOne)value)
                    {
                        // The target is always shown in control view, with no edit in progress,
                        // because phase one has just cleared the shared Editing flag.
                        case eChannelBCDSetupPageOne.Page:
                            this.viewmodel.PageNumImageVisible = Visibility.Visible;
                            this.viewmodel.PageNumVisible = Visibility.Visible;
                            this.viewmodel.PageNumTextVisible = Visibility.Hidden;
                            break;
                        case eChannelBCDSetupPageOne.Channel:
                            this.viewmodel.ChannelValueImageVisible = Visibility.Visible;
                            this.viewmodel.ChannelValueVisible = Visibility.Visible;
                            this.viewmodel.ChannelValueTextVisible = Visibility.Hidden;
                            break;
                        case eChannelBCDSetupPageOne.Default:
                            this.viewmodel.DefaultValueImageVisible = Visibility.Visible;
                            this.viewmodel.DefaultValueVisible = Visibility.Visible;
                            this.viewmodel.DefaultValueTextVisible = Visibility.Hidden;
                            break;
                        case eChannelBCDSetupPageOne.TxSpeed:
                            this.viewmodel.TxSpeedValueImageVisible = Visibility.Visible;
                            this.viewmodel.TxSpeedValueVisible = Visibility.Visible;
                            this.viewmodel.TxSpeedValueTextVisible = Visibility.Hidden;
                            break;
                        case eChannelBCDSetupPageOne.RxSpeed:
                            this.viewmodel.RxSpeedValueImageVisible = Visibility.Visible;
                            this.viewmodel.RxSpeedValueVisible = Visibility.Visible;
                            this.viewmodel.RxSpeedValueTextVisible = Visibility.Hidden;
                            break;
                        case eChannelBCDSetupPageOne.Gap:
                            this.viewmodel.GapValueImageVisible = Visibility.Visible;
                            this.viewmodel.GapValueVisible = Visibility.Visible;
                            this.viewmodel.GapValueTextVisible = Visibility.Hidden;
                            break;
                        case eChannelBCDSetupPageOne.DiffVLTG:
                            this.viewmodel.DiffVltgValueImageVisible = Visibility.Visible;
                            this.viewmodel.DiffVltgValueVisible = Visibility.Visible;
                            this.viewmodel.DiffVltgValueTextVisible = Visibility.Hidden;
                            break;
                        case eChannelBCDSetupPageOne.Bits:
                            this.viewmodel.BitsValueImageVisible = Visibility.Visible;
                            this.viewmodel.BitsValueVisible = Visibility.Visible;
                            this.viewmodel.BitsValueTextVisible = Visibility.Hidden;
                            break;
                        case eChannelBCDSetupPageOne.TxClock:

                            this.viewmodel.TxClockValueImageVisible = Visibility.Visible;
                            this.viewmodel.TxClockValueVisible = Visibility.Visible;
                            this.viewmodel.TxClockValueTextVisible = Visibility.Hidden;
                            break;
                        default:
                            break;
                    }
                    break;

                default:
                    break;
            }
        }
    }
}
