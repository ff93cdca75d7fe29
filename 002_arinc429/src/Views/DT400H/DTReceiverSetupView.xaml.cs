/*
 * Implements the keyboard-driven receiver setup page: a fixed set of combo boxes and digit
 * spinners bound to a DTReceiverSetupViewModel, navigated and edited through the actions passed to
 * UpdateUIElement. Each control's GotKeyboardFocus handler records which setting is active in
 * _ctrlgotfocus, and every action branch switches on that value to decide what to change and where
 * focus goes next. Three pieces of shared state gate the actions: an open help ToolTip, an armed
 * CLR reset (_pendingreset), and a pending return from the receiver view (_showingrcvview), which
 * Page_Loaded consumes to copy back the channel and data format. View-model property changes are
 * watched so that turning a receiver on or off is written to a connected BLE or serial device.
 */
using arinc429.Helpers;
using arinc429.Models;
using arinc429.ViewModels.DT400H;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;


namespace arinc429.Views.DT400H 
{
    /// <summary>
    /// Interaction logic for DTReceiverSetupView.xaml
    /// </summary>
    public partial class DTReceiverSetupView : Page
    {
        /// <summary>
        /// Logical identity of the setting whose control last took keyboard focus. It is written by
        /// the GotKeyboardFocus handlers below and read by every switch in UpdateUIElement, so an
        /// action always applies to this setting rather than to whichever element WPF currently
        /// reports as focused.
        /// </summary>
        private eDTReceiverSetupProperties _ctrlgotfocus;
        /// <summary>
        /// True between a first CLR press and the next reset-handling key. While it is set, most
        /// actions in UpdateUIElement are diverted to DoPendingReset instead of their normal
        /// effect.
        /// </summary>
        private bool _pendingreset;
        /// <summary>
        /// Set when Enter navigates to the receiver view. The next Page_Loaded reads it to pull the
        /// channel and data format back from that view, then clears it so later loads skip the
        /// copy.
        /// </summary>
        private bool _showingrcvview;
        /// <summary>
        /// The element that last took focus, kept so focus can be restored after a reload or a
        /// cancelled reset. It stays null until the first Page_Loaded or the first GotKeyboardFocus
        /// handler assigns it.
        /// </summary>
        private UIElement _elementgotfocus;
        /// <summary>
        /// Created on the first Enter that opens the receiver view and reused on every later Enter,
        /// so that view keeps its state between visits.
        /// </summary>
        private DTReceiverView _receiverview;            
        /// <summary>
        /// The constructor binds this exact instance as DataContext and subscribes to its
        /// PropertyChanged. Assigning a new instance through the ViewModel setter changes neither
        /// the binding nor the subscription.
        /// </summary>
        public DTReceiverSetupViewModel _viewmodel = new DTReceiverSetupViewModel();
        /// <summary>
        /// Captured once, when the page is constructed.
        /// </summary>
        private MainWindow rootPage = MainWindow.Current;
        /// <summary>
        /// One ToolTip shared by every help screen. Its IsOpen state acts as a mode flag: while it
        /// is open, most actions in UpdateUIElement are ignored, and Enter only closes it.
        /// </summary>
        private ToolTip _tooltip = new ToolTip();

        public DTReceiverSetupViewModel ViewModel
        {
            get { return _viewmodel; }
            set { _viewmodel = value; }
        }

        /// <summary>
        /// Setting this from outside changes which case UpdateUIElement takes. It does not move
        /// keyboard focus.
        /// </summary>
        public eDTReceiverSetupProperties ControlGotFocus
        {
            get { return _ctrlgotfocus; }
            set { _ctrlgotfocus = value; }
        }

        public ToolTip HelpToolTip
        {
            get { return _tooltip; }
            set { _tooltip = value; }
        }

        /// <summary>
        /// Exposed so that callers outside the page can check whether a CLR reset is waiting for
        /// confirmation. gvRcvSetup_PreviewKeyDown uses it to decide whether Escape is forwarded at
        /// all.
        /// </summary>
        public bool PendingReset
        {
            get { return _pendingreset; }
            set { _pendingreset = value; }
        }

        public DTReceiverView ReceiverView
        {
            get { return _receiverview; }
            set { _receiverview = value; }
        }

        /// <summary>
        /// Cleared by Page_Loaded after it copies the receiver view's channel back into the view
        /// model.
        /// </summary>
        public bool ShowingReceiverView
        {
            get { return _showingrcvview; }
            set { _showingrcvview = value; }
        }


        /// <summary>
        /// The view model is bound and subscribed here, before the page is loaded. Because of this
        /// order, every later property change, including changes made by Page_Loaded, reaches
        /// HandleSettingChanged.
        /// </summary>
        public DTReceiverSetupView()
        {
            InitializeComponent();
            // Makes the XAML bindings of the setup controls resolve against _viewmodel.
            DataContext = _viewmodel;
            // Routes every view-model property change to HandleSettingChanged. That handler acts
            // only on names that match an eDTReceiverSetupProperties member.
            _viewmodel.PropertyChanged += HandleSettingChanged;
        }
      
