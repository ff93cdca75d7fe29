/*
 * Runs a page of three octal entry fields, ACKNAKLabel, LabelReqACKNAK and RemoveACKNAKLabel,
 * driven by keypad actions passed to UpdateUIElement rather than by the Tab key. Each field has a
 * display element, an entry-text element and an indicator image, all switched through visibility
 * properties on the view model. The view model's single Editing flag marks that the field named in
 * _ctrlgotfocus is being typed into. Digits collect in the entry text; Next, Enter, or a click
 * that leads to MoveFocusToControl commits that text into the field's value, capped at "377". The
 * focus handlers and KeyboardFocus keep _ctrlgotfocus and _elementgotfocus on the current field,
 * and a view-model change handler may rewrite LabelReqACKNAK while a device is connected.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using arinc429.ViewModels.VT429;
using arinc429.Helpers;
using static System.Windows.Input.KeyboardNavigation;

namespace arinc429.Views.VT429
{
    /// <summary>
    /// Interaction logic for VTIMMResponseModeView.xaml
    /// </summary>
    public partial class VTIMMResponseModeView : Page
    {
        /// <summary>
        /// The text box last known to hold focus, or meant to hold it. KeyboardFocus sets it
        /// directly when the target box is disabled and cannot take focus.
        /// </summary>
        private UIElement _elementgotfocus = null;
        /// <summary>
        /// The field that keypad actions apply to. UpdateUIElement switches on it to choose which
        /// field to edit or commit, so it must name the field that the Editing flag refers to.
        /// </summary>
        private eIMMResponseModeProperties _ctrlgotfocus = eIMMResponseModeProperties.ACKNAKLabel;
        private VTIMMResponseModeViewModel viewmodel = new VTIMMResponseModeViewModel();
        /// <summary>
        /// Set to ClickingMouse by any mouse press in the grid. The GotKeyboardFocus handlers read
        /// it to tell a click-driven focus change from one made by KeyboardFocus, then reset it to
        /// Programmatically once they have acted on it.
        /// </summary>
        private eKeyboardFocusSource _focussource = eKeyboardFocusSource.Programmatically;

        public VTIMMResponseModeView()
        {
            InitializeComponent();
            // The view model is the page's DataContext. Subscribing here makes
            // HandlePropertyChanged see every change the view model reports, including changes
            // this page makes itself.
            this.DataContext = viewmodel;
            viewmodel.PropertyChanged += HandlePropertyChanged;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The page starts on the first field: its indicator is shown, its box is focused, and
            // the tracking fields point at it, so the first keypad action edits ACKNAKLabel.
            viewmodel.ACKNAKLabelValueImageVisible = Visibility.Visible;

            Keyboard.Focus(ACKNAKLabelValue);
            _elementgotfocus = ACKNAKLabelValue;
            _ctrlgotfocus = eIMMResponseModeProperties.ACKNAKLabel;
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Tracking returns to the first field and all three indicators are hidden, so a later
            // Page_Loaded starts with only the first indicator showing.
            _ctrlgotfocus = eIMMResponseModeProperties.ACKNAKLabel;
            _elementgotfocus = ACKNAKLabelValue;
            viewmodel.ACKNAKLabelValueImageVisible = Visibility.Hidden;
            viewmodel.LabelReqACKNAKValueImageVisible = Visibility.Hidden;
            viewmodel.RemoveACKNAKLabelValueImageVisible = Visibility.Hidden;
        }

        void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The rewrite below applies only while a BLE or serial device reports a connection.
            // Otherwise, changes pass through untouched.
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                // Only property names that match a member of eIMMResponseModeProperties get past
                // this test. Visibility and text properties are filtered out before Enum.Parse,
                // which throws on an unknown name.
                if (Enum.IsDefined(typeof(eIMMResponseModeProperties), e.PropertyName))
                {
                    var val = Enum.Parse(typeof(eIMMResponseModeProperties), e.PropertyName);
                    if (val is eIMMResponseModeProperties && (eIMMResponseModeProperties)val == eIMMResponseModeProperties.RemoveACKNAKLabel)
                    {
                        // When the new RemoveACKNAKLabel equals LabelReqACKNAK (for example, both
                        // "052"), LabelReqACKNAK becomes "XXX". Any change notice from that write
                        // carries the name LabelReqACKNAK, which fails the test above, so this
                        // branch is not re-entered.
                        if (viewmodel.RemoveACKNAKLabel == 
                            viewmodel.LabelReqACKNAK)
                        {
                            viewmodel.LabelReqACKNAK = "XXX";
                        }
                    }
                }
            }
        }

        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Tab is swallowed so that focus moves between fields only through KeyNextPressed,
            // which also commits the entry text and moves the indicator. Tabbing would do neither.
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }

        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Flags the coming focus change as click-driven. The GotKeyboardFocus handlers use
            // this to commit the previous field before tracking switches to the clicked one.
            _focussource = eKeyboardFocusSource.ClickingMouse;
        }

        private void ACKNAKLabelValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Only focus arriving on a TextBox is handled. Focus events from other sources leave
            // the tracking fields alone.
            if (e.Source is TextBox)
            {
                // On a click, MoveFocusToControl runs while _ctrlgotfocus still names the
                // previously focused field. That field's pending text is committed and its
                // indicator hidden before ACKNAKLabel takes over. Swapping these steps would
                // commit the text into the wrong field.
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eIMMResponseModeProperties.ACKNAKLabel, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                // This is reached for both click and programmatic focus, so moves made by
                // KeyboardFocus also keep both tracking fields current.
                _ctrlgotfocus = eIMMResponseModeProperties.ACKNAKLabel;
                _elementgotfocus = ACKNAKLabelValue;
            }

        }

        private void LabelReqACKNAKValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is TextBox)
            {
                // Same order as the ACKNAKLabel handler: the old field is committed through
                // MoveFocusToControl first, then LabelReqACKNAK is recorded as current.
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eIMMResponseModeProperties.LabelReqACKNAK, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eIMMResponseModeProperties.LabelReqACKNAK;
                _elementgotfocus = LabelReqACKNAKValue;
            }

        }

        private void RemoveACKNAKLabelValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is TextBox)
            {
                // Same order again: the old field is committed first, then RemoveACKNAKLabel is
                // recorded as current.
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eIMMResponseModeProperties.RemoveACKNAKLabel, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eIMMResponseModeProperties.RemoveACKNAKLabel;
                _elementgotfocus = RemoveACKNAKLabelValue;
            }

        }

        /// <summary>
        /// Makes a field current for keypad input. _ctrlgotfocus is set first so it is correct even
        /// if focus cannot move. An enabled box gets real keyboard focus, and its GotKeyboardFocus
        /// handler records _elementgotfocus. A disabled box cannot take focus, so no handler runs
        /// and the element is recorded here instead.
        /// </summary>
        private void KeyboardFocus(eIMMResponseModeProperties element)
        {
            _ctrlgotfocus = element;
            switch (_ctrlgotfocus)
            {
                case eIMMResponseModeProperties.ACKNAKLabel:

                    if (ACKNAKLabelValue.IsEnabled)
                    {
                        Keyboard.Focus(ACKNAKLabelValue);
                    }
                    else
                    {
                        _elementgotfocus = ACKNAKLabelValue;
                    }
                    break;

                case eIMMResponseModeProperties.LabelReqACKNAK:

                    if (LabelReqACKNAKValue.IsEnabled)
                    {
                        Keyboard.Focus(LabelReqACKNAKValue);
                    }
                    else
                    {
                        _elementgotfocus = LabelReqACKNAKValue;
                    }
                    break;

                case eIMMResponseModeProperties.RemoveACKNAKLabel:

                    if (RemoveACKNAKLabelValue.IsEnabled)
                    {
                        Keyboard.Focus(RemoveACKNAKLabelValue);
                    }
                    else
                    {
                        _elementgotfocus = RemoveACKNAKLabelValue;
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies one keypad action to the field in _ctrlgotfocus. The value argument carries the
        /// key for KeyNumericPressed and the target eIMMResponseModeProperties for
        /// MoveFocusToControl; the cast there throws if anything else is passed. Because Editing is
        /// one shared flag, each path that leaves a field commits it first, so only one field is
        /// ever in entry mode.
        /// </summary>
        public void UpdateUIElement(eKeyBoardActions action, Object value, Object value1)
        {
            switch (action)
            {
                case eKeyBoardActions.KeyNumericPressed:
                    switch (_ctrlgotfocus)
                    {
                        case eIMMResponseModeProperties.ACKNAKLabel:
                            // The first digit opens entry mode: the display is hidden, the text
                            // box is shown, and the text restarts with this digit. The text is
                            // left empty instead if OctalToStringConverter.IsOctal rejects the
                            // key.
                            if (!viewmodel.Editing)
                            {
                                viewmodel.ACKNAKLabelValueVisible = Visibility.Hidden;
                                viewmodel.ACKNAKLabelValueTextVisible = Visibility.Visible;
                                viewmodel.ACKNAKLabelValueText = (OctalToStringConverter.IsOctal(value.ToString()) ? value.ToString() : string.Empty);
                                viewmodel.Editing = true;
                            }
                            else
                            {
                                // Later digits are appended only while the text is shorter than
                                // three characters and the key passes IsOctal. For example, keys
                                // 1, 7, 4 give "174", and a fourth digit is dropped.
                                viewmodel.ACKNAKLabelValueText = viewmodel.ACKNAKLabelValueText.Length < 3 ? viewmodel.ACKNAKLabelValueText + (OctalToStringConverter.IsOctal(value.ToString()) ? value.ToString() : string.Empty) : viewmodel.ACKNAKLabelValueText;
                            }
                            // Keeps this field current after typing: its box is focused again, or
                            // only recorded if it is disabled.
                            KeyboardFocus(eIMMResponseModeProperties.ACKNAKLabel);
                            break;

                        case eIMMResponseModeProperties.LabelReqACKNAK:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.LabelReqACKNAKValueVisible = Visibility.Hidden;
                                viewmodel.LabelReqACKNAKValueTextVisible = Visibility.Visible;
                                viewmodel.LabelReqACKNAKValueText = (OctalToStringConverter.IsOctal(value.ToString()) ? value.ToString() : string.Empty);
                                viewmodel.Editing = true;
                            }
                            else
                            {
                                viewmodel.LabelReqACKNAKValueText = viewmodel.LabelReqACKNAKValueText.Length < 3 ? viewmodel.LabelReqACKNAKValueText + (OctalToStringConverter.IsOctal(value.ToString()) ? value.ToString() : string.Empty) : viewmodel.LabelReqACKNAKValueText;
                            }
                            KeyboardFocus(eIMMResponseModeProperties.LabelReqACKNAK);
                            break;

                        case eIMMResponseModeProperties.RemoveACKNAKLabel:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.RemoveACKNAKLabelValueVisible = Visibility.Hidden;
                                viewmodel.RemoveACKNAKLabelValueTextVisible = Visibility.Visible;
                                viewmodel.RemoveACKNAKLabelValueText = (OctalToStringConverter.IsOctal(value.ToString()) ? value.ToString() : string.Empty);
                                viewmodel.Editing = true;
                            }
                            else
                            {
                                viewmodel.RemoveACKNAKLabelValueText = viewmodel.RemoveACKNAKLabelValueText.Length < 3 ? viewmodel.RemoveACKNAKLabelValueText + (OctalToStringConverter.IsOctal(value.ToString()) ? value.ToString() : string.Empty) : viewmodel.RemoveACKNAKLabelValueText;
                            }
                            KeyboardFocus(eIMMResponseModeProperties.RemoveACKNAKLabel);
                            break;
                    }
                    break;

                // Next commits the current field and moves the indicator round the cycle
                // ACKNAKLabel, LabelReqACKNAK, RemoveACKNAKLabel, then back to ACKNAKLabel.
                case eKeyBoardActions.KeyNextPressed:
                    switch (_ctrlgotfocus)
                    {
                        case eIMMResponseModeProperties.ACKNAKLabel:

                            // Commit: the entry text is read as a decimal number, with empty text
                            // giving 0. Enumerable.Range(0, 377) accepts 0 to 376, which is stored
                            // zero-padded, so "52" becomes "052". Anything else, such as "400", is
                            // stored as "377". Three characters at most keeps Convert.ToInt16 in
                            // range.
                            if (viewmodel.Editing)
                            {
                                viewmodel.ACKNAKLabelValueVisible = Visibility.Visible;
                                viewmodel.ACKNAKLabelValueTextVisible = Visibility.Hidden;
                                var tmpval = viewmodel.ACKNAKLabelValueText.Length > 0 ? Convert.ToInt16(viewmodel.ACKNAKLabelValueText) : 0;
                                viewmodel.ACKNAKLabel = Enumerable.Range(0, 377).Contains(tmpval) ? tmpval.ToString().PadLeft(3, '0') : "377";
                                viewmodel.Editing = false;
                            }
                            viewmodel.ACKNAKLabelValueImageVisible = Visibility.Hidden;
                            // The next field is put in display mode so that it shows its committed
                            // value rather than its entry text.
                            viewmodel.LabelReqACKNAKValueImageVisible = Visibility.Visible;
                            viewmodel.LabelReqACKNAKValueVisible = Visibility.Visible;
                            viewmodel.LabelReqACKNAKValueTextVisible = Visibility.Hidden;
                            KeyboardFocus(eIMMResponseModeProperties.LabelReqACKNAK);
                            break;

                        case eIMMResponseModeProperties.LabelReqACKNAK:

                            if (viewmodel.Editing)
                            {
                                viewmodel.LabelReqACKNAKValueVisible = Visibility.Visible;
                                viewmodel.LabelReqACKNAKValueTextVisible = Visibility.Hidden;
                                var tmpval = viewmodel.LabelReqACKNAKValueText.Length > 0 ? Convert.ToInt16(viewmodel.LabelReqACKNAKValueText) : 0;
                                viewmodel.LabelReqACKNAK = Enumerable.Range(0, 377).Contains(tmpval) ? tmpval.ToString().PadLeft(3, '0') : "377";
                                viewmodel.Editing = false;
                            }
                            viewmodel.LabelReqACKNAKValueImageVisible = Visibility.Hidden;
                            viewmodel.RemoveACKNAKLabelValueImageVisible = Visibility.Visible;
                            viewmodel.RemoveACKNAKLabelValueVisible = Visibility.Visible;
                            viewmodel.RemoveACKNAKLabelValueTextVisible = Visibility.Hidden;
                            // Focus follows the indicator, so the next digit edits
                            // RemoveACKNAKLabel.
                            KeyboardFocus(eIMMResponseModeProperties.RemoveACKNAKLabel);
                            break;

                        case eIMMResponseModeProperties.RemoveACKNAKLabel:

                            if (viewmodel.Editing)
                            {
                                viewmodel.RemoveACKNAKLabelValueVisible = Visibility.Visible;
                                viewmodel.RemoveACKNAKLabelValueTextVisible = Visibility.Hidden;
                                var tmpval = viewmodel.RemoveACKNAKLabelValueText.Length > 0 ? Convert.ToInt16(viewmodel.RemoveACKNAKLabelValueText) : 0;
                                viewmodel.RemoveACKNAKLabel = Enumerable.Range(0, 377).Contains(tmpval) ? tmpval.ToString().PadLeft(3, '0') : "377";
                                viewmodel.Editing = false;
                            }
                            viewmodel.RemoveACKNAKLabelValueImageVisible = Visibility.Hidden;
                            // From the last field, the cycle wraps back to ACKNAKLabel.
                            viewmodel.ACKNAKLabelValueImageVisible = Visibility.Visible;
                            viewmodel.ACKNAKLabelValueVisible = Visibility.Visible;
                            viewmodel.ACKNAKLabelValueTextVisible = Visibility.Hidden;
                            KeyboardFocus(eIMMResponseModeProperties.ACKNAKLabel);
                            break;
                    }
                    break;

                // Enter commits with the same rule as Next, but keeps the same field current and
                // leaves its indicator in place.
                case eKeyBoardActions.KeyEnterPressed:
                    switch (_ctrlgotfocus)
                    {
                        case eIMMResponseModeProperties.ACKNAKLabel:

                            if (viewmodel.Editing)
                            {
                                viewmodel.ACKNAKLabelValueVisible = Visibility.Visible;
                                viewmodel.ACKNAKLabelValueTextVisible = Visibility.Hidden;
                                var tmpval = viewmodel.ACKNAKLabelValueText.Length > 0 ? Convert.ToInt16(viewmodel.ACKNAKLabelValueText) : 0;
                                viewmodel.ACKNAKLabel = Enumerable.Range(0, 377).Contains(tmpval) ? tmpval.ToString().PadLeft(3, '0') : "377";
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eIMMResponseModeProperties.ACKNAKLabel);
                            break;

                        case eIMMResponseModeProperties.LabelReqACKNAK:

                            if (viewmodel.Editing)
                            {
                                viewmodel.LabelReqACKNAKValueVisible = Visibility.Visible;
                                viewmodel.LabelReqACKNAKValueTextVisible = Visibility.Hidden;
                                var tmpval = viewmodel.LabelReqACKNAKValueText.Length > 0 ? Convert.ToInt16(viewmodel.LabelReqACKNAKValueText) : 0;
                                viewmodel.LabelReqACKNAK = Enumerable.Range(0, 377).Contains(tmpval) ? tmpval.ToString().PadLeft(3, '0') : "377";
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eIMMResponseModeProperties.LabelReqACKNAK);
                            break;

                        case eIMMResponseModeProperties.RemoveACKNAKLabel:

                            if (viewmodel.Editing)
                            {
                                viewmodel.RemoveACKNAKLabelValueVisible = Visibility.Visible; 
                                viewmodel.RemoveACKNAKLabelValueTextVisible = Visibility.Hidden;
                                var tmpval = viewmodel.RemoveACKNAKLabelValueText.Length > 0 ? Convert.ToInt16(viewmodel.RemoveACKNAKLabelValueText) : 0;
                                viewmodel.RemoveACKNAKLabel = Enumerable.Range(0, 377).Contains(tmpval) ? tmpval.ToString().PadLeft(3, '0') : "377";
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eIMMResponseModeProperties.RemoveACKNAKLabel);
                            break;
                    }
                    break;

                case eKeyBoardActions.KeyExitPressed:
                    // Exit navigates back without committing any entry in progress.
                    NavigationService.GoBack();
                    break;

                // CLR enters entry mode if needed and empties the text, so committing right after
                // stores "000". Focus is not moved here.
                case eKeyBoardActions.KeyCLRPressed:
                    switch (_ctrlgotfocus)
                    {
                        case eIMMResponseModeProperties.ACKNAKLabel:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.ACKNAKLabelValueVisible = Visibility.Hidden;
                                viewmodel.ACKNAKLabelValueTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            viewmodel.ACKNAKLabelValueText = String.Empty;
                            break;

                        case eIMMResponseModeProperties.LabelReqACKNAK:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.LabelReqACKNAKValueVisible = Visibility.Hidden;
                                viewmodel.LabelReqACKNAKValueTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            viewmodel.LabelReqACKNAKValueText = String.Empty;
                            break;

                        case eIMMResponseModeProperties.RemoveACKNAKLabel:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.RemoveACKNAKLabelValueVisible = Visibility.Hidden;
                                viewmodel.RemoveACKNAKLabelValueTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            viewmodel.RemoveACKNAKLabelValueText = String.Empty;
                            break;
                    }
                    break;

                // Used when a click moves focus. First, the field still named in _ctrlgotfocus is
                // committed and its indicator hidden. Then the target field's indicator is shown
                // in display mode. _ctrlgotfocus itself is left for the calling focus handler to
                // update.
                case eKeyBoardActions.MoveFocusToControl:
                    switch (_ctrlgotfocus)
                    {
                        case eIMMResponseModeProperties.ACKNAKLabel:
                            // Same commit rule as Next and Enter: an empty entry becomes "000", a
                            // value above 376 becomes "377", and anything else is zero-padded to
                            // three digits.
                            if (viewmodel.Editing)
                            {
                                viewmodel.ACKNAKLabelValueVisible = Visibility.Visible;
                                viewmodel.ACKNAKLabelValueTextVisible = Visibility.Hidden;
                                var tmpval= viewmodel.ACKNAKLabelValueText.Length > 0 ? Convert.ToInt16(viewmodel.ACKNAKLabelValueText) : 0;
                                viewmodel.ACKNAKLabel = Enumerable.Range(0, 377).Contains(tmpval) ? tmpval.ToString().PadLeft(3,'0') : "377";
                                viewmodel.Editing = false;
                            }
                            viewmodel.ACKNAKLabelValueImageVisible = Visibility.Hidden;
                            break;

                        case eIMMResponseModeProperties.LabelReqACKNAK:
                            if (viewmodel.Editing)
                            {
                                viewmodel.LabelReqACKNAKValueVisible = Visibility.Visible;
                                viewmodel.LabelReqACKNAKValueTextVisible = Visibility.Hidden;
                                var tmpval = viewmodel.LabelReqACKNAKValueText.Length > 0 ? Convert.ToInt16(viewmodel.LabelReqACKNAKValueText) : 0;
                                viewmodel.LabelReqACKNAK = Enumerable.Range(0, 377).Contains(tmpval) ? tmpval.ToString().PadLeft(3, '0') : "377";
                                viewmodel.Editing = false;
                            }
                            viewmodel.LabelReqACKNAKValueImageVisible = Visibility.Hidden;
                            break;

                        case eIMMResponseModeProperties.RemoveACKNAKLabel:
                            if (viewmodel.Editing)
                            {
                                viewmodel.RemoveACKNAKLabelValueVisible = Visibility.Visible;
                                viewmodel.RemoveACKNAKLabelValueTextVisible = Visibility.Hidden;
                                var tmpval = viewmodel.RemoveACKNAKLabelValueText.Length > 0 ? Convert.ToInt16(viewmodel.RemoveACKNAKLabelValueText) : 0;
                                viewmodel.RemoveACKNAKLabel = Enumerable.Range(0, 377).Contains(tmpval) ? tmpval.ToString().PadLeft(3, '0') : "377";
                                viewmodel.Editing = false;
                            }
                            viewmodel.RemoveACKNAKLabelValueImageVisible = Visibility.Hidden;
                            break;
                    }
                    // The value argument names the clicked field. If it is the same field as
                    // before, its indicator is hidden above and shown again here, so it ends up
                    // visible.
                    switch ((eIMMResponseModeProperties)value)
                    {
                        case eIMMResponseModeProperties.ACKNAKLabel:
                            viewmodel.ACKNAKLabelValueImageVisible = Visibility.Visible;
                            viewmodel.ACKNAKLabelValueVisible = Visibility.Visible;
                            viewmodel.ACKNAKLabelValueTextVisible = Visibility.Hidden;
                            break;

                        case eIMMResponseModeProperties.LabelReqACKNAK:
                            viewmodel.LabelReqACKNAKValueImageVisible = Visibility.Visible;
                            viewmodel.LabelReqACKNAKValueVisible = Visibility.Visible;
                            viewmodel.LabelReqACKNAKValueTextVisible = Visibility.Hidden;
                            break;

                        case eIMMResponseModeProperties.RemoveACKNAKLabel:
                            viewmodel.RemoveACKNAKLabelValueImageVisible = Visibility.Visible;
                            viewmodel.RemoveACKNAKLabelValueVisible = Visibility.Visible;
                            viewmodel.RemoveACKNAKLabelValueTextVisible = Visibility.Hidden;
                            break;
                    }
                    break;
            }
        }
    }
}
