/*
 * Code-behind for a keypad-driven page that edits the receiver and trigger filter settings held in
 * one VTFilterSetupViewModel. Each eFilterSetupProperties member is tied to the control named
 * after it plus "Value", so every member needs such a control. Keypad actions and mouse clicks
 * both arrive through UpdateUIElement. Digits go into the view model's edit buffer
 * (GetText/SetText) while Editing is set. Enter, Next, Exit or moving focus writes the buffer to
 * the field's property through Commit. _ctrlgotfocus holds the field every step works on.
 */
using arinc429.Helpers;
using arinc429.ViewModels.VT429;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace arinc429.Views.VT429
{
    /// <summary>
    /// The filter setup screen: the receiver and trigger filters' labels, SDIs, data and masks, and
    /// the receiver filter's channel, parity and mode, edited on the keypad.
    /// </summary>
    public partial class VTFilterSetupView : Page
    {
        /// <summary>
        /// One view model for the page's lifetime; the constructor makes it the DataContext so the
        /// XAML bindings reach it.
        /// </summary>
        private readonly VTFilterSetupViewModel viewmodel = new VTFilterSetupViewModel();
        /// <summary>
        /// The field being edited. Page_Loaded refocuses it, so a reload of this page instance
        /// resumes on the same field.
        /// </summary>
        private eFilterSetupProperties _ctrlgotfocus = eFilterSetupProperties.FilterLabel;
        /// <summary>
        /// Set to ClickingMouse on a mouse press and consumed by Value_GotKeyboardFocus, so focus
        /// moves made by KeyboardFocus itself do not re-enter UpdateUIElement.
        /// </summary>
        private eKeyboardFocusSource _focussource = eKeyboardFocusSource.Programmatically;

        public VTFilterSetupView()
        {
            InitializeComponent();
            DataContext = viewmodel;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            bool connected = App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected;
            // Every member is looked up by name; a member without a matching control gives null
            // from FindName and this line throws.
            foreach (eFilterSetupProperties field in Enum.GetValues(typeof(eFilterSetupProperties)))
            {
                Editor(field).IsEnabled = connected;
            }
            KeyboardFocus(_ctrlgotfocus);
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            viewmodel.SetMarker(null);
        }

        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Swallowing Tab keeps focus moves to the keypad's Next key and to mouse clicks.
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }

        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            _focussource = eKeyboardFocusSource.ClickingMouse;
        }

        private void Value_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Comparing Source with sender ignores focus events bubbling up from inner parts of an
            // editor. Resetting the flag first lets one click cause one focus move.
            if (e.Source == sender && _focussource == eKeyboardFocusSource.ClickingMouse)
            {
                _focussource = eKeyboardFocusSource.Programmatically;
                // The control name minus "Value" parses back to the field, e.g. "TriggerSDIValue"
                // gives TriggerSDI. Going through MoveFocusToControl commits the previous field's
                // edit first.
                UpdateUIElement(eKeyBoardActions.MoveFocusToControl, Enum.Parse(typeof(eFilterSetupProperties), ((FrameworkElement)sender).Name.Replace("Value", "")), null);
            }
        }

        private Control Editor(eFilterSetupProperties field) => (Control)FindName(field + "Value");

        /// <summary>
        /// Records the field, marks it in the view model, then moves keyboard focus; the order
        /// keeps _ctrlgotfocus right before any focus event fires.
        /// </summary>
        private void KeyboardFocus(eFilterSetupProperties field)
        {
            _ctrlgotfocus = field;
            viewmodel.SetMarker(field);
            Keyboard.Focus(Editor(field));
        }

        /// <summary>
        /// These three fields are ComboBox editors; NextItem casts to ComboBox, so it only suits
        /// them.
        /// </summary>
        private static bool IsCombo(eFilterSetupProperties field) =>
            field == eFilterSetupProperties.Channel || field == eFilterSetupProperties.Parity || field == eFilterSetupProperties.Mode;

        /// <summary>Stores what was typed into the field being edited.</summary>
        private void Commit()
        {
            // Does nothing unless an edit is in progress, so pressing Enter on an unedited field
            // leaves its value alone. The list fields have no case here because they change
            // directly.
            if (!viewmodel.Editing) return;
            string text = viewmodel.GetText(_ctrlgotfocus);
            switch (_ctrlgotfocus)
            {
                // Labels are stored as three digits, e.g. "7" becomes "007".
                case eFilterSetupProperties.FilterLabel: viewmodel.FilterLabel = text.PadLeft(3, '0'); break;
                case eFilterSetupProperties.TriggerLabel: viewmodel.TriggerLabel = text.PadLeft(3, '0'); break;
                // Empty text gives 0, and anything above 3 is capped, e.g. "3" stays 3.
                case eFilterSetupProperties.FilterSDI: viewmodel.FilterSDI = Math.Min(text.Length > 0 ? int.Parse(text) : 0, 3); break;
                case eFilterSetupProperties.TriggerSDI: viewmodel.TriggerSDI = Math.Min(text.Length > 0 ? int.Parse(text) : 0, 3); break;
                case eFilterSetupProperties.FilterData: viewmodel.FilterData = text; break;
                case eFilterSetupProperties.TriggerData: viewmodel.TriggerData = text; break;
                case eFilterSetupProperties.FilterMask: viewmodel.FilterMask = text; break;
                case eFilterSetupProperties.TriggerMask: viewmodel.TriggerMask = text; break;
            }
            viewmodel.SetEditing(_ctrlgotfocus, false);
        }

        /// <summary>Steps a list field to its next item, back to the first after the last.</summary>
        private void NextItem(eFilterSetupProperties field)
        {
            ComboBox combo = (ComboBox)Editor(field);
            // Wraps around, e.g. with 3 items index 2 goes to 0; no selection (-1) goes to 0.
            combo.SelectedIndex = combo.SelectedIndex + 1 >= combo.Items.Count ? 0 : combo.SelectedIndex + 1;
        }

        public void UpdateUIElement(eKeyBoardActions action, object value, object value1)
        {
            switch (action)
            {
                case eKeyBoardActions.KeyNumericPressed:
                    // On a list field any numeric key just steps to the next item.
                    if (IsCombo(_ctrlgotfocus))
                    {
                        NextItem(_ctrlgotfocus);
                        break;
                    }
                    // Labels take octal digits, SDIs one decimal digit, data and masks hex digits
                    // from the key's lower caption.
                    string key = _ctrlgotfocus.ToString().Contains("Label") ? (OctalToStringConverter.IsOctal(Convert.ToString(value)) ? value.ToString() : string.Empty)
                               : _ctrlgotfocus.ToString().Contains("SDI") ? (int.TryParse(Convert.ToString(value), out int digit) && digit <= 3 ? digit.ToString() : string.Empty)
                               : (HexToStringConverter.IsHex(Convert.ToString(value1)) ? value1.ToString() : string.Empty);
                    // Maximum buffer lengths: 3 for labels, 1 for SDIs, 5 for data and masks.
                    int length = _ctrlgotfocus.ToString().Contains("Label") ? 3 : _ctrlgotfocus.ToString().Contains("SDI") ? 1 : 5;
                    // The first key replaces the shown value, e.g. typing 5 on label "123" gives
                    // "5". Later keys append until the length limit and are ignored after it. A
                    // key rejected above adds the empty string.
                    if (!viewmodel.Editing)
                    {
                        viewmodel.SetEditing(_ctrlgotfocus, true);
                        viewmodel.SetText(_ctrlgotfocus, key);
                    }
                    else if (viewmodel.GetText(_ctrlgotfocus).Length < length)
                    {
                        viewmodel.SetText(_ctrlgotfocus, viewmodel.GetText(_ctrlgotfocus) + key);
                    }
                    KeyboardFocus(_ctrlgotfocus);
                    break;
                case eKeyBoardActions.KeyEnterPressed:
                    Commit();
                    KeyboardFocus(_ctrlgotfocus);
                    break;
                case eKeyBoardActions.KeyNextPressed:
                    Commit();
                    eFilterSetupProperties[] fields = (eFilterSetupProperties[])Enum.GetValues(typeof(eFilterSetupProperties));
                    // Moves to the next field in the order of the enum values, wrapping from the
                    // last to the first.
                    KeyboardFocus(fields[(Array.IndexOf(fields, _ctrlgotfocus) + 1) % fields.Length]);
                    break;
                case eKeyBoardActions.KeyCLRPressed:
                    // While editing, CLR empties the buffer but keeps editing. A following Enter
                    // then stores "000" for a label, 0 for an SDI, or an empty data or mask.
                    if (viewmodel.Editing)
                        viewmodel.SetText(_ctrlgotfocus, string.Empty);
                    else if (IsCombo(_ctrlgotfocus))
                        NextItem(_ctrlgotfocus);
                    break;
                case eKeyBoardActions.KeyExitPressed:
                    // Commits first so a typed but unconfirmed value is kept on leaving.
                    Commit();
                    NavigationService.GoBack();
                    break;
                case eKeyBoardActions.MoveFocusToControl:
                    Commit();
                    KeyboardFocus((eFilterSetupProperties)value);
                    break;
            }
        }
    }
}