        /// <summary>
        /// Runs on every load of the page, including each return from the receiver view. First it
        /// syncs the channel and format if that view was shown, then it restores keyboard focus.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        { 
            // Only after an Enter-driven visit to the receiver view. On a plain first load
            // _receiverview is still null and the view model keeps its own values.
            if (_showingrcvview && (_receiverview != null))
            {
                // Maps the receiver view's channel back to the 0-based index the setup page uses
                // (RCV1 to 0, RCV2 to 1). The same index selects the App.DT400Setup entry whose
                // stored data format is copied into the view model. Any other channel value leaves
                // both properties unchanged.
                switch (_receiverview.Channel)
                {
                    case eDT400Channels.RCV1:
                        _viewmodel.Channel = 0;
                        _viewmodel.DataFormat = (int)App.DT400Setup[0].DataFormat;
                        break;
                    case eDT400Channels.RCV2:
                        _viewmodel.Channel = 1;
                        _viewmodel.DataFormat = (int)App.DT400Setup[1].DataFormat;
                        break;
                }
                // Cleared so that a later load without a receiver-view visit does not overwrite
                // the user's edits with the receiver's settings again.
                _showingrcvview = false;
            }
            // A null element means no control has taken focus yet on this page. Focus starts on
            // Channel, and _elementgotfocus is seeded so that later loads go to the else branch.
            if (_elementgotfocus == null)
            {
                Keyboard.Focus(Channel);
                SendKeys.Send(System.Windows.Input.Key.Tab);
                _elementgotfocus = Channel;
            }
            else
            {
                // On later loads, focus goes back to the control used last. Its GotKeyboardFocus
                // handler then sets _ctrlgotfocus to match again.
                Keyboard.Focus(_elementgotfocus);
            }
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Pushes a receiver on/off change to the instrument. The message is built from Setting,
        /// not from the event arguments, and it targets the channel selected at the moment the
        /// event fires. Being async void, the handler hands control back to the setter that raised
        /// the event once the write is awaited.
        /// </summary>
        private async void HandleSettingChanged(object sender, PropertyChangedEventArgs e)
        {
            // Nothing is sent unless at least one transport, BLE or serial, reports a connection.
            // Changes made while disconnected are not replayed later from here.
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                // The property name has to match an enum member name exactly; Enum.IsDefined with
                // a string is case-sensitive. Names such as PressEnter or DTChannel that are not
                // members are ignored here.
                if (Enum.IsDefined(typeof(eDTReceiverSetupProperties), e.PropertyName))
                {
                    var result = Enum.Parse(typeof(eDTReceiverSetupProperties), e.PropertyName);
                    if (result is eDTReceiverSetupProperties)
                    {
                        // Only ReceiverOnOff causes a device write. Every other setup property
                        // that changes in the view model is left alone by this handler.
                        switch ((eDTReceiverSetupProperties)result)
                        {
                            case eDTReceiverSetupProperties.ReceiverOnOff:
                                // Channel index 0 (RCV1) sends the ARINC 429 output-mode message,
                                // and any other index sends the Rx2 output-mode message. Each
                                // message takes its mode from the matching Setting getter.
                                if (ViewModel.Channel == 0)
                                {
                                    await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()), false);
                                }
                                else
                                {
                                    await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()), false);
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ends an armed CLR reset, either confirming or cancelling it. The value decides which:
        /// text containing an uppercase C confirms, and anything else, including the null every
        /// call from gvRcvSetup_PreviewKeyDown passes, cancels. Both paths swap the PressEnter and
        /// PresCLR visibilities, which undoes the swap made when CLR armed the reset.
        /// </summary>
        private void DoPendingReset(object value)
        {
            Visibility visibility = Visibility.Hidden;
            _pendingreset = false;
            // The null check comes first, so a null value never reaches ToString and simply takes
            // the cancel path.
            if ((value != null) && value.ToString().Contains("C"))
            {
                // Resets the view model to its initial settings. The prompt swap below runs after
                // this call, so it acts on whatever visibilities Initialize leaves.
                _viewmodel.Initialize();
                visibility = _viewmodel.PressEnter;
                _viewmodel.PressEnter = _viewmodel.PresCLR;
                _viewmodel.PresCLR = visibility;
                // After a confirmed reset, focus returns to Channel, the first control, rather
                // than to the control that was active.
                Keyboard.Focus(Channel);
            }
            else
            {
                // Cancel path: the settings stay as they were, only the prompts are swapped back,
                // and focus returns to the last-used control.
                visibility = _viewmodel.PressEnter;
                _viewmodel.PressEnter = _viewmodel.PresCLR;
                _viewmodel.PresCLR = visibility;
                Keyboard.Focus(_elementgotfocus);
            }
        }

        /// <summary>
        /// Single dispatcher for every keypad-style action on this page. Each branch first checks
        /// the open help tooltip and the armed CLR reset, then switches on _ctrlgotfocus to act on
        /// the active setting. Value carries the key text for numeric and reset handling, and is
        /// null when called from gvRcvSetup_PreviewKeyDown.
        /// </summary>
        public void UpdateUIElement(eKeyBoardActions action, object value = null)
        {
            // Reused as the out target of every TryParse in the numeric branch. Its value matters
            // only right after a successful parse.
            int executeparse = 0;
            switch (action)
            {
                // A digit or hex key typed while a setting is active. Combo-box settings other
                // than Channel ignore the digit and only re-assert focus on their own control.
                case eKeyBoardActions.KeyNumericPressed:
                    // While a help tooltip is open, typed keys are dropped. Enter has to close the
                    // tooltip first.
                    if (_tooltip.IsOpen == false)
                    {
                        // With a reset armed, any typed key resolves it. The key's own text then
                        // decides between confirm and cancel in DoPendingReset.
                        if (_pendingreset)
                        {
                            DoPendingReset(value);
                        }
                        else
                        {
                            switch (_ctrlgotfocus)
                            {
                                // DisplayLines and EquipementId are group members with no control
                                // of their own here; only their per-digit members take input.
                                case eDTReceiverSetupProperties.DisplayLines:
                                case eDTReceiverSetupProperties.EquipementId:
                                    //not applicable to V10G / V8G
                                    break;
                                case eDTReceiverSetupProperties.Channel:
                                    // Keys are 1-based and channels are 0-based: "1" selects
                                    // RCV1 (0) and "2" RCV2 (1); any other key is rejected.
                                    if (int.TryParse(value.ToString(), out executeparse) && (executeparse == 1 || executeparse == 2))
                                    {
                                        _viewmodel.Channel = executeparse - 1;
                                    }
                                    Keyboard.Focus(Channel);
                                    break;
                                case eDTReceiverSetupProperties.DataFormat:
                                    Keyboard.Focus(DataFormat);
                                    break;
                                case eDTReceiverSetupProperties.ReceiverOnOff:
                                    Keyboard.Focus(RxOnOff);
                                    break;
                                case eDTReceiverSetupProperties.Interval:
                                    Keyboard.Focus(Interval);
                                    break;
                                case eDTReceiverSetupProperties.BusSpeed:
                                    Keyboard.Focus(BusSpeed);
                                    break;
                                case eDTReceiverSetupProperties.RcvDownload:
                                    Keyboard.Focus(RCVDownload);
                                    break;
                                case eDTReceiverSetupProperties.SelectLbls:
                                    Keyboard.Focus(SelectLbls);
                                    break;
                                case eDTReceiverSetupProperties.DisplayLineDigit1:
                                    // Enumerable.Range(0, 2) yields 0 and 1, so the first
                                    // display-line digit accepts only "0" or "1".
                                    var range = Enumerable.Range(0, 2);
                                    if (int.TryParse(value.ToString(), out executeparse) && range.Contains(executeparse))
                                    {
                                        // A valid first digit is stored and focus moves on to the
                                        // second digit. For example, "1" stores 1 and moves to
                                        // DisplayLine2, while "7" fails the range test and leaves
                                        // focus on DisplayLine1.
                                        _viewmodel.DisplayLineDigit1 = (byte)executeparse;
                                        Keyboard.Focus(DisplayLine2);
                                    }
                                    else
                                    {
                                        Keyboard.Focus(DisplayLine1);
                                    }
                                    break;
                                case eDTReceiverSetupProperties.DisplayLineDigit2:
                                    // Enumerable.Range(0, 5) accepts 0 through 4 for the second
                                    // display-line digit.
                                    var rangeDigit2 = Enumerable.Range(0, 5);
                                    if (int.TryParse(value.ToString(), out executeparse) && rangeDigit2.Contains(executeparse))
                                    {
                                        _viewmodel.DisplayLineDigit2 = (byte)executeparse;
                                    }
                                    // Focus returns to the first digit whether or not the key was
                                    // accepted. Typing "1" then "2" stores digit1 = 1 and digit2 =
                                    // 2, and leaves the cursor back on DisplayLine1.
                                    Keyboard.Focus(DisplayLine1);
                                    break;
                                case eDTReceiverSetupProperties.EquipmentIdDigit1:
                                    // Parsed as hexadecimal, so "B" becomes 11 and "F" becomes 15.
                                    // HexNumber does not accept a "0x" prefix. Invalid text leaves
                                    // the stored digit unchanged, but focus still advances.
                                    if (int.TryParse(value.ToString(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out executeparse))
                                    {             
                                        _viewmodel.EquipmentIdDigit1 = executeparse;
                                    }
                                    // The three equipment-ID digits form a ring: 1 to 2, 2 to 3,
                                    // and 3 back to 1 on each keypress.
                                    Keyboard.Focus(EquipmentId2);
                                    break;
                                case eDTReceiverSetupProperties.EquipmentIdDigit2:
                                    if (int.TryParse(value.ToString(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out executeparse))
                                    {
                                        _viewmodel.EquipmentIdDigit2 = executeparse;
                                    }
                                    Keyboard.Focus(EquipmentId3);
                                    break;
                                case eDTReceiverSetupProperties.EquipmentIdDigit3:
                                    if (int.TryParse(value.ToString(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out executeparse))
                                    {
                                        _viewmodel.EquipmentIdDigit3 = executeparse;
                                    }
                                    Keyboard.Focus(EquipmentId1);
                                    break;
                                case eDTReceiverSetupProperties.BusMonitor:
                                    Keyboard.Focus(BusMonitor);
                                    break;
                            }
                        }
                    }
                    break;
                // Right arrow: steps the active setting to its next option, wrapping to the first.
                // Digit spinners do not change value here; they just move to the next digit.
                case eKeyBoardActions.MoveToNextValue:
                    if (_tooltip.IsOpen == false)
                    {
                        if (_pendingreset)
                        {
                            DoPendingReset(value);
                        }
                        else
                        {
                            switch (_ctrlgotfocus)
                            {
                                case eDTReceiverSetupProperties.DisplayLines:
                                case eDTReceiverSetupProperties.EquipementId:
                                    //not applicable to V10G / V8G
                                    break;
                                case eDTReceiverSetupProperties.Channel:
                                    // Masking with 1 toggles between the two channels: 0 becomes
                                    // 1, and 1 becomes 2 & 1 = 0.
                                    _viewmodel.Channel = (_viewmodel.Channel + 1) & 1;
                                    Keyboard.Focus(Channel);
                                    break;
                                case eDTReceiverSetupProperties.DataFormat:
                                    // Steps to the next combo-box index and wraps to 0 past the
                                    // last item. With three items, for example, index 1 becomes 2,
                                    // and index 2 becomes 0 because 3 is outside Range(0, 3). The
                                    // item count is read from the control, so the cycle follows
                                    // whatever the XAML lists.
                                    _viewmodel.DataFormat = Enumerable.Range(0, DataFormat.Items.Count).Contains(_viewmodel.DataFormat + 1) ? (_viewmodel.DataFormat + 1) : 0;
                                    Keyboard.Focus(DataFormat);
                                    break;
                                case eDTReceiverSetupProperties.ReceiverOnOff:
                                    // Same wrap-around stepping as DataFormat, bounded by the
                                    // number of RxOnOff items. This setter is the change
                                    // HandleSettingChanged sends to the device.
                                    _viewmodel.ReceiverOnOff = Enumerable.Range(0, RxOnOff.Items.Count).Contains(_viewmodel.ReceiverOnOff + 1) ? (_viewmodel.ReceiverOnOff + 1) : 0;
                                    Keyboard.Focus(RxOnOff);
                                    break;
                                case eDTReceiverSetupProperties.Interval:
                                    _viewmodel.Interval = Enumerable.Range(0, Interval.Items.Count).Contains(_viewmodel.Interval + 1) ? (_viewmodel.Interval + 1) : 0;
                                    Keyboard.Focus(Interval);
                                    break;
                                case eDTReceiverSetupProperties.BusSpeed:
                                    _viewmodel.BusSpeed = Enumerable.Range(0, BusSpeed.Items.Count).Contains(_viewmodel.BusSpeed + 1) ? (_viewmodel.BusSpeed + 1) : 0;
                                    Keyboard.Focus(BusSpeed);
                                    break;
                                case eDTReceiverSetupProperties.RcvDownload:
                                    _viewmodel.ReceiverDownload = Enumerable.Range(0, RCVDownload.Items.Count).Contains(_viewmodel.ReceiverDownload + 1) ? (_viewmodel.ReceiverDownload + 1) : 0;
                                    Keyboard.Focus(RCVDownload);
                                    break;
                                case eDTReceiverSetupProperties.SelectLbls:
                                    _viewmodel.Selectlabels = Enumerable.Range(0, SelectLbls.Items.Count).Contains(_viewmodel.Selectlabels + 1) ? (_viewmodel.Selectlabels + 1) : 0;
                                    Keyboard.Focus(SelectLbls);
                                    break;
                                // For the digit spinners, Right moves focus in the same order the
                                // numeric branch uses after a digit is accepted, without changing
                                // any digit.
                                case eDTReceiverSetupProperties.DisplayLineDigit1:
                                    Keyboard.Focus(DisplayLine2);
                                    break;
                                case eDTReceiverSetupProperties.DisplayLineDigit2:
                                    Keyboard.Focus(DisplayLine1);
                                    break;
                                case eDTReceiverSetupProperties.EquipmentIdDigit1:
                                    Keyboard.Focus(EquipmentId2);
                                    break;
                                case eDTReceiverSetupProperties.EquipmentIdDigit2:
                                    Keyboard.Focus(EquipmentId3);
                                    break;
                                case eDTReceiverSetupProperties.EquipmentIdDigit3:
                                    Keyboard.Focus(EquipmentId1);
                                    break;
                                case eDTReceiverSetupProperties.BusMonitor:
                                    // BusMonitor cycles through its items with the same
                                    // wrap-around rule as the other combo boxes.
                                    _viewmodel.BusMonitor = Enumerable.Range(0, BusMonitor.Items.Count).Contains(_viewmodel.BusMonitor + 1) ? (_viewmodel.BusMonitor + 1) : 0;
                                    Keyboard.Focus(BusMonitor);
                                    break;
                            }
                        }
                    }
                    break;
                // Down arrow: moves focus along a fixed ring of the ten main controls: Channel,
                // RxOnOff, BusSpeed, SelectLbls, EquipmentId1, DataFormat, Interval, RCVDownload,
                // DisplayLine1, BusMonitor, then back to Channel.
                case eKeyBoardActions.ChangeKeyboardFocusDownControl:
                    if (_tooltip.IsOpen == false)
                    {
                        if (_pendingreset)
                        {
                            DoPendingReset(value);
                        }
                        else
                        {
                            // The second and third digits of a multi-digit field are not part of
                            // the ring, so Down does nothing while one of them is active.
                            switch (_ctrlgotfocus)
                            {
                                case eDTReceiverSetupProperties.DisplayLines:
                                case eDTReceiverSetupProperties.EquipementId:
                                case eDTReceiverSetupProperties.DisplayLineDigit2:
                                case eDTReceiverSetupProperties.EquipmentIdDigit2:
                                case eDTReceiverSetupProperties.EquipmentIdDigit3:
                                    //not applicable to V10G / V8G
                                    break;
                                // Each case below moves to the next control in that ring. Changing
                                // one target here needs the matching case in the Up branch updated
                                // too, or the two directions stop being inverses.
                                case eDTReceiverSetupProperties.Channel:
                                    Keyboard.Focus(RxOnOff);
                                    break;
                                case eDTReceiverSetupProperties.DataFormat:
                                    Keyboard.Focus(Interval);
                                    break;
                                case eDTReceiverSetupProperties.ReceiverOnOff:
                                    Keyboard.Focus(BusSpeed);
                                    break;
                                case eDTReceiverSetupProperties.Interval:
                                    Keyboard.Focus(RCVDownload);
                                    break;
                                case eDTReceiverSetupProperties.BusSpeed:
                                    Keyboard.Focus(SelectLbls);
                                    break;
                                case eDTReceiverSetupProperties.RcvDownload:
                                    Keyboard.Focus(DisplayLine1);
                                    break;
                                case eDTReceiverSetupProperties.SelectLbls:
                                    Keyboard.Focus(EquipmentId1);
                                    break;
                                case eDTReceiverSetupProperties.DisplayLineDigit1:
                                    Keyboard.Focus(BusMonitor);
                                    break;
                                case eDTReceiverSetupProperties.EquipmentIdDigit1:
                                    Keyboard.Focus(DataFormat);
                                    break;
                                case eDTReceiverSetupProperties.BusMonitor:
                                    Keyboard.Focus(Channel);
                                    break;
                            }
                        }
                    }
                    break;
                // Up arrow: walks the same ring as Down in reverse order. Unlike the other
                // navigation branches, it runs without checking whether the help tooltip is open.
                case eKeyBoardActions.ChangeKeyboardFocusUpControl:
                    if (_pendingreset)
                    {
                        DoPendingReset(value);
                    }
                    else
                    {
                        // A pending reset takes priority here as well: Up resolves it (as a
                        // cancel, when value is null) instead of moving focus.
                        switch (_ctrlgotfocus)
                        {
                            case eDTReceiverSetupProperties.DisplayLines:
                            case eDTReceiverSetupProperties.EquipementId:
                            case eDTReceiverSetupProperties.DisplayLineDigit2:
                            case eDTReceiverSetupProperties.EquipmentIdDigit2:
                            case eDTReceiverSetupProperties.EquipmentIdDigit3:
                                //not applicable to V10G
                                break;
                            // Each target below is the control that Down would have come from, so
                            // Up followed by Down returns to the starting control.
                            case eDTReceiverSetupProperties.Channel:
                                Keyboard.Focus(BusMonitor);
                                break;
                            case eDTReceiverSetupProperties.DataFormat:
                                Keyboard.Focus(EquipmentId1);
                                break;
                            case eDTReceiverSetupProperties.ReceiverOnOff:
                                Keyboard.Focus(Channel);
                                break;
                            case eDTReceiverSetupProperties.Interval:
                                Keyboard.Focus(DataFormat);
                                break;
                            case eDTReceiverSetupProperties.BusSpeed:
                                Keyboard.Focus(RxOnOff);
                                break;
                            case eDTReceiverSetupProperties.RcvDownload:
                                Keyboard.Focus(Interval);
                                break;
                            case eDTReceiverSetupProperties.SelectLbls:
                                Keyboard.Focus(BusSpeed);
                                break;
                            case eDTReceiverSetupProperties.DisplayLineDigit1:
                                Keyboard.Focus(RCVDownload);
                                break;
                            case eDTReceiverSetupProperties.EquipmentIdDigit1:
                                Keyboard.Focus(SelectLbls);
                                break;
                            case eDTReceiverSetupProperties.BusMonitor:
                                Keyboard.Focus(DisplayLine1);
                                break;
                        }
                    }
                    break;
                // Left arrow: builds the help text for the active setting and opens it centred on
                // that control. For the second and third digits it moves focus back one digit
                // instead.
                case eKeyBoardActions.ShowTooltip:
                    if (_tooltip.IsOpen == false)
                    {
                        if (_pendingreset)
                        {
                            DoPendingReset(value);
                        }
                        else
                        {
                            // Each case builds its own text; the Clear right after construction
                            // has no effect on a fresh builder.
                            StringBuilder stringbuilder;
                            switch (_ctrlgotfocus)
                            {
                                case eDTReceiverSetupProperties.DisplayLines:
                                case eDTReceiverSetupProperties.EquipementId:
                                    //not applicable to V10G / V8G
                                    break;
                                // Every help screen follows the same steps: set the content,
                                // anchor it to the control, centre it, and open it.
                                // PlacementTarget is also what KeyEnterPressed uses to put focus
                                // back when the tooltip closes.
                                case eDTReceiverSetupProperties.Channel:
                                    stringbuilder = new StringBuilder();
                                    stringbuilder.Clear();
                                    stringbuilder.AppendLine("Receiver Channel Selection :");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("1 - To select channel 1.");
                                    stringbuilder.AppendLine("2 - To select channel 2.");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("Press ENTER to return to setup screen.");
                                    _tooltip.Content = stringbuilder.ToString();
                                    _tooltip.PlacementTarget = Channel;
                                    _tooltip.Placement = PlacementMode.Center;
                                    _tooltip.IsOpen = true;
                                    // StaysOpen is set to true, so the tooltip remains up until
                                    // the Enter branch sets IsOpen to false.
                                    _tooltip.StaysOpen = true;
                                    break;
                                // The longest help screen: it lists the display-format codes and
                                // shows one sample ARINC word rendered in several of those
                                // formats. The text is display-only and is not parsed anywhere in
                                // this page.
                                case eDTReceiverSetupProperties.DataFormat:
                                    stringbuilder = new StringBuilder();
                                    stringbuilder.Clear();
                                    stringbuilder.AppendLine("* DATA DISPLAY FORMATS HELP SCREEN *");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("ENG - Engineering units");
                                    stringbuilder.AppendLine("HEX19L - 19 bit data fields-hex-LSB 1st");
                                    stringbuilder.AppendLine("HEX19M - 19 bit data fields-hex-MSB 1st");
                                    stringbuilder.AppendLine("HEX32  - 32 bit hexadecimal");
                                    stringbuilder.AppendLine("BIN19L - 19 bit data fields-bin-LSB 1st");
                                    stringbuilder.AppendLine("BIN19M - 19 bit data fields-bin-MSB 1st");
                                    stringbuilder.AppendLine("BIN32  - 32 bit binary");
                                    stringbuilder.AppendLine("USER   - Previously defined user format");
                                    stringbuilder.AppendLine("EDIT   - Define/edit new data format");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("GRAPH  - Realtime graphic plot");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("Examples of Display Format Selections given the following sample ARINC word:");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("Data : Label 210   Equip. ID = 06");
                                    stringbuilder.AppendLine("Bit 32       24       16      9 8      1");
                                    stringbuilder.AppendLine("     01010100 11011001 10100010 00010001");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("ENG - Engineering units");
                                    stringbuilder.AppendLine("LBL  SDI 11-----Eng Data---- SSM Par msec");
                                    stringbuilder.AppendLine("210  10        -1427.12 KTS   10  1  0062");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("HEX19L - 19 bit data field-hex-LSB 1st");
                                    stringbuilder.AppendLine("LBL  SDI 11-Hex Data-29 SSM Par msec");
                                    stringbuilder.AppendLine("210  10      86636       10  1  0062");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("HEX19M - 19 bit data field-hex-MSB 1st");
                                    stringbuilder.AppendLine("LBL  SDI 29-Hex Data-11 SSM Par msec");
                                    stringbuilder.AppendLine("210  10      A6CD0       10  1  0062");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("HEX32  - 32 bit hexadecimal");
                                    stringbuilder.AppendLine("LBL  SDI 32-Hex Data-1 SSM Par msec");
                                    stringbuilder.AppendLine("210  10   54 D9 A2 11   10  1  0062");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("BIN19L - 19 bit data field-bin-LSB 1st");
                                    stringbuilder.AppendLine("LBL  SDI 11--Binary Data--29  SSM Par msec");
                                    stringbuilder.AppendLine("210  10  0001011001101100101   10  1  0062");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("BIN19M - 19 bit data field-bin-MSB 1st");
                                    stringbuilder.AppendLine("LBL  SDI 29--Binary Data--11  SSM Par msec");
                                    stringbuilder.AppendLine("210  10  1010011011001101000   10  1  0062");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("BIN32  - 32 bit binary");
                                    stringbuilder.AppendLine("LBL  32------|--Bin--|-Data--|------1 msec");
                                    stringbuilder.AppendLine("210  01010100110110011010001000010001 0062");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("Press ENTER to return to setup screen");
                                    _tooltip.Content = stringbuilder.ToString();
                                    _tooltip.PlacementTarget = DataFormat;
                                    _tooltip.Placement = PlacementMode.Center;
                                    _tooltip.IsOpen = true;
                                    _tooltip.StaysOpen = true;
                                    break;
                                case eDTReceiverSetupProperties.ReceiverOnOff:
                                    stringbuilder = new StringBuilder();
                                    stringbuilder.Clear();
                                    stringbuilder.AppendLine("Receiver Channel On/Off Options :");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("ON - To enable the channel for receiving data.");
                                    stringbuilder.AppendLine("OFF - To disable the channel.");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("Press ENTER to return to setup screen.");
                                    _tooltip.Content = stringbuilder.ToString();
                                    _tooltip.PlacementTarget = RxOnOff;
                                    _tooltip.Placement = PlacementMode.Center;
                                    _tooltip.IsOpen = true;
                                    _tooltip.StaysOpen = true;
                                    break;
                                case eDTReceiverSetupProperties.Interval:
                                    stringbuilder = new StringBuilder();
                                    stringbuilder.Clear();
                                    stringbuilder.AppendLine("Receiver Interval Format Selections :");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("INST - To display instantaneous interval in msec.");
                                    stringbuilder.AppendLine("MIN - To display minimum interval.");
                                    stringbuilder.AppendLine("MAX - To display maximum interval.");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("Press ENTER to return to setup screen.");
                                    _tooltip.Content = stringbuilder.ToString();
                                    _tooltip.PlacementTarget = Interval;
                                    _tooltip.Placement = PlacementMode.Center;
                                    _tooltip.IsOpen = true;
                                    _tooltip.StaysOpen = true;
                                    break;
                                case eDTReceiverSetupProperties.BusSpeed:
                                    stringbuilder = new StringBuilder();
                                    stringbuilder.Clear();
                                    stringbuilder.AppendLine("Receiver Bus Speed Selection :");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("12.5 - To select 12.5 KHz loww speed bus.");
                                    stringbuilder.AppendLine("100 - To select 100 KHz high speed bus.");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("Press ENTER to return to setup screen.");
                                    _tooltip.Content = stringbuilder.ToString();
                                    _tooltip.PlacementTarget = BusSpeed;
                                    _tooltip.Placement = PlacementMode.Center;
                                    _tooltip.IsOpen = true;
                                    _tooltip.StaysOpen = true;
                                    break;
                                case eDTReceiverSetupProperties.RcvDownload:
                                    stringbuilder = new StringBuilder();
                                    stringbuilder.Clear();
                                    stringbuilder.AppendLine("Receiver Channel Selection :");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("NONE - Data download is disabled.");
                                    stringbuilder.AppendLine("DAC - Realtime digital to analog conversion of one label.");
                                    stringbuilder.AppendLine("RS232 - Realtime download of received data on RS-232 port.");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("Press ENTER to return to setup screen.");
                                    _tooltip.Content = stringbuilder.ToString();
                                    _tooltip.PlacementTarget = RCVDownload;
                                    _tooltip.Placement = PlacementMode.Center;
                                    _tooltip.IsOpen = true;
                                    _tooltip.StaysOpen = true;
                                    break;
                                case eDTReceiverSetupProperties.SelectLbls:
                                    stringbuilder = new StringBuilder();
                                    stringbuilder.Clear();
                                    stringbuilder.AppendLine("Receiver Select Labels Selection :");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("ALL - Display all incoming labels for current channel.");
                                    stringbuilder.AppendLine("SEL - Display previously selected labels for current channel.");
                                    stringbuilder.AppendLine("EDIT - Setup/edit selected labels.");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("Press ENTER to return to setup screen.");
                                    _tooltip.Content = stringbuilder.ToString();
                                    _tooltip.PlacementTarget = SelectLbls;
                                    _tooltip.Placement = PlacementMode.Center;
                                    _tooltip.IsOpen = true;
                                    _tooltip.StaysOpen = true;
                                    break;
                                // Help is only shown for the first display-line digit. The second
                                // digit's Left moves back to the first.
                                case eDTReceiverSetupProperties.DisplayLineDigit1:
                                    stringbuilder = new StringBuilder();
                                    stringbuilder.Clear();
                                    stringbuilder.AppendLine("Display Line Count Selection :");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("Selects the number of data lines to display for this channel.");
                                    stringbuilder.AppendLine("This parameterpermits the cancel display windows sizes to be tailored");
                                    stringbuilder.AppendLine("to accomodate special viewing requirements.");
                                    stringbuilder.AppendLine("The total number of lines cannot exceed 14, 12, or 9 for 1,2, or 3 channels active,");
                                    stringbuilder.AppendLine("respectively.");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("Press ENTER to return to setup screen.");
                                    _tooltip.Content = stringbuilder.ToString();
                                    _tooltip.PlacementTarget = DisplayLine1;
                                    _tooltip.Placement = PlacementMode.Center;
                                    _tooltip.IsOpen = true;
                                    _tooltip.StaysOpen = true;
                                    break;
                                // Left on the second display-line digit steps back to the first
                                // digit.
                                case eDTReceiverSetupProperties.DisplayLineDigit2:
                                    Keyboard.Focus(DisplayLine1);
                                    break;
                                // Left on the first equipment-ID digit re-focuses that same digit,
                                // so no help is shown for this field.
                                case eDTReceiverSetupProperties.EquipmentIdDigit1:
                                    Keyboard.Focus(EquipmentId1);
                                    break;
                                // Left on the second equipment-ID digit steps back to the first.
                                case eDTReceiverSetupProperties.EquipmentIdDigit2:
                                    Keyboard.Focus(EquipmentId1);
                                    break;
                                // Left on the third equipment-ID digit steps back to the second,
                                // so Left walks the digits backwards and stops at the first.
                                case eDTReceiverSetupProperties.EquipmentIdDigit3:
                                    Keyboard.Focus(EquipmentId2);
                                    break;
                                case eDTReceiverSetupProperties.BusMonitor:
                                    stringbuilder = new StringBuilder();
                                    stringbuilder.Clear();
                                    stringbuilder.AppendLine("Bus Activity Monitor Selection :");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("Specifies the time period, in multiples of most recent receive rate,");
                                    stringbuilder.AppendLine("that the unit waits before flagging a label as overdue.");
                                    stringbuilder.AppendLine("An * appears next to the last rate value.");
                                    stringbuilder.AppendLine();
                                    stringbuilder.AppendLine("Press ENTER to return to setup screen.");
                                    _tooltip.Content = stringbuilder.ToString();
                                    _tooltip.PlacementTarget = BusMonitor;
                                    _tooltip.Placement = PlacementMode.Center;
                                    _tooltip.IsOpen = true;
                                    _tooltip.StaysOpen = true;
                                    break;
                            }
                        }
                    }
                    break;
                // Enter is checked in priority order: an armed reset first, then an open tooltip,
                // then navigation to the receiver view. Unlike most other actions, it is not
                // blocked by the tooltip, because it is the key that closes it.
                case eKeyBoardActions.KeyEnterPressed:
                    if (_pendingreset)
                    {
                        DoPendingReset(value);
                    }
                    else if (_tooltip.IsOpen == true)
                    {
                        // Closing the help also restores focus to the control the help was
                        // anchored to, which is always the control that was active when Left was
                        // pressed.
                        _tooltip.IsOpen = false;
                        Keyboard.Focus(_tooltip.PlacementTarget);
                    }
                    else
                    {
                        //if all channels are disabled then do not show the receiver view
                        if ((Setting.RX1OnOff == true) || (Setting.RX2OnOff == true) || (Setting.TXOnOff == true))
                        {
                            // The receiver view is created lazily on the first Enter and the same
                            // instance is reused afterwards.
                            if (_receiverview == null)
                            {
                                _receiverview = new DTReceiverView();
                            }
                            // Passes the currently selected channel to the receiver view. On
                            // return, Page_Loaded maps that view's Channel back to the 0-based
                            // index.
                            _receiverview.Channel = _viewmodel.DTChannel;
                            // NavigationService comes from the hosting frame or window, so this
                            // branch depends on the page having been navigated to rather than
                            // shown on its own.
                            NavigationService.Navigate(_receiverview);
                            // Set after Navigate is called, so the next Page_Loaded of this page,
                            // on return, copies the receiver view's settings back.
                            _showingrcvview = true;
                        }
                    }
                    break;
                // The first CLR arms a reset and swaps the Enter and CLR prompt visibilities. A
                // second CLR while armed goes to DoPendingReset, which confirms only if value
                // contains an uppercase C.
                case eKeyBoardActions.KeyCLRPressed:
                    if (_tooltip.IsOpen == false)
                    {
                        if (_pendingreset)
                        {
                            DoPendingReset(value);
                        }
                        else
                        {
                            // Arms the reset. From here until it is resolved, numeric keys, Right,
                            // Left, Up, Down, Enter, CLR and ESC all route to DoPendingReset.
                            _pendingreset = true;
                            // Swaps the two prompt visibilities so whichever was shown is hidden
                            // and the other appears. DoPendingReset swaps them again to restore
                            // the original state.
                            Visibility visibility = _viewmodel.PressEnter;
                            _viewmodel.PressEnter = _viewmodel.PresCLR;
                            _viewmodel.PresCLR = visibility;
                        }
                    }
                    break;
                // Escape has an effect only while a reset is armed. With a null value it always
                // takes the cancel path of DoPendingReset.
                case eKeyBoardActions.KeyESCPressed:
                    if (_tooltip.IsOpen == false)
                    {
                        if (_pendingreset == true)
                        {
                            DoPendingReset(value);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// track, which control having focus
        /// </summary>
        private void Channel_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Each GotKeyboardFocus handler records both the logical setting and the element for
            // its control. The Source type check ignores focus events whose source is not the
            // control type itself.
            if (e.Source is ComboBox)
            {
                _ctrlgotfocus = eDTReceiverSetupProperties.Channel;
                _elementgotfocus = Channel;
            }
        }

        private void DataFormat_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                _ctrlgotfocus = eDTReceiverSetupProperties.DataFormat;
                _elementgotfocus = DataFormat;
            }
        }

        private void RxOnOff_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                _ctrlgotfocus = eDTReceiverSetupProperties.ReceiverOnOff;
                _elementgotfocus = RxOnOff;
            }
        }

        private void Interval_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                _ctrlgotfocus = eDTReceiverSetupProperties.Interval;
                _elementgotfocus = Interval;
            }
        }

        private void BusSpeed_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                _ctrlgotfocus = eDTReceiverSetupProperties.BusSpeed;
                _elementgotfocus = BusSpeed;
            }
        }

