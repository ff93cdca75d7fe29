/*
 * Runs a menu page of eight buttons, each with a marker image whose visibility is a flag in
 * VTMainViewModel, and opens the setup page chosen from it. The current button can change in three
 * ways: a mouse press sets a flag that the next GotKeyboardFocus handler acts on, the Next key
 * goes through UpdateUIElement, and Page_Loaded restores the saved state. _ctrlgotfocus and
 * _elementgotfocus hold the last button that took keyboard focus, and all of these handlers share
 * them. MoveFocusToControl reads the old value before the focus handlers overwrite it. Enter goes
 * to page instances that are created on first use and then cached, while mouse clicks navigate by
 * XAML URI.
 */
using arinc429.Helpers;
using arinc429.ViewModels.VT429;
using System;
using System.Windows;
using System.Windows.Input;

namespace arinc429.Views.VT429
{
    public partial class VTMainPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// Created with the page and set as DataContext in the constructor. Its eight ImageVisible
        /// properties hold the highlight state, so the handlers below set them to Hidden or Visible
        /// in matching pairs.
        /// </summary>
        private VTMainViewModel viewmodel = new VTMainViewModel();
        /// <summary>
        /// Grid_PreviewMouseDown sets this to ClickingMouse, and the button that next gains focus
        /// sets it back to Programmatically. Because it starts as Programmatically, the first
        /// Keyboard.Focus in Page_Loaded only records the button and leaves the images alone.
        /// </summary>
        private eKeyboardFocusSource _focussource = eKeyboardFocusSource.Programmatically;
        /// <summary>
        /// Last button that received keyboard focus. The code assigns it only non-null values, so
        /// Page_Loaded treats null as its first-load test. KeyNumeric, KeyCLR and KeyExit return
        /// focus to this element.
        /// </summary>
        private System.Windows.UIElement _elementgotfocus;
        /// <summary>
        /// Names which of the eight menu entries _elementgotfocus is. The switches in Page_Loaded
        /// and UpdateUIElement read it to choose the image to hide or show, so it must always
        /// change together with _elementgotfocus.
        /// </summary>
        private eVTMainProperties _ctrlgotfocus;

        private MainWindow rootPage = MainWindow.Current;
        /// <summary>
        /// These page instances are built when the Enter path of UpdateUIElement first needs them,
        /// and every later Enter on the same entry reuses them. The public properties below expose
        /// them.
        /// </summary>
        private VTTransmitterSetupPage _transmittersetupview;
        private VTReceiverSetupView _receiversetupview;
        private VTChannelASetupView _channelasetupview;
        private VTChannelBCDSetupPageOneView _channelbcdsetupview;
        private VTModeSelectView _modeselectview;
        private VTStatsDisplayView _statsdisplayview;
        private VTFilterSetupView _filtersetupview;
        private VTResetMenuView _resetmenuview;

        /// <summary>
        /// Reads or replaces the cached transmitter page. Assigning null makes the next Enter on
        /// this entry build a new VTTransmitterSetupPage.
        /// </summary>
        public VTTransmitterSetupPage TransmitterSetupView
        {
            get { return _transmittersetupview; }
            set { _transmittersetupview = value; }
        }

        /// <summary>
        /// Works like the property above, but for the receiver page. Each of these properties
        /// matches one case of the KeyEnterPressed switch.
        /// </summary>
        public VTReceiverSetupView ReceiverSetupView
        {
            get { return _receiversetupview; }
            set { _receiversetupview = value; }
        }

        public VTChannelASetupView ChannelASetupView
        {
            get { return _channelasetupview; }
            set { _channelasetupview = value; }
        }

        public VTChannelBCDSetupPageOneView ChannelBCDSetupView
        {
            get { return _channelbcdsetupview; }
            set { _channelbcdsetupview = value; }
        }

        public VTModeSelectView ModeSelectView
        {
            get { return _modeselectview; }
            set { _modeselectview = value; }
        }

        public VTStatsDisplayView StatsDisplayView
        {
            get { return _statsdisplayview; }
            set { _statsdisplayview = value; }
        }

        public VTFilterSetupView FilterSetupView
        {
            get { return _filtersetupview; }
            set { _filtersetupview = value; }
        }

        public VTResetMenuView ResetMenuView
        {
            get { return _resetmenuview; }
            set { _resetmenuview = value; }
        }


        #region ********************* Ctor & Event Handlers

