/*
 * Code-behind for a keypad-driven page that edits transmitter settings (mailbox, channel, label,
 * SDI, data, rate, speed, parity and accept) through one VTTransmitterSetupViewModel. Key actions
 * arrive in UpdateUIElement, which uses _ctrlgotfocus to decide which field they act on. Digits
 * and CLR switch that field to a text overlay while Editing is true, Enter and Next commit the
 * typed text back into the view model with a range fallback, and Next also moves on to the
 * following field in a fixed ring. Mouse clicks pass through the GotKeyboardFocus handlers, which
 * commit the field being left through MoveFocusToControl before they record the new one. A change
 * of Accept to Yes while a BLE or serial device is connected sends a queue message, unless the
 * word and rate match the last ones sent; loading reads the data and subscribes, and unloading
 * unsubscribes, hides every marker and saves.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using arinc429.Models;
using Xceed.Wpf.Toolkit;
using arinc429.ViewModels.VT429;
using arinc429.Helpers;
using System.ComponentModel;

namespace arinc429.Views.VT429
{
    /// <summary>
    /// Lógica de interacción para VTTransmitterSetupView.xaml
    /// </summary>
    public partial class VTTransmitterSetupPage : Page
    {
        /// <summary>
        /// One view model instance for the page's whole lifetime. It is also the DataContext, so
        /// the XAML bindings and this code-behind read and write the same Editing flag, texts and
        /// visibility properties.
        /// </summary>
        private VTTransmitterSetupViewModel viewmodel = new VTTransmitterSetupViewModel();
        /// <summary>
        /// The field that key actions in UpdateUIElement apply to. It starts as MailBox, so the
        /// first Page_Loaded takes the branch that also sends Tab. Page_Unloaded sets it to
        /// Channel, so later loads take the other branch, and the end of Page_Loaded resets it to
        /// MailBox.
        /// </summary>
        private eTransmitterSetupProperties _ctrlgotfocus = eTransmitterSetupProperties.MailBox;
        /// <summary>
        /// Grid_PreviewMouseDown sets this to ClickingMouse before the focus change that the click
        /// causes. Each GotKeyboardFocus handler of an input control checks it to tell a click from
        /// focus set by code, and then puts it back to Programmatically.
        /// </summary>
        private eKeyboardFocusSource _focussource = eKeyboardFocusSource.Programmatically;
        /// <summary>
        /// The concrete element, an input control or its text overlay, last recorded as focused.
        /// KeyboardFocus writes it directly only when the target control is disabled. Otherwise the
        /// GotKeyboardFocus handler raised by Keyboard.Focus writes it.
        /// </summary>
        private UIElement _elementgotfocus;

        public VTTransmitterSetupPage()
        {
            InitializeComponent();
            // Set after InitializeComponent, so every binding declared in the XAML resolves
            // against the view model created with the page.
            DataContext = viewmodel;
        }

        // EVENTOS DE PAGINA

        private async void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The page object is reused: the subscription is made whenever it is shown, and
            // Page_Unloaded removes it.
            viewmodel.EventPropertyOnChanged += HandleEventPropertyOnChanged;

            // Inputs are enabled only if the BLE device or the serial device reports a connection
            // at the moment the page loads. Enabled is private and is called only here, so the
            // state is not re-evaluated while the page stays shown.
            Enabled(App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected);

            // Awaited, so the stored values are in the view model before the mailbox marker is
            // shown and focus is placed.
            await viewmodel.LoadDataAsync();

            // Each field has a marker image, and the code shows only the marker of the active
            // field. The mailbox marker comes first.
            viewmodel.MailBoxImageVisible = Visibility.Visible;

            // On the first load this holds because of the field initializer. After an unload the
            // value is Channel, so the else branch runs instead.
            if (_ctrlgotfocus == eTransmitterSetupProperties.MailBox)
            {
                Keyboard.Focus(MailBoxNum);
                SendKeys.Send(Key.Tab);
              
            }
            else
            {
                Keyboard.Focus(MailBoxNum);
            }
            // Both trackers are set here explicitly, so the page always starts on the mailbox
            // field whichever branch ran.
            _elementgotfocus = MailBoxNum;
            _ctrlgotfocus = eTransmitterSetupProperties.MailBox;
        }


        private async void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Pairs with the subscription in Page_Loaded, so each show and hide cycle adds one
            // handler and removes one. While the page is off-screen, Accept changes do not reach
            // the send logic here.
            viewmodel.EventPropertyOnChanged -= HandleEventPropertyOnChanged;

            // Channel rather than MailBox, so the next Page_Loaded skips its first-load branch.
            _ctrlgotfocus = eTransmitterSetupProperties.Channel;
            _elementgotfocus = Channel;

            // All nine markers are hidden, so none is left over when the page is shown again.
            // Page_Loaded then shows only the mailbox marker.
            viewmodel.MailBoxImageVisible = Visibility.Hidden;
            viewmodel.ChannelImageVisible = Visibility.Hidden;
            viewmodel.LabelImageVisible = Visibility.Hidden;
            viewmodel.SDIImageVisible = Visibility.Hidden;
            viewmodel.DataImageVisible = Visibility.Hidden;
            viewmodel.RateImageVisible = Visibility.Hidden;
            viewmodel.RateMSecImageVisible = Visibility.Hidden;
            viewmodel.ParityImageVisible = Visibility.Hidden;
            viewmodel.AcceptImageVisible = Visibility.Hidden;

            // Saving runs last, after the handler is detached and the markers are reset.
            await viewmodel.SaveDataAsync();          
        }

        /// <summary>
        /// Sets IsEnabled on all nine input controls together. KeyboardFocus checks IsEnabled, so
        /// with inputs disabled the keypad still tracks the active field and the markers still
        /// move, but no control receives focus.
        /// </summary>
        private void Enabled(bool value)
        {
            MailBoxNum.IsEnabled = value;
            Channel.IsEnabled = value;
            LabelValue.IsEnabled = value;
            SDIValue.IsEnabled = value;
            DataValue.IsEnabled = value;
            RateValue.IsEnabled = value;
            RateMsec.IsEnabled = value;
            ParityValue.IsEnabled = value;
            AcceptValue.IsEnabled = value;
        }



        // EVENTOS ELEMENTOS UI

        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Tab is consumed in the tunneling preview phase for the whole grid, so WPF's own tab
            // navigation does not move focus between the fields. Movement comes from
            // KeyNextPressed or from mouse clicks instead.
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }


        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // PreviewMouseDown tunnels before the clicked control takes focus, so the flag is
            // already set when that control's GotKeyboardFocus handler runs.
            _focussource = eKeyboardFocusSource.ClickingMouse;
        }

        /// <summary>
        /// Reacts to property changes raised by the view model's EventPropertyOnChanged. Only a
        /// change whose name is Accept can lead to a write to the device.
        /// </summary>
        private async void HandleEventPropertyOnChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast assumes that the view model raises the event with an ARINC429 instance as
            // sender. Any other sender type throws InvalidCastException here.
            ARINC429 arinc429 = (ARINC429)sender;

            // Nothing is sent unless a BLE device or a serial device is connected when the change
            // arrives.
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                // PropertyName is matched against the member names of eTransmitterSetupProperties,
                // so changes to properties with no matching member stop here. Once IsDefined has
                // passed, the Enum.Parse below finds the member.
                if (Enum.IsDefined(typeof(eTransmitterSetupProperties), e.PropertyName))
                {
                    object convert = Enum.Parse(typeof(eTransmitterSetupProperties), e.PropertyName);

                    if (convert is eTransmitterSetupProperties @value)
                    {
                        // Of the enum members, only Accept continues towards a send. Changes to
                        // the other fields do nothing in this handler.
                        if (value == eTransmitterSetupProperties.Accept)
                        {
                            
                            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                            {
                                // Setting Accept to any value other than Yes sends nothing from
                                // here.
                                if (arinc429.Accept == eAccept.Yes)
                                {
                                    ushort parsed = 0;

                                    // This word is both the value compared with the last send and
                                    // the value put into the message.
                                    uint arinc = arinc429.GetArinc429ByParityName();

                                    // Rate is held as text on the model. Text that is not a valid
                                    // ushort, such as empty, negative or above 65535, becomes 0
                                    // instead of throwing. For example, "100" gives 100 and "abc"
                                    // gives 0.
                                    ushort rate = ushort.TryParse(arinc429.Rate, out parsed) ? parsed : (ushort)0;

                                    // App.DevAccess keeps the last word and rate written, so
                                    // accepting an unchanged setup again writes nothing, while a
                                    // change in either value is enough to send. Both are stored
                                    // before the await, so another Accept change handled while the
                                    // write is still pending compares against the new values.
                                    if (App.DevAccess.LastData != arinc || App.DevAccess.LastRate != rate)
                                    {
                                        App.DevAccess.LastData = arinc;
                                        App.DevAccess.LastRate = rate;
                                        // The queue message carries the model's channel, its Index
                                        // cast to a byte, the word and the rate.
                                        await App.DevAccess.WriteAsync(Message.SendQueue429(arinc429.Channel, (byte)arinc429.Index, arinc, rate), false);
                                        // Set only after the awaited write returns, and only on
                                        // the path where a write was made.
                                        arinc429.Transmitting = true;
                                    }
                                }
                            }                      
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the event's Source is an IntegerUpDown; with any other Source type the
        /// handler does nothing.
        /// </summary>
        private void MailBoxNum_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is IntegerUpDown)
            {
                // On a mouse click, MoveFocusToControl runs while _ctrlgotfocus still names the
                // field being left. That field's pending text is committed and its marker hidden
                // before the mailbox marker is shown. Focus set by code skips this and only
                // records the mailbox as active.
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eTransmitterSetupProperties.MailBox, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eTransmitterSetupProperties.MailBox;
                _elementgotfocus = MailBoxNum;
            }
        }

        /// <summary>
        /// Focus on a text overlay only updates the two trackers, with no commit and no marker
        /// change.
        /// </summary>
        private void MialBoxText_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is TextBox)
            {
                _ctrlgotfocus = eTransmitterSetupProperties.MailBox;
                _elementgotfocus = MailBoxText;
            }
        }

        /// <summary>
        /// Same commit-then-record sequence as the mailbox handler, here for the Data field's
        /// IntegerUpDown.
        /// </summary>
        private void DataValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is IntegerUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eTransmitterSetupProperties.Data, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eTransmitterSetupProperties.Data;
                _elementgotfocus = DataValue;
            }
        }

        /// <summary>
        /// The Data overlay only updates the trackers, as the other overlay handlers do.
        /// </summary>
        private void DataText_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is TextBox)
            {
                _ctrlgotfocus = eTransmitterSetupProperties.Data;
                _elementgotfocus = DataText;
            }
        }

        /// <summary>
        /// Same sequence for the Rate IntegerUpDown.
        /// </summary>
        private void RateValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is IntegerUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eTransmitterSetupProperties.Rate, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eTransmitterSetupProperties.Rate;
                _elementgotfocus = RateValue;
            }
        }

        /// <summary>
        /// The label input is checked as a TextBox rather than an IntegerUpDown. The click-driven
        /// commit and the recording work as in the numeric handlers.
        /// </summary>
        private void LabelValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

            if (e.Source is TextBox)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eTransmitterSetupProperties.Label, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eTransmitterSetupProperties.Label;
                _elementgotfocus = LabelValue;
            }
        }

        private void LabelText_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is TextBox)
            {
                _ctrlgotfocus = eTransmitterSetupProperties.Label;
                _elementgotfocus = LabelText;
            }
        }

        /// <summary>
        /// Same sequence for the SDI IntegerUpDown.
        /// </summary>
        private void SDIValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is IntegerUpDown)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eTransmitterSetupProperties.SDI, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eTransmitterSetupProperties.SDI;
                _elementgotfocus = SDIValue;
            }
        }

        private void SDIText_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is TextBox)
            {
                _ctrlgotfocus = eTransmitterSetupProperties.SDI;
                _elementgotfocus = SDIText;
            }
        }


        /// <summary>
        /// Channel, RateMsec, ParityValue and AcceptValue are ComboBoxes, so their handlers check
        /// for ComboBox as the Source; the sequence is otherwise the same.
        /// </summary>
        private void Channel_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eTransmitterSetupProperties.Channel, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eTransmitterSetupProperties.Channel;
                _elementgotfocus = Channel;
            }
        }

        private void ChannelText_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is TextBox)
            {
                _ctrlgotfocus = eTransmitterSetupProperties.Channel;
                _elementgotfocus = ChannelText;
            }
        }

        /// <summary>
        /// The RateMsec control belongs to the Speed member, the name UpdateUIElement uses for this
        /// field in every action.
        /// </summary>
        private void RateMsec_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eTransmitterSetupProperties.Speed, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eTransmitterSetupProperties.Speed;
                _elementgotfocus = RateMsec;
            }
        }

        private void ParityValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eTransmitterSetupProperties.Parity, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eTransmitterSetupProperties.Parity;
                _elementgotfocus = ParityValue;
            }
        }

        private void AcceptValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eTransmitterSetupProperties.Accept, null);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eTransmitterSetupProperties.Accept;
                _elementgotfocus = AcceptValue;
            }
        }

        // FUNCIONES PARA FOCO
        private void KeyboardFocus(eTransmitterSetupProperties element)
        {
            // The active field is updated first, so later key actions follow it even when its
            // control cannot take focus. An enabled control is focused with Keyboard.Focus, which
            // raises its GotKeyboardFocus handler, and with _focussource at Programmatically that
            // handler only records the element. A disabled control is recorded here directly
            // instead.
            _ctrlgotfocus = element;

            switch (_ctrlgotfocus)
            {
                case eTransmitterSetupProperties.MailBox:
                    if (MailBoxNum.IsEnabled)
                    {
                        Keyboard.Focus(MailBoxNum);
                    }
                    else
                    {
                        _elementgotfocus = MailBoxNum;
                    }
                    break;
                case eTransmitterSetupProperties.Channel:
                    if (Channel.IsEnabled)
                    {
                        Keyboard.Focus(Channel);
                    }
                    else
                    {
                        _elementgotfocus = Channel;
                    }
                    break;
                case eTransmitterSetupProperties.Label:
                    if (LabelValue.IsEnabled)
                    {
                        Keyboard.Focus(LabelValue);
                    }
                    else
                    {
                        _elementgotfocus = LabelValue;
                    }
                    break;
                case eTransmitterSetupProperties.SDI:
                    if (SDIValue.IsEnabled)
                    {
                        Keyboard.Focus(SDIValue);
                    }
                    else
                    {
                        _elementgotfocus = SDIValue;
                    }
                    break;
                case eTransmitterSetupProperties.Data:
                    if (DataValue.IsEnabled)
                    {
                        Keyboard.Focus(DataValue);
                    }
                    else
                    {
                        _elementgotfocus = DataValue;
                    }
                    break;
                case eTransmitterSetupProperties.Rate:
                    if (RateValue.IsEnabled)
                    {
                        Keyboard.Focus(RateValue);
                    }
                    else
                    {
                        _elementgotfocus = RateValue;
                    }
                    break;
                case eTransmitterSetupProperties.Speed:
                    if (RateMsec.IsEnabled)
                    {
                        Keyboard.Focus(RateMsec);
                    }
                    else
                    {
                        _elementgotfocus = RateMsec;
                    }
                    break;
                case eTransmitterSetupProperties.Parity:
                    if (ParityValue.IsEnabled)
                    {
                        Keyboard.Focus(ParityValue);
                    }
                    else
                    {
                        _elementgotfocus = ParityValue;
                    }
                    break;
                case eTransmitterSetupProperties.Accept:
                    if (AcceptValue.IsEnabled)
                    {
                        Keyboard.Focus(AcceptValue);
                    }
                    else
                    {
                        _elementgotfocus = AcceptValue;
                    }
                    break;
                default:
                    break;
            }
        }


        // ACTUALIZA LA PAGINA SEGUN LISTA
        public void UpdateUIElement(eKeyBoardActions action, object value, object value1)
        {
            // Single entry point for keypad actions. For numeric keys, value is the pressed key
            // and value1 is read only by the Data field. For MoveFocusToControl, value is the
            // target field. Most actions branch on _ctrlgotfocus, the field currently active.
            switch (action)
            {
                // TECLAS NUMERICAS
                case eKeyBoardActions.KeyNumericPressed:
                    // Shared out variable for the decimal.TryParse calls in this action.
                    decimal result = 0;
                    switch (_ctrlgotfocus)
                    {
                        // MAILBOX
                        case eTransmitterSetupProperties.MailBox:
                            // The first digit swaps the IntegerUpDown for its text overlay and
                            // starts the text with that digit, and later digits are appended.
                            // Editing stays true until Enter, Next or a move to another field
                            // commits the text.
                            if (!viewmodel.Editing)
                            {
                                viewmodel.MailBoxNumVisible = Visibility.Hidden;
                                viewmodel.MailBoxTextVisible = Visibility.Visible;
                                // decimal.TryParse turns a key that is not a number into an empty
                                // start instead of an error. A digit key such as "7" gives "7".
                                viewmodel.MailBoxText = decimal.TryParse(value.ToString(), out result) ? result.ToString() : string.Empty;
                                viewmodel.Editing = true;
                            }
                            else
                            {
                                // Digits are appended only while the text is shorter than three
                                // characters, so a fourth digit is dropped. For example, "12" plus
                                // 5 gives "125", and "125" plus 6 stays "125".
                                viewmodel.MailBoxText = viewmodel.MailBoxText.Length < 3 ? viewmodel.MailBoxText + (decimal.TryParse(value.ToString(), out result) ? result.ToString() : string.Empty) : viewmodel.MailBoxText;
                            }
                            KeyboardFocus(eTransmitterSetupProperties.MailBox);
                            break;
                        // CHANNEL
                        case eTransmitterSetupProperties.Channel:
                            // On combo-box fields a digit only switches to the text overlay and
                            // sets Editing. The selection itself is changed with CLR.
                            viewmodel.ChannelTextVisible = Visibility.Visible;
                            viewmodel.ChannelVisible = Visibility.Hidden;
                            viewmodel.Editing = true;
                            KeyboardFocus(eTransmitterSetupProperties.Channel);
                            break;
                        // LABEL
                        case eTransmitterSetupProperties.Label:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.LabelValueVisible = Visibility.Hidden;
                                viewmodel.LabelTextVisible = Visibility.Visible;
                                // Only a key that OctalToStringConverter.IsOctal accepts starts
                                // the label text; any other key leaves it empty.
                                viewmodel.LabelText = OctalToStringConverter.IsOctal(value.ToString()) ? value.ToString() : string.Empty;
                                viewmodel.Editing = true;
                            }
                            else
                            {
                                // Same three-character limit as the mailbox, and a rejected key
                                // adds nothing.
                                viewmodel.LabelText = viewmodel.LabelText.Length < 3 ? viewmodel.LabelText + (OctalToStringConverter.IsOctal(value.ToString()) ? value.ToString() : string.Empty) : viewmodel.LabelText;
                            }
                            KeyboardFocus(eTransmitterSetupProperties.Label);
                            break;
                        // SDI
                        case eTransmitterSetupProperties.SDI:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.SDIValueVisible = Visibility.Hidden;
                                viewmodel.SDITextVisible = Visibility.Visible;
                                viewmodel.SDIText = decimal.TryParse(value.ToString(), out result) ? result.ToString() : string.Empty;
                                viewmodel.Editing = true;
                            }
                            else
                            {
                                // SDI takes a single digit. Once the text holds one character,
                                // further digits are ignored until CLR clears it.
                                viewmodel.SDIText = viewmodel.SDIText.Length < 1 ? viewmodel.SDIText + (decimal.TryParse(value.ToString(), out result) ? result.ToString() : string.Empty) : viewmodel.SDIText;
                            }
                            KeyboardFocus(eTransmitterSetupProperties.SDI);
                            break;
                        // DATA
                        case eTransmitterSetupProperties.Data:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.DataVisible = Visibility.Hidden;
                                viewmodel.DataTextVisible = Visibility.Visible;
                                // Data reads value1 rather than value and checks it with
                                // HexToStringConverter.IsHex, so this field is built from the key
                                // characters that IsHex accepts.
                                viewmodel.DataText = HexToStringConverter.IsHex(value1.ToString()) ? value1.ToString() : string.Empty;
                                viewmodel.Editing = true;
                            }
                            else
                            {
                                // Up to six characters are kept. For example, "1A2" plus "F" gives
                                // "1A2F", and at six characters further keys are ignored.
                                viewmodel.DataText = viewmodel.DataText.Length < 6 ? viewmodel.DataText + (HexToStringConverter.IsHex(value1.ToString()) ? value1.ToString() : string.Empty) : viewmodel.DataText;
                            }
                            KeyboardFocus(eTransmitterSetupProperties.Data);
                            break;
                        // RATE
                        case eTransmitterSetupProperties.Rate:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.RateVisible = Visibility.Hidden;
                                viewmodel.RateTextVisible = Visibility.Visible;
                                viewmodel.RateText = decimal.TryParse(value.ToString(), out result) ? result.ToString() : string.Empty;
                                viewmodel.Editing = true;
                            }
                            else
                            {
                                // Rate keeps up to three characters, the same as the mailbox.
                                viewmodel.RateText = viewmodel.RateText.Length < 3 ? viewmodel.RateText + (decimal.TryParse(value.ToString(), out result) ? result.ToString() : string.Empty) : viewmodel.RateText;
                            }
                            KeyboardFocus(eTransmitterSetupProperties.Rate);
                            break;
                        // SPEED
                        case eTransmitterSetupProperties.Speed:
                            // The RateMsec overlay is the text form of the Speed field.
                            viewmodel.RateMsecTextVisible = Visibility.Visible;
                            viewmodel.RateMsecVisible = Visibility.Hidden;
                            viewmodel.Editing = true;
                            KeyboardFocus(eTransmitterSetupProperties.Speed);
                            break;
                        // PARITY
                        case eTransmitterSetupProperties.Parity:
                            viewmodel.ParityTextVisible = Visibility.Visible;
                            viewmodel.ParityVisible = Visibility.Hidden;
                            viewmodel.Editing = true;
                            KeyboardFocus(eTransmitterSetupProperties.Parity);
                            break;
                        // ACCEPT
                        case eTransmitterSetupProperties.Accept:
                            viewmodel.AcceptTextVisible = Visibility.Visible;
                            viewmodel.AcceptVisible = Visibility.Hidden;
                            viewmodel.Editing = true;
                            KeyboardFocus(eTransmitterSetupProperties.Accept);
                            break;
                        default:
                            return;
                    }
                    break;

                // TECLA NEXT
                case eKeyBoardActions.KeyNextPressed:
                    // Next commits any pending edit of the active field and moves the marker and
                    // focus to the following field. The ring runs MailBox, Channel, Label, SDI,
                    // Data, Rate, Speed, Parity, Accept and back to MailBox, and the next field is
                    // set to show its control rather than its overlay.
                    switch (_ctrlgotfocus)
                    {
                        // MAILBOX
                        case eTransmitterSetupProperties.MailBox:
                            if (viewmodel.Editing)
                            {
                                viewmodel.MailBoxNumVisible = Visibility.Visible;
                                viewmodel.MailBoxTextVisible = Visibility.Hidden;
                                // An empty text means 0. The text holds at most three decimal
                                // digits, so the largest input, 999, fits Convert.ToInt16.
                                int mailbox = viewmodel.MailBoxText.Length > 0 ? Convert.ToInt16(viewmodel.MailBoxText) : 0;
                                // If the parsed number is not contained in Enumerable.Range built
                                // from the IntegerUpDown's Minimum and Maximum, the control's
                                // Maximum is stored in its place.
                                viewmodel.MailBox = (short)(Enumerable.Range(MailBoxNum.Minimum.Value, MailBoxNum.Maximum.Value).Contains(mailbox) ? mailbox : MailBoxNum.Maximum.Value);
                                viewmodel.Editing = false;
                            }
                            viewmodel.MailBoxImageVisible = Visibility.Hidden;
                            // The marker moves in two steps: the current field's marker is hidden
                            // and the next field's marker is shown.
                            viewmodel.ChannelImageVisible = Visibility.Visible;
                            viewmodel.ChannelVisible = Visibility.Visible;
                            viewmodel.ChannelTextVisible = Visibility.Hidden;
                            // Going through KeyboardFocus also sets _ctrlgotfocus, so the next key
                            // acts on Channel.
                            KeyboardFocus(eTransmitterSetupProperties.Channel);
                            break;
                        // CHANNEL
                        case eTransmitterSetupProperties.Channel:
                            // Combo-box fields have no typed text to parse. Committing them only
                            // swaps the overlay back for the control and ends Editing.
                            if (viewmodel.Editing)
                            {
                                viewmodel.ChannelVisible = Visibility.Visible;
                                viewmodel.ChannelTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.ChannelImageVisible = Visibility.Hidden;
                            viewmodel.LabelImageVisible = Visibility.Visible;
                            viewmodel.LabelValueVisible = Visibility.Visible;
                            viewmodel.LabelTextVisible = Visibility.Hidden;
                            KeyboardFocus(eTransmitterSetupProperties.Label);
                            break;
                        // LABEL
                        case eTransmitterSetupProperties.Label:
                            if (viewmodel.Editing)
                            {
                                viewmodel.LabelValueVisible = Visibility.Visible;
                                viewmodel.LabelTextVisible = Visibility.Hidden;
                                // The label text holds octal digits but is parsed as decimal,
                                // which keeps the same digit string. For example, "17" becomes 17
                                // and is stored as "017" after padding to three characters.
                                int label = viewmodel.LabelText.Length > 0 ? Convert.ToInt16(viewmodel.LabelText) : 0;
                                // Enumerable.Range(0, 377) contains 0 through 376, and any other
                                // value is stored as "377". So "5" gives "005", while "400" and
                                // "377" both give "377".
                                viewmodel.Label = Enumerable.Range(0, 377).Contains(label) ? label.ToString().PadLeft(3, '0') : "377";
                                viewmodel.Editing = false;
                            }
                            viewmodel.LabelImageVisible = Visibility.Hidden;
                            viewmodel.SDIImageVisible = Visibility.Visible;
                            viewmodel.SDIValueVisible = Visibility.Visible;
                            viewmodel.SDITextVisible = Visibility.Hidden;
                            KeyboardFocus(eTransmitterSetupProperties.SDI);
                            break;
                        // SDI
                        case eTransmitterSetupProperties.SDI:
                            if (viewmodel.Editing)
                            {
                                viewmodel.SDIValueVisible = Visibility.Visible;
                                viewmodel.SDITextVisible = Visibility.Hidden;
                                // The SDI text holds at most one digit, so the parsed value is 0
                                // to 9 before the range check against SDIValue's limits.
                                int sdi = viewmodel.SDIText.Length > 0 ? Convert.ToInt16(viewmodel.SDIText) : 0;
                                viewmodel.SDI = Enumerable.Range(SDIValue.Minimum.Value, SDIValue.Maximum.Value).Contains(sdi) ? sdi : (short)SDIValue.Maximum;
                                viewmodel.Editing = false;
                            }
                            viewmodel.SDIImageVisible = Visibility.Hidden;
                            viewmodel.DataImageVisible = Visibility.Visible;
                            viewmodel.DataVisible = Visibility.Visible;
                            viewmodel.DataTextVisible = Visibility.Hidden;
                            KeyboardFocus(eTransmitterSetupProperties.Data);
                            break;
                        // DATA
                        case eTransmitterSetupProperties.Data:
                            if (viewmodel.Editing)
                            {
                                viewmodel.DataVisible = Visibility.Visible;
                                viewmodel.DataTextVisible = Visibility.Hidden;
                                // Data text is parsed as hex, up to six digits (at most 0xFFFFFF),
                                // and stored in the view model as a decimal string. For example,
                                // "1A" gives 26, which is stored as "26".
                                int data = viewmodel.DataText.Length > 0 ? Convert.ToInt32(viewmodel.DataText, 16) : 0;
                                // A value not contained in the range built from DataValue's
                                // Minimum and Maximum is replaced by DataValue's Maximum before it
                                // is turned into a string.
                                viewmodel.Data = (Enumerable.Range(DataValue.Minimum.Value, DataValue.Maximum.Value).Contains(data) ? data : (int)DataValue.Maximum).ToString();
                                viewmodel.Editing = false;
                            }
                            viewmodel.DataImageVisible = Visibility.Hidden;
                            viewmodel.RateImageVisible = Visibility.Visible;
                            viewmodel.RateVisible = Visibility.Visible;
                            viewmodel.RateTextVisible = Visibility.Hidden;
                            KeyboardFocus(eTransmitterSetupProperties.Rate);
                            break;
                        // RATE
                        case eTransmitterSetupProperties.Rate:
                            if (viewmodel.Editing)
                            {
                                viewmodel.RateVisible = Visibility.Visible;
                                viewmodel.RateTextVisible = Visibility.Hidden;
                                // Same parse and fallback pattern as the mailbox, using
                                // RateValue's limits.
                                int rate = viewmodel.RateText.Length > 0 ? Convert.ToInt16(viewmodel.RateText) : 0;
                                viewmodel.Rate = (short)(Enumerable.Range(RateValue.Minimum.Value, RateValue.Maximum.Value).Contains(rate) ? rate : RateValue.Maximum.Value);
                                viewmodel.Editing = false;
                            }
                            viewmodel.RateImageVisible = Visibility.Hidden;
                            viewmodel.RateMSecImageVisible = Visibility.Visible;
                            viewmodel.RateMsecVisible = Visibility.Visible;
                            viewmodel.RateMsecTextVisible = Visibility.Hidden;
                            // After Rate comes the RateMsec control, which is the Speed member.
                            KeyboardFocus(eTransmitterSetupProperties.Speed);
                            break;
                        // SPEED
                        case eTransmitterSetupProperties.Speed:
                            if (viewmodel.Editing)
                            {
                                viewmodel.RateMsecVisible = Visibility.Visible;
                                viewmodel.RateMsecTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.RateMSecImageVisible = Visibility.Hidden;
                            viewmodel.ParityImageVisible = Visibility.Visible;
                            viewmodel.ParityVisible = Visibility.Visible;
                            viewmodel.ParityTextVisible = Visibility.Hidden;
                            KeyboardFocus(eTransmitterSetupProperties.Parity);
                            break;
                        // PARITY
                        case eTransmitterSetupProperties.Parity:
                            if (viewmodel.Editing)
                            {
                                viewmodel.ParityVisible = Visibility.Visible;
                                viewmodel.ParityTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.ParityImageVisible = Visibility.Hidden;
                            viewmodel.AcceptImageVisible = Visibility.Visible;
                            viewmodel.AcceptVisible = Visibility.Visible;
                            viewmodel.AcceptTextVisible = Visibility.Hidden;
                            KeyboardFocus(eTransmitterSetupProperties.Accept);
                            break;
                        // ACCEPT
                        case eTransmitterSetupProperties.Accept:
                            if (viewmodel.Editing)
                            {
                                viewmodel.AcceptVisible = Visibility.Visible;
                                viewmodel.AcceptTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.AcceptImageVisible = Visibility.Hidden;
                            viewmodel.MailBoxImageVisible = Visibility.Visible;
                            viewmodel.MailBoxNumVisible = Visibility.Visible;
                            viewmodel.MailBoxTextVisible = Visibility.Hidden;
                            // Accept wraps back to the mailbox, which closes the ring.
                            KeyboardFocus(eTransmitterSetupProperties.MailBox);
                            break;
                        default:
                            return;
                    }
                    break;
                // TECLA ENTER
                case eKeyBoardActions.KeyEnterPressed:
                    // Enter commits the same way as Next but stays on the active field. Its marker
                    // is left as it is, and focus is set again on the same control.
                    switch (_ctrlgotfocus)
                    {
                        // MAILBOX
                        case eTransmitterSetupProperties.MailBox:
                            if (viewmodel.Editing)
                            {
                                viewmodel.MailBoxNumVisible = Visibility.Visible;
                                viewmodel.MailBoxTextVisible = Visibility.Hidden;
                                int mailbox = viewmodel.MailBoxText.Length > 0 ? Convert.ToInt16(viewmodel.MailBoxText) : 0;
                                viewmodel.MailBox = (short)(Enumerable.Range(MailBoxNum.Minimum.Value, MailBoxNum.Maximum.Value).Contains(mailbox) ? mailbox : MailBoxNum.Maximum.Value);
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eTransmitterSetupProperties.MailBox);
                            break;
                        // CHANNEL
                        case eTransmitterSetupProperties.Channel:
                            if (viewmodel.Editing)
                            {
                                viewmodel.ChannelVisible = Visibility.Visible;
                                viewmodel.ChannelTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eTransmitterSetupProperties.Channel);
                            break;
                        // LABEL
                        case eTransmitterSetupProperties.Label:
                            if (viewmodel.Editing)
                            {
                                viewmodel.LabelValueVisible = Visibility.Visible;
                                viewmodel.LabelTextVisible = Visibility.Hidden;
                                int label = viewmodel.LabelText.Length > 0 ? Convert.ToInt16(viewmodel.LabelText) : 0;
                                // Same conversion as in the Next branch: "5" is stored as "005"
                                // and "400" as "377".
                                viewmodel.Label = Enumerable.Range(0, 377).Contains(label) ? label.ToString().PadLeft(3, '0') : "377";
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eTransmitterSetupProperties.Label);
                            break;
                        // SDI
                        case eTransmitterSetupProperties.SDI:
                            if (viewmodel.Editing)
                            {
                                viewmodel.SDIValueVisible = Visibility.Visible;
                                viewmodel.SDITextVisible = Visibility.Hidden;
                                int sdi = viewmodel.SDIText.Length > 0 ? Convert.ToInt16(viewmodel.SDIText) : 0;
                                viewmodel.SDI = (short)(Enumerable.Range(SDIValue.Minimum.Value, SDIValue.Maximum.Value).Contains(sdi) ? sdi : SDIValue.Maximum.Value);
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eTransmitterSetupProperties.SDI);
                            break;
                        // DATA
                        case eTransmitterSetupProperties.Data:
                            if (viewmodel.Editing)
                            {
                                viewmodel.DataVisible = Visibility.Visible;
                                viewmodel.DataTextVisible = Visibility.Hidden;
                                // This path parses Data as uint and casts it to int for the range
                                // check. For up to six hex digits the number is the same as in the
                                // Next and move paths, and the stored string is its decimal form.
                                uint data = (uint)(viewmodel.DataText.Length > 0 ? Convert.ToUInt32(viewmodel.DataText, 16) : 0);
                                viewmodel.Data = ((uint)(Enumerable.Range(DataValue.Minimum.Value, DataValue.Maximum.Value).Contains((int)data) ? (int)data : (int)DataValue.Maximum)).ToString();
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eTransmitterSetupProperties.Data);
                            break;
                        // RATE
                        case eTransmitterSetupProperties.Rate:
                            if (viewmodel.Editing)
                            {
                                viewmodel.RateVisible = Visibility.Visible;
                                viewmodel.RateTextVisible = Visibility.Hidden;
                                int rate = viewmodel.RateText.Length > 0 ? Convert.ToInt16(viewmodel.RateText) : 0;
                                viewmodel.Rate = (short)(Enumerable.Range(RateValue.Minimum.Value, RateValue.Maximum.Value).Contains(rate) ? rate : RateValue.Maximum.Value);
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eTransmitterSetupProperties.Rate);
                            break;
                        // SPEED
                        case eTransmitterSetupProperties.Speed:
                            if (viewmodel.Editing)
                            {
                                viewmodel.RateMsecVisible = Visibility.Visible;
                                viewmodel.RateMsecTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eTransmitterSetupProperties.Speed);
                            break;
                        // PARITY
                        case eTransmitterSetupProperties.Parity:
                            if (viewmodel.Editing)
                            {
                                viewmodel.ParityVisible = Visibility.Visible;
                                viewmodel.ParityTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eTransmitterSetupProperties.Parity);
                            break;
                        // ACCEPT
                        case eTransmitterSetupProperties.Accept:
                            if (viewmodel.Editing)
                            {
                                viewmodel.AcceptVisible = Visibility.Visible;
                                viewmodel.AcceptTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            KeyboardFocus(eTransmitterSetupProperties.Accept);
                            break;
                        default:
                            break;
                    }
                    break;
                //Tecla Home
                case eKeyBoardActions.KeyExitPressed:
                    // Going back leaves the page. Its Unloaded handler hides the markers and saves
                    // the view model.
                    NavigationService.GoBack();
                    break;
                // TECLA CLR
                case eKeyBoardActions.KeyCLRPressed:
                    // On a text field, CLR enters edit mode with an empty text, which commits as 0
                    // if it is confirmed without digits and is then range-checked. On a combo-box
                    // field, CLR steps to the next item instead.
                    switch (_ctrlgotfocus)
                    {
                        // MAILBOX
                        case eTransmitterSetupProperties.MailBox:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.MailBoxNumVisible = Visibility.Hidden;
                                viewmodel.MailBoxTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            viewmodel.MailBoxText = string.Empty;
                            break;
                        // CHANNEL
                        case eTransmitterSetupProperties.Channel:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.ChannelVisible = Visibility.Hidden;
                                viewmodel.ChannelTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            // The selection index advances by one and wraps. With three items,
                            // index 2 goes back to 0.
                            viewmodel.Channel = viewmodel.Channel + 1 >= Channel.Items.Count ? 0 : viewmodel.Channel + 1;
                            // The overlay text comes from the Content of the item at the new
                            // index, so the cast requires every Channel item to be a ComboBoxItem.
                            viewmodel.ChannelText = ((ComboBoxItem)Channel.Items[viewmodel.Channel]).Content.ToString();
                            break;
                        // LABEL
                        case eTransmitterSetupProperties.Label:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.LabelValueVisible = Visibility.Hidden;
                                viewmodel.LabelTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            viewmodel.LabelText = string.Empty;
                            break;
                        // SDI
                        case eTransmitterSetupProperties.SDI:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.SDIValueVisible = Visibility.Hidden;
                                viewmodel.SDITextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            viewmodel.SDIText = string.Empty;
                            break;
                        // DATA
                        case eTransmitterSetupProperties.Data:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.DataVisible = Visibility.Hidden;
                                viewmodel.DataTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            viewmodel.DataText = string.Empty;
                            break;
                        // RATE
                        case eTransmitterSetupProperties.Rate:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.RateVisible = Visibility.Hidden;
                                viewmodel.RateTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            viewmodel.RateText = string.Empty;
                            break;
                        // SPEED
                        case eTransmitterSetupProperties.Speed:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.RateMsecVisible = Visibility.Hidden;
                                viewmodel.RateMsecTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            // Speed cycles through the RateMsec items in the same way, and its
                            // overlay shows the selected item's content.
                            viewmodel.Speed = viewmodel.Speed + 1 >= RateMsec.Items.Count ? 0 : viewmodel.Speed + 1;
                            viewmodel.RateMsecText = ((ComboBoxItem)RateMsec.Items[viewmodel.Speed]).Content.ToString();
                            break;
                        // PARITY
                        case eTransmitterSetupProperties.Parity:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.ParityVisible = Visibility.Hidden;
                                viewmodel.ParityTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            // Parity cycles through ParityValue's items, wrapping to 0 after the
                            // last one.
                            viewmodel.Parity = viewmodel.Parity + 1 >= ParityValue.Items.Count ? 0 : viewmodel.Parity + 1;
                            viewmodel.ParityText = ((ComboBoxItem)ParityValue.Items[viewmodel.Parity]).Content.ToString();
                            break;
                        // ACCEPT
                        case eTransmitterSetupProperties.Accept:
                            if (!viewmodel.Editing)
                            {
                                viewmodel.AcceptVisible = Visibility.Hidden;
                                viewmodel.AcceptTextVisible = Visibility.Visible;
                                viewmodel.Editing = true;
                            }
                            // Accept cycles through AcceptValue's items. A new selection here
                            // changes the view model's Accept value, which is the property that
                            // HandleEventPropertyOnChanged watches.
                            viewmodel.Accept = viewmodel.Accept + 1 >= AcceptValue.Items.Count ? 0 : viewmodel.Accept + 1;
                            viewmodel.AcceptText = ((ComboBoxItem)AcceptValue.Items[viewmodel.Accept]).Content.ToString();
                            break;
                        default:
                            return;
                    }
                    break;
                // MOVERSE AL ELEMENTO INDICADO
                case eKeyBoardActions.MoveFocusToControl:                 

                    // _ctrlgotfocus still names the field being left here, because the
                    // GotKeyboardFocus handlers update it only after this call returns. This first
                    // switch commits that field's pending edit and hides its marker.
                    switch (_ctrlgotfocus)
                    {
                        // MAILBOX
                        case eTransmitterSetupProperties.MailBox:
                            if (viewmodel.Editing)
                            {
                                viewmodel.MailBoxNumVisible = Visibility.Visible;
                                viewmodel.MailBoxTextVisible = Visibility.Hidden;
                                // Same parse and fallback as the Next and Enter paths, so a
                                // mailbox edit left by clicking elsewhere is committed, not
                                // dropped.
                                int mailbox = viewmodel.MailBoxText.Length > 0 ? Convert.ToInt16(viewmodel.MailBoxText) : 0;
                                viewmodel.MailBox = (short)(Enumerable.Range(MailBoxNum.Minimum.Value, MailBoxNum.Maximum.Value).Contains(mailbox) ? mailbox : MailBoxNum.Maximum.Value);
                                viewmodel.Editing = false;
                            }
                            viewmodel.MailBoxImageVisible = Visibility.Hidden;
                            break;
                        // CHANNEL
                        case eTransmitterSetupProperties.Channel:
                            if (viewmodel.Editing)
                            {
                                viewmodel.ChannelVisible = Visibility.Visible;
                                viewmodel.ChannelTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.ChannelImageVisible = Visibility.Hidden;
                            break;
                        // LABEL
                        case eTransmitterSetupProperties.Label:
                            if (viewmodel.Editing)
                            {
                                viewmodel.LabelValueVisible = Visibility.Visible;
                                viewmodel.LabelTextVisible = Visibility.Hidden;
                                int label = viewmodel.LabelText.Length > 0 ? Convert.ToInt16(viewmodel.LabelText) : 0;
                                viewmodel.Label = Enumerable.Range(0, 377).Contains(label) ? label.ToString().PadLeft(3, '0') : "377";
                                viewmodel.Editing = false;
                            }
                            viewmodel.LabelImageVisible = Visibility.Hidden;
                            break;
                        // SDI
                        case eTransmitterSetupProperties.SDI:
                            if (viewmodel.Editing)
                            {
                                viewmodel.SDIValueVisible = Visibility.Visible;
                                viewmodel.SDITextVisible = Visibility.Hidden;
                                int sdi = viewmodel.SDIText.Length > 0 ? Convert.ToInt16(viewmodel.SDIText) : 0;
                                viewmodel.SDI = Enumerable.Range(SDIValue.Minimum.Value, SDIValue.Maximum.Value).Contains(sdi) ? sdi : (short)SDIValue.Maximum;
                                viewmodel.Editing = false;
                            }
                            viewmodel.SDIImageVisible = Visibility.Hidden;
                            break;
                        // DATA
                        case eTransmitterSetupProperties.Data:
                            if (viewmodel.Editing)
                            {
                                viewmodel.DataVisible = Visibility.Visible;
                                viewmodel.DataTextVisible = Visibility.Hidden;
                                int data = viewmodel.DataText.Length > 0 ? Convert.ToInt32(viewmodel.DataText, 16) : 0;
                                viewmodel.Data = (Enumerable.Range(DataValue.Minimum.Value, DataValue.Maximum.Value).Contains(data) ? data : (int)DataValue.Maximum).ToString();
                                viewmodel.Editing = false;
                            }
                            viewmodel.DataImageVisible = Visibility.Hidden;
                            break;
                        // RATE
                        case eTransmitterSetupProperties.Rate:
                            if (viewmodel.Editing)
                            {
                                viewmodel.RateVisible = Visibility.Visible;
                                viewmodel.RateTextVisible = Visibility.Hidden;
                                int rate = viewmodel.RateText.Length > 0 ? Convert.ToInt16(viewmodel.RateText) : 0;
                                viewmodel.Rate = (short)(Enumerable.Range(RateValue.Minimum.Value, RateValue.Maximum.Value).Contains(rate) ? rate : RateValue.Maximum.Value);
                                viewmodel.Editing = false;
                            }
                            viewmodel.RateImageVisible = Visibility.Hidden;
                            break;
                        // SPEED
                        case eTransmitterSetupProperties.Speed:
                            if (viewmodel.Editing)
                            {
                                viewmodel.RateMsecVisible = Visibility.Visible;
                                viewmodel.RateMsecTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.RateMSecImageVisible = Visibility.Hidden;
                            break;
                        // PARITY
                        case eTransmitterSetupProperties.Parity:
                            if (viewmodel.Editing)
                            {
                                viewmodel.ParityVisible = Visibility.Visible;
                                viewmodel.ParityTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.ParityImageVisible = Visibility.Hidden;
                            break;
                        // ACCEPT
                        case eTransmitterSetupProperties.Accept:
                            if (viewmodel.Editing)
                            {
                                viewmodel.AcceptVisible = Visibility.Visible;
                                viewmodel.AcceptTextVisible = Visibility.Hidden;
                                viewmodel.Editing = false;
                            }
                            viewmodel.AcceptImageVisible = Visibility.Hidden;
                            break;
                        default:
                            break;
                    }

                    // value must be a boxed eTransmitterSetupProperties, or the cast throws. This
                    // second switch shows the entered field's marker and its control rather than
                    // its overlay, and focus is left to the click itself. For example, clicking
                    // Rate while typing a mailbox number commits that number, hides the mailbox
                    // marker and shows the rate marker.
                    switch ((eTransmitterSetupProperties)value)
                    {
                        // MAILBOX
                        case eTransmitterSetupProperties.MailBox:
                            viewmodel.MailBoxImageVisible = Visibility.Visible;
                            viewmodel.MailBoxNumVisible = Visibility.Visible;
                            viewmodel.MailBoxTextVisible = Visibility.Hidden;
                            break;
                        // CHANNEL
                        case eTransmitterSetupProperties.Channel:
                            viewmodel.ChannelImageVisible = Visibility.Visible;
                            viewmodel.ChannelVisible = Visibility.Visible;
                            viewmodel.ChannelTextVisible = Visibility.Hidden;
                            break;
                        // LABEL
                        case eTransmitterSetupProperties.Label:
                            viewmodel.LabelImageVisible = Visibility.Visible;
                            viewmodel.LabelValueVisible = Visibility.Visible;
                            viewmodel.LabelTextVisible = Visibility.Hidden;
                            break;
                        // SDI
                        case eTransmitterSetupProperties.SDI:
                            viewmodel.SDIImageVisible = Visibility.Visible;
                            viewmodel.SDIValueVisible = Visibility.Visible;
                            viewmodel.SDITextVisible = Visibility.Hidden;
                            break;
                        // DATA
                        case eTransmitterSetupProperties.Data:
                            viewmodel.DataImageVisible = Visibility.Visible;
                            viewmodel.DataVisible = Visibility.Visible;
                            viewmodel.DataTextVisible = Visibility.Hidden;
                            break;
                        // RATE
                        case eTransmitterSetupProperties.Rate:
                            viewmodel.RateImageVisible = Visibility.Visible;
                            viewmodel.RateVisible = Visibility.Visible;
                            viewmodel.RateTextVisible = Visibility.Hidden;
                            break;
                        // SPEED
                        case eTransmitterSetupProperties.Speed:
                            viewmodel.RateMSecImageVisible = Visibility.Visible;
                            viewmodel.RateMsecVisible = Visibility.Visible;
                            viewmodel.RateMsecTextVisible = Visibility.Hidden;
                            break;
                        // PARITY
                        case eTransmitterSetupProperties.Parity:
                            viewmodel.ParityImageVisible = Visibility.Visible;
                            viewmodel.ParityVisible = Visibility.Visible;
                            viewmodel.ParityTextVisible = Visibility.Hidden;
                            break;
                        // ACCEPT
                        case eTransmitterSetupProperties.Accept:
                            viewmodel.AcceptImageVisible = Visibility.Visible;
                            viewmodel.AcceptVisible = Visibility.Visible;
                            viewmodel.AcceptTextVisible = Visibility.Hidden;
                            break;
                        // Any other value leaves the markers as the first switch set them.
                        default:
                            break;
                    }
                    break;
            }
        }
    }
}