        private void RCVDownload_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                _ctrlgotfocus = eDTReceiverSetupProperties.RcvDownload;
                _elementgotfocus = RCVDownload;
            }
        }

        private void SelectLbls_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                _ctrlgotfocus = eDTReceiverSetupProperties.SelectLbls;
                _elementgotfocus = SelectLbls;
            }
        }

        /// <summary>
        /// The equipment-ID and display-line handlers test for IntegerUpDown rather than ComboBox,
        /// matching the spinner controls used for digit entry.
        /// </summary>
        private void EquipmentId1_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Xceed.Wpf.Toolkit.IntegerUpDown)
            {
                _ctrlgotfocus = eDTReceiverSetupProperties.EquipmentIdDigit1;
                _elementgotfocus = EquipmentId1;
            }
        }

        private void EquipmentId2_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Xceed.Wpf.Toolkit.IntegerUpDown)
            {
                _ctrlgotfocus = eDTReceiverSetupProperties.EquipmentIdDigit2;
                _elementgotfocus = EquipmentId2;
            }
        }

        private void EquipmentId3_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Xceed.Wpf.Toolkit.IntegerUpDown)
            {
                _ctrlgotfocus = eDTReceiverSetupProperties.EquipmentIdDigit3;
                _elementgotfocus = EquipmentId3;
            }
        }

        private void BusMonitor_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is ComboBox)
            {
                _ctrlgotfocus = eDTReceiverSetupProperties.BusMonitor;
                _elementgotfocus = BusMonitor;
            }
        }

        /// <summary>
        /// Marks the first display-line digit as active, which enables the 0-or-1 digit rule and
        /// the Left-key help screen.
        /// </summary>
        private void DisplayLine1_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Xceed.Wpf.Toolkit.IntegerUpDown)
            {
                _ctrlgotfocus = eDTReceiverSetupProperties.DisplayLineDigit1;
                _elementgotfocus = DisplayLine1;
            }
        }

        private void DisplayLine2_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is Xceed.Wpf.Toolkit.IntegerUpDown)
            {
                _ctrlgotfocus = eDTReceiverSetupProperties.DisplayLineDigit2;
                _elementgotfocus = DisplayLine2;
            }
        }

        /// <summary>
        /// Tunnelling key handler for the setup grid that turns physical keys into UpdateUIElement
        /// actions. Up and Down move between controls, Right cycles a value, Left shows help, Enter
        /// confirms or navigates, and Escape cancels a reset. Only these six keys are mapped, and
        /// e.Handled is left false, so the key still continues to the focused control afterwards.
        /// </summary>
        private void gvRcvSetup_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Down:
                    UpdateUIElement(eKeyBoardActions.ChangeKeyboardFocusDownControl, null);
                    break;
                case Key.Up:
                    UpdateUIElement(eKeyBoardActions.ChangeKeyboardFocusUpControl, null);
                    break;
                case Key.Right:
                    UpdateUIElement(eKeyBoardActions.MoveToNextValue, null);
                    break;
                case Key.Left:
                    UpdateUIElement(eKeyBoardActions.ShowTooltip, null);
                    break;
                // Return maps to the Enter action, which closes the help, resolves a reset, or
                // opens the receiver view, in that priority order.
                case Key.Return:
                    UpdateUIElement(eKeyBoardActions.KeyEnterPressed, null);
                    break;                   
                // Escape is forwarded only while a reset is armed. At any other time it is not
                // passed to UpdateUIElement at all.
                case Key.Escape:
                    if (PendingReset)
                    {
                        UpdateUIElement(eKeyBoardActions.KeyESCPressed, null);
                    }
                    break;
            }
        }
    }
}