        /// <summary>
        /// The XAML bindings to the ImageVisible flags resolve against viewmodel once DataContext
        /// is assigned here.
        /// </summary>
        public VTMainPage()
        {
            this.InitializeComponent();
            DataContext = viewmodel;
        }
        /// <summary>
        /// Runs each time the page is shown, including a return through GoBack. Page_Unloaded has
        /// hidden all eight images, so this shows the image for the recorded button and gives that
        /// button focus again. On the first load nothing is recorded yet, so TransmitterSetup
        /// becomes the current button.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            if (_elementgotfocus == null)
            {
                // The focus change below raises TransmitterSetup_GotKeyboardFocus while
                // _focussource is still Programmatically. That handler therefore records the
                // button but does not touch the image set here.
                viewmodel.TransmitterSetupImageVisible = Visibility.Visible;
                Keyboard.Focus(this.TransmitterSetup);
                _elementgotfocus = this.TransmitterSetup;
                _ctrlgotfocus = eVTMainProperties.TransmitterSetup;
            }
            else
            {
                // _ctrlgotfocus picks the single image to restore, because Page_Unloaded cleared
                // all of the flags.
                switch (_ctrlgotfocus)
                {
                    case eVTMainProperties.TransmitterSetup:
                        viewmodel.TransmitterSetupImageVisible = Visibility.Visible;
                        break;
                    case eVTMainProperties.ReceiverSetup:
                        viewmodel.ReceiverSetupImageVisible = Visibility.Visible;
                        break;
                    case eVTMainProperties.ChannelASetup:
                        viewmodel.ChannelASetupImageVisible = Visibility.Visible;
                        break;
                    case eVTMainProperties.ChannelBCDSetup:
                        viewmodel.ChannelBCDSetupImageVisible= Visibility.Visible;
                        break;
                    case eVTMainProperties.ModeSelect:
                        viewmodel.ModeSelectImageVisible = Visibility.Visible;
                        break;
                    case eVTMainProperties.StatsDisplay:
                        viewmodel.StatsDisplayImageVisible = Visibility.Visible;
                        break;
                    case eVTMainProperties.FilterSetup:
                        viewmodel.FilterSetupImageVisible = Visibility.Visible;
                        break;
                    case eVTMainProperties.ResetMenu:
                        viewmodel.ResetMenuImageVisible = Visibility.Visible;
                        break;
                }
                // Refocusing the saved button raises its GotKeyboardFocus handler, which records
                // the same button again. Under either _focussource value, that button's image
                // stays Visible.
                Keyboard.Focus(this._elementgotfocus);

            }
        }

        /// <summary>
        /// Clears every marker so that no stale highlight is left behind. Page_Loaded relies on
        /// this and shows one image again from _ctrlgotfocus.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            viewmodel.TransmitterSetupImageVisible = Visibility.Hidden;
            viewmodel.ReceiverSetupImageVisible = Visibility.Hidden;
            viewmodel.ChannelASetupImageVisible = Visibility.Hidden;
            viewmodel.ChannelBCDSetupImageVisible = Visibility.Hidden;
            viewmodel.ModeSelectImageVisible = Visibility.Hidden;
            viewmodel.StatsDisplayImageVisible = Visibility.Hidden;
            viewmodel.FilterSetupImageVisible = Visibility.Hidden;
            viewmodel.ResetMenuImageVisible = Visibility.Hidden;
        }
    


        /// <summary>
        /// A mouse click navigates by relative URI, so the navigation host loads the page from its
        /// XAML. That is a different object from the one cached for the Enter key. The mouse-down
        /// focus handling has already moved the highlight to this button.
        /// </summary>
        private void TransmitterSetup_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/VT429/VTTransmitterSetupView.xaml", UriKind.RelativeOrAbsolute));

        }

        /// <summary>
        /// Each click handler follows the same pattern, and each one leaves the cached view fields
        /// untouched.
        /// </summary>
        private void ModeSelect_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/VT429/VTModeSelectView.xaml", UriKind.RelativeOrAbsolute));

        }

        private void ReceiverSetup_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/VT429/VTReceiverSetupView.xaml", UriKind.RelativeOrAbsolute));

        }

        private void StatsDisplay_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/VT429/VTStatsDisplayView.xaml", UriKind.RelativeOrAbsolute));

        }

        private void ChannelASetup_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/VT429/VTChannelASetupView.xaml", UriKind.RelativeOrAbsolute));

        }

        private void FilterSetup_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/VT429/VTFilterSetupView.xaml", UriKind.RelativeOrAbsolute));

        }

        private void ResetMenu_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/VT429/VTResetMenuView.xaml", UriKind.RelativeOrAbsolute));

        }

        /// <summary>
        /// Points at the first page of the BCD channel setup, which is also the type the Enter path
        /// creates for this entry.
        /// </summary>
        private void ChannelBCDSetup_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/VT429/VTChannelBCDSetupPageOneView.xaml", UriKind.RelativeOrAbsolute));

        }

        /// <summary>
        /// All eight focus handlers follow the same pattern. If the focus came from a mouse press,
        /// UpdateUIElement first moves the highlight from the previously recorded button to this
        /// one, and only then is this button recorded. Swapping those two steps would make
        /// MoveFocusToControl hide and re-show this button's image, leaving the old image visible.
        /// </summary>
        private void TransmitterSetup_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

            // Only an event whose source is a Button counts. Any other source leaves the highlight
            // and the recorded button unchanged.
            if (e.Source is System.Windows.Controls.Button)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eVTMainProperties.TransmitterSetup);
                    // Resetting the flag stops later programmatic focus changes, such as the one
                    // from KeyNextPressed, from moving the highlight a second time.
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eVTMainProperties.TransmitterSetup;
                _elementgotfocus = this.TransmitterSetup;

            }
        }
        /// <summary>
        /// Example: ReceiverSetup is recorded and the user clicks ModeSelect. The mouse press sets
        /// ClickingMouse, then focus arrives here. MoveFocusToControl hides ReceiverSetupImage and
        /// shows ModeSelectImage, the flag drops back, and ModeSelect is recorded.
        /// </summary>
        private void ModeSelect_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is System.Windows.Controls.Button)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eVTMainProperties.ModeSelect);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eVTMainProperties.ModeSelect;
                _elementgotfocus = this.ModeSelect;
            }
        }

        /// <summary>
        /// Follows the same sequence as the TransmitterSetup handler, for the ReceiverSetup entry.
        /// </summary>
        private void ReceiverSetup_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is System.Windows.Controls.Button)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eVTMainProperties.ReceiverSetup);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eVTMainProperties.ReceiverSetup;
                _elementgotfocus = this.ReceiverSetup;
            }
        }
        private void StatsDisplay_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is System.Windows.Controls.Button)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eVTMainProperties.StatsDisplay);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eVTMainProperties.StatsDisplay;
                _elementgotfocus = this.StatsDisplay;
            }
        }
        /// <summary>
        /// Follows the same sequence, for ChannelASetup.
        /// </summary>
        private void ChannelASetup_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is System.Windows.Controls.Button)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eVTMainProperties.ChannelASetup);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eVTMainProperties.ChannelASetup;
                _elementgotfocus = this.ChannelASetup;
            }
        }
        private void FilterSetup_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is System.Windows.Controls.Button)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eVTMainProperties.FilterSetup);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eVTMainProperties.FilterSetup;
                _elementgotfocus = this.FilterSetup;
            }
        }
        /// <summary>
        /// Follows the same sequence, for ChannelBCDSetup.
        /// </summary>
        private void ChannelBCDSetup_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is System.Windows.Controls.Button)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eVTMainProperties.ChannelBCDSetup);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eVTMainProperties.ChannelBCDSetup;
                _elementgotfocus = this.ChannelBCDSetup;
            }
        }

        /// <summary>
        /// Follows the same sequence, for the last entry in the Next cycle.
        /// </summary>
        private void ResetMenu_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.Source is System.Windows.Controls.Button)
            {
                if (_focussource == eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(eKeyBoardActions.MoveFocusToControl, eVTMainProperties.ResetMenu);
                    _focussource = eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eVTMainProperties.ResetMenu;
                _elementgotfocus = this.ResetMenu;
            }
        }
  
        /// <summary>
        /// If Tab moved focus, the focus handlers would see _focussource as Programmatically. They
        /// would record the new button but leave the old image visible. Marking Tab as handled
        /// blocks that kind of focus change.
        /// </summary>
        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Preview events tunnel before the button under the pointer takes focus, so this flag is
        /// set in time for that button's GotKeyboardFocus handler. A press on the button that
        /// already has focus raises no focus event, so the flag stays ClickingMouse until a button
        /// next gains focus.
        /// </summary>
        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            _focussource = eKeyboardFocusSource.ClickingMouse;

        }

        /// <summary>
        /// Public entry point that turns a key action into a change of focus, highlight or page,
        /// based on the recorded _ctrlgotfocus. Only MoveFocusToControl reads value, and there it
        /// must be a boxed eVTMainProperties, otherwise the cast throws InvalidCastException.
        /// </summary>
        public void UpdateUIElement(eKeyBoardActions action, object value, object value1 = null)
        {
            switch (action)
            {
                // Numeric keys change nothing on this menu. They only return focus to the recorded
                // button.
                case eKeyBoardActions.KeyNumericPressed:
                    Keyboard.Focus(this._elementgotfocus);
                    break;
                // Moves forward through TransmitterSetup, ReceiverSetup, ChannelASetup,
                // ChannelBCDSetup, ModeSelect, StatsDisplay, FilterSetup and ResetMenu. The images
                // are swapped before Keyboard.Focus because the focus handler that follows sees
                // Programmatically and only records the new button.
                case eKeyBoardActions.KeyNextPressed:
                    {
                        switch (_ctrlgotfocus)
                        {
                            case eVTMainProperties.TransmitterSetup:
                                {
                                    this.viewmodel.TransmitterSetupImageVisible = Visibility.Hidden;
                                    this.viewmodel.ReceiverSetupImageVisible = Visibility.Visible;
                                    Keyboard.Focus(this.ReceiverSetup);
                                    break;
                                }
                            case eVTMainProperties.ReceiverSetup:
                                viewmodel.ReceiverSetupImageVisible = Visibility.Hidden;
                                viewmodel.ChannelASetupImageVisible = Visibility.Visible;
                                Keyboard.Focus(this.ChannelASetup);
                                break;
                            case eVTMainProperties.ChannelASetup:
                                viewmodel.ChannelASetupImageVisible = Visibility.Hidden;
                                viewmodel.ChannelBCDSetupImageVisible = Visibility.Visible;
                                Keyboard.Focus(this.ChannelBCDSetup);
                                break;
                            case eVTMainProperties.ChannelBCDSetup:
                                viewmodel.ChannelBCDSetupImageVisible = Visibility.Hidden;
                                viewmodel.ModeSelectImageVisible = Visibility.Visible;
                                Keyboard.Focus(this.ModeSelect);
                                break;
                            // Example: from ModeSelect, Next hides ModeSelectImage, shows
                            // StatsDisplayImage and focuses StatsDisplay. The StatsDisplay handler
                            // then sets _ctrlgotfocus to StatsDisplay.
                            case eVTMainProperties.ModeSelect:
                                viewmodel.ModeSelectImageVisible = Visibility.Hidden;
                                viewmodel.StatsDisplayImageVisible = Visibility.Visible;
                                Keyboard.Focus(this.StatsDisplay);
                                break;
                            case eVTMainProperties.StatsDisplay:
                                viewmodel.StatsDisplayImageVisible = Visibility.Hidden;
                                viewmodel.FilterSetupImageVisible = Visibility.Visible;
                                Keyboard.Focus(this.FilterSetup);
                                break;
                            case eVTMainProperties.FilterSetup:
                                viewmodel.FilterSetupImageVisible = Visibility.Hidden;
                                viewmodel.ResetMenuImageVisible = Visibility.Visible;
                                Keyboard.Focus(this.ResetMenu);
                                break;
                            // The last entry wraps around to the first, so repeated Next presses
                            // keep cycling through all eight entries.
                            case eVTMainProperties.ResetMenu:
                                viewmodel.ResetMenuImageVisible = Visibility.Hidden;
                                viewmodel.TransmitterSetupImageVisible = Visibility.Visible;
                                Keyboard.Focus(this.TransmitterSetup);
                                break;
                        }
                        break;
                    }
                // Enter opens the page for the recorded entry. It creates the page on first use
                // and navigates to that same object on every later Enter from this VTMainPage
                // instance.
                case eKeyBoardActions.KeyEnterPressed:
                    switch (_ctrlgotfocus)
                    {
                        case eVTMainProperties.TransmitterSetup:
                            if (_transmittersetupview == null)
                            {
                                _transmittersetupview = new VTTransmitterSetupPage();
                            }
                            // Navigating to an object instead of a URI is what lets the cached
                            // instance be reused.
                            NavigationService.Navigate(_transmittersetupview);
                            break;
                        case eVTMainProperties.ReceiverSetup:
                            if (_receiversetupview == null)
                            {
                                _receiversetupview = new VTReceiverSetupView();
                            }
                            NavigationService.Navigate(_receiversetupview);
                            break;
                        case eVTMainProperties.ChannelASetup:
                            if (_channelasetupview == null)
                            {
                                _channelasetupview = new VTChannelASetupView();
                            }
                            NavigationService.Navigate(_channelasetupview);
                            break;
                        case eVTMainProperties.ChannelBCDSetup:
                            if (_channelbcdsetupview == null)
                            {
                                _channelbcdsetupview = new VTChannelBCDSetupPageOneView();
                            }
                            NavigationService.Navigate(_channelbcdsetupview);
                            break;
                        case eVTMainProperties.ModeSelect:
                            if (_modeselectview == null)
                            {
                                _modeselectview = new VTModeSelectView();
                            }
                            NavigationService.Navigate(_modeselectview);
                            break;
                        case eVTMainProperties.StatsDisplay:
                            if (_statsdisplayview == null)
                            {
                                _statsdisplayview = new VTStatsDisplayView();
                            }
                            NavigationService.Navigate(_statsdisplayview);
                            break;
                        case eVTMainProperties.FilterSetup:
                            if (_filtersetupview == null)
                            {
                                _filtersetupview = new VTFilterSetupView();
                            }
                            NavigationService.Navigate(_filtersetupview);
                            break;
                        case eVTMainProperties.ResetMenu:
                            if (_resetmenuview == null)
                            {
                                _resetmenuview = new VTResetMenuView();
                            }
                            NavigationService.Navigate(_resetmenuview);
                            break;

                    }
                    break;
                // Focus goes back to the recorded button before the page is left. GoBack needs an
                // entry in the navigation journal, and NavigationService.GoBack throws
                // InvalidOperationException when CanGoBack is false.
                case eKeyBoardActions.KeyExitPressed:
                    Keyboard.Focus(this._elementgotfocus);
                    this.NavigationService.GoBack();
                    break;

                // CLR behaves like a numeric key here and only returns focus to the recorded
                // button.
                case eKeyBoardActions.KeyCLRPressed:
                    Keyboard.Focus(this._elementgotfocus);
                    break;

                // The focus handlers use this on mouse-driven focus. It hides the image of the old
                // button that is still recorded, then shows the image named by value. Running the
                // two switches in this order means that when old and new are the same button, its
                // image ends up Visible.
                case eKeyBoardActions.MoveFocusToControl:
                    {
                        switch (_ctrlgotfocus)
                        {
                            case eVTMainProperties.TransmitterSetup:
                                viewmodel.TransmitterSetupImageVisible = Visibility.Hidden;
                                break;
                            case eVTMainProperties.ReceiverSetup:
                                viewmodel.ReceiverSetupImageVisible = Visibility.Hidden;
                                break;
                            case eVTMainProperties.ChannelASetup:
                                viewmodel.ChannelASetupImageVisible = Visibility.Hidden;
                                break;
                            case eVTMainProperties.ChannelBCDSetup:
                                viewmodel.ChannelBCDSetupImageVisible = Visibility.Hidden;
                                break;
                            case eVTMainProperties.ModeSelect:
                                viewmodel.ModeSelectImageVisible = Visibility.Hidden;
                                break;
                            case eVTMainProperties.StatsDisplay:
                                viewmodel.StatsDisplayImageVisible = Visibility.Hidden;
                                break;
                            case eVTMainProperties.FilterSetup:
                                viewmodel.FilterSetupImageVisible = Visibility.Hidden;
                                break;
                            case eVTMainProperties.ResetMenu:
                                viewmodel.ResetMenuImageVisible = Visibility.Hidden;
                                break;
                        }
                        // A value outside the eight listed members matches no case. In that
                        // situation this switch shows no new image after the old one was hidden
                        // above.
                        switch ((eVTMainProperties)value)
                        {
                            case eVTMainProperties.TransmitterSetup:
                                viewmodel.TransmitterSetupImageVisible = Visibility.Visible;   
                                break;
                            case eVTMainProperties.ReceiverSetup:
                                viewmodel.ReceiverSetupImageVisible = Visibility.Visible;
                                break;
                            case eVTMainProperties.ChannelASetup:
                                viewmodel.ChannelASetupImageVisible = Visibility.Visible;
                                break;
                            case eVTMainProperties.ChannelBCDSetup:
                                viewmodel.ChannelBCDSetupImageVisible = Visibility.Visible;
                                break;
                            case eVTMainProperties.ModeSelect:
                                viewmodel.ModeSelectImageVisible = Visibility.Visible;
                                break;
                            case eVTMainProperties.StatsDisplay:
                                viewmodel.StatsDisplayImageVisible = Visibility.Visible;
                                break;
                            case eVTMainProperties.FilterSetup:
                                viewmodel.FilterSetupImageVisible = Visibility.Visible;
                                break;
                            case eVTMainProperties.ResetMenu:
                                viewmodel.ResetMenuImageVisible = Visibility.Visible;
                                break;
                        }
                        break;
                    }
            }
        }
                #endregion
            }
}
