/*
 * Drives a WPF page of four mode buttons (StandardMode, IMMResponseMode, CFDSNormalMode,
 * CFDSMenuMode) and keeps one highlight image visible beside the selected button. The four image
 * visibilities live in the view model bound as DataContext, while _ctrlgotfocus and
 * _elementgotfocus record the current selection so Page_Loaded can restore it when the page is
 * shown again. Key input arrives through the public UpdateUIElement: Next cycles the selection in
 * a fixed ring, Enter on IMMResponseMode navigates to a cached VTIMMResponseModeView, and Exit
 * goes back. Mouse selection goes another way: Grid_PreviewMouseDown flags the focus source so the
 * button's GotKeyboardFocus handler moves the highlight itself.
 */
namespace arinc429.Views.VT429
{
    /// <summary>
    /// Interaction logic for VTModeSelectView.xaml
    /// </summary>
    public partial class VTModeSelectView : System.Windows.Controls.Page
    {
        /// <summary>
        /// Exposes the cached child page that Enter on IMMResponseMode navigates to; assigning a
        /// page here makes Enter use it, and assigning null makes the next Enter create a fresh
        /// one.
        /// </summary>
        public VTIMMResponseModeView IMMResponseModeView
        {
            get { return _immresponsemodeview; }
            set { _immresponsemodeview = value; }
        }

        /// <summary>
        /// Created once per page instance; every highlight change in this class goes through these
        /// visibility properties rather than touching the images directly.
        /// </summary>
        private ViewModels.VT429.VTModeSelectViewMode viewmodel = new ViewModels.VT429.VTModeSelectViewMode();
        /// <summary>
        /// Stays null until the first Page_Loaded, which uses null to tell the first showing of the
        /// page from a later return to it.
        /// </summary>
        private System.Windows.UIElement _elementgotfocus;
        private ViewModels.VT429.eVTModeSelectProperties _ctrlgotfocus;
        /// <summary>
        /// Only Grid_PreviewMouseDown sets ClickingMouse, and only a button's GotKeyboardFocus
        /// handler resets it, so keyboard-driven focus changes leave the highlight to
        /// UpdateUIElement.
        /// </summary>
        private Helpers.eKeyboardFocusSource _focussource = Helpers.eKeyboardFocusSource.Programmatically;

        /// <summary>
        /// Built lazily on the first Enter on IMMResponseMode and then reused, so later visits
        /// navigate to the same page object.
        /// </summary>
        private VTIMMResponseModeView _immresponsemodeview;

        public VTModeSelectView()
        {
            InitializeComponent();

            // Set after InitializeComponent so the bindings declared in the markup resolve against
            // this view model.
            this.DataContext = viewmodel;
        }

        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // First showing: nothing was selected yet, so StandardMode becomes the default
            // selection, both highlighted and focused.
            if (_elementgotfocus == null)
            {
                viewmodel.StandardModeImageVisible = System.Windows.Visibility.Visible;
                System.Windows.Input.Keyboard.Focus(StandardMode);
                _elementgotfocus = StandardMode;
                _ctrlgotfocus = ViewModels.VT429.eVTModeSelectProperties.StandardMode;
            }
            else
            {
                // Later showings: Page_Unloaded hid all four images, so only the remembered
                // selection's image is turned back on, then focus returns to the remembered
                // button.
                switch (_ctrlgotfocus)
                {
                    case ViewModels.VT429.eVTModeSelectProperties.StandardMode:
                        viewmodel.StandardModeImageVisible = System.Windows.Visibility.Visible;
                        break;
                    case ViewModels.VT429.eVTModeSelectProperties.IMMResponseMode:
                        viewmodel.IMMResponseModeImageVisible = System.Windows.Visibility.Visible;
                        break;
                    case ViewModels.VT429.eVTModeSelectProperties.CFDSNormalMode:
                        viewmodel.CFDSNormalModeImageVisible = System.Windows.Visibility.Visible;
                        break;
                    case ViewModels.VT429.eVTModeSelectProperties.CFDSMenuMode:
                        viewmodel.CFDSMenuModeImageVisible = System.Windows.Visibility.Visible;
                        break;
                }
                System.Windows.Input.Keyboard.Focus(_elementgotfocus);
            }
        }

        private void Page_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Hiding all four here is what lets Page_Loaded show exactly one image without first
            // clearing the others.
            viewmodel.StandardModeImageVisible = System.Windows.Visibility.Hidden;
            viewmodel.IMMResponseModeImageVisible = System.Windows.Visibility.Hidden;
            viewmodel.CFDSNormalModeImageVisible = System.Windows.Visibility.Hidden;
            viewmodel.CFDSMenuModeImageVisible = System.Windows.Visibility.Hidden;
        }

        private void StandardMode_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void IMMResponseMode_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void CFDSNormalMode_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void CFDSMenuMode_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void Grid_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Preview events tunnel from the grid before the buttons see them, so marking Tab
            // handled here stops WPF's own focus traversal; the selection moves only through
            // KeyNextPressed.
            if (e.Key == System.Windows.Input.Key.Tab)
            {
                e.Handled = true;
                return;
            }
        }

        private void Grid_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Set on any mouse press inside the grid, not just on a button; the flag stays set
            // until some button's GotKeyboardFocus handler consumes it.
            _focussource = Helpers.eKeyboardFocusSource.ClickingMouse;
        }

        private void StandardMode_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // Only focus whose source is a Button updates the selection.
            if (e.Source is System.Windows.Controls.Button)
            {
                // For a click, the highlight has not moved yet, so MoveFocusToControl is called
                // before _ctrlgotfocus changes; it needs the old value to hide the old image.
                // Example: StandardMode highlighted, user clicks CFDSMenuMode, which hides the
                // StandardMode image, shows CFDSMenuMode's, then records CFDSMenuMode.
                if (_focussource == Helpers.eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(Helpers.eKeyBoardActions.MoveFocusToControl, ViewModels.VT429.eVTModeSelectProperties.StandardMode, null);
                    // Resetting to Programmatically keeps later focus moves made by KeyNextPressed
                    // from swapping the highlight a second time, since that path already swapped
                    // it.
                    _focussource = Helpers.eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = ViewModels.VT429.eVTModeSelectProperties.StandardMode;
                _elementgotfocus = (System.Windows.Controls.Button)StandardMode;
            }
        }

        private void IMMResponseMode_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // Same click-versus-keyboard handling as StandardMode_GotKeyboardFocus, for the
            // IMMResponseMode button.
            if (e.Source is System.Windows.Controls.Button)
            {
                if (_focussource == Helpers.eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(Helpers.eKeyBoardActions.MoveFocusToControl, ViewModels.VT429.eVTModeSelectProperties.IMMResponseMode, null);
                    _focussource = Helpers.eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = ViewModels.VT429.eVTModeSelectProperties.IMMResponseMode;
                _elementgotfocus = (System.Windows.Controls.Button)IMMResponseMode;
            }
        }

        private void CFDSNormalMode_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // Same click-versus-keyboard handling as StandardMode_GotKeyboardFocus, for the
            // CFDSNormalMode button.
            if (e.Source is System.Windows.Controls.Button)
            {
                if (_focussource == Helpers.eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(Helpers.eKeyBoardActions.MoveFocusToControl, ViewModels.VT429.eVTModeSelectProperties.CFDSNormalMode, null);
                    _focussource = Helpers.eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = ViewModels.VT429.eVTModeSelectProperties.CFDSNormalMode;
                _elementgotfocus = (System.Windows.Controls.Button)CFDSNormalMode;
            }
        }

        private void CFDSMenuMode_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // Same click-versus-keyboard handling as StandardMode_GotKeyboardFocus, for the
            // CFDSMenuMode button.
            if (e.Source is System.Windows.Controls.Button)
            {
                if (_focussource == Helpers.eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(Helpers.eKeyBoardActions.MoveFocusToControl, ViewModels.VT429.eVTModeSelectProperties.CFDSMenuMode, null);
                    _focussource = Helpers.eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = ViewModels.VT429.eVTModeSelectProperties.CFDSMenuMode;
                _elementgotfocus = (System.Windows.Controls.Button)CFDSMenuMode;
            }
        }

        /// <summary>
        /// Makes the given button the current selection. The selection is recorded first, so it
        /// changes even when the button cannot take focus.
        /// </summary>
        private void KeyboardFocus(ViewModels.VT429.eVTModeSelectProperties element)
        {
            _ctrlgotfocus = element;
            switch (element)
            {
                case ViewModels.VT429.eVTModeSelectProperties.StandardMode:
                    {
                        // An enabled button gets real keyboard focus, and its GotKeyboardFocus
                        // handler then records it in _elementgotfocus. A disabled button cannot
                        // take focus, so it is recorded here directly, and the next Page_Loaded,
                        // numeric key or CLR tries to focus it again.
                        if (StandardMode.IsEnabled)
                        {
                            System.Windows.Input.Keyboard.Focus(StandardMode);
                        }
                        else
                        {
                            _elementgotfocus = (System.Windows.Controls.Button)StandardMode;
                        }
                        break;
                    }
                case ViewModels.VT429.eVTModeSelectProperties.IMMResponseMode:
                    {
                        if (IMMResponseMode.IsEnabled)
                        {
                            System.Windows.Input.Keyboard.Focus(IMMResponseMode);
                        }
                        else
                        {
                            _elementgotfocus = (System.Windows.Controls.Button)IMMResponseMode;
                        }
                        break;
                    }
                case ViewModels.VT429.eVTModeSelectProperties.CFDSNormalMode:
                    {
                        if (CFDSNormalMode.IsEnabled)
                        {
                            System.Windows.Input.Keyboard.Focus(CFDSNormalMode);
                        }
                        else
                        {
                            _elementgotfocus = (System.Windows.Controls.Button)CFDSNormalMode;
                        }
                        break;
                    }
                case ViewModels.VT429.eVTModeSelectProperties.CFDSMenuMode:
                    {
                        if (CFDSMenuMode.IsEnabled)
                        {
                            System.Windows.Input.Keyboard.Focus(CFDSMenuMode);
                        }
                        else
                        {
                            _elementgotfocus = (System.Windows.Controls.Button)CFDSMenuMode;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Single entry point for key actions on this page. value is read only by
        /// MoveFocusToControl, where it must be a boxed eVTModeSelectProperties, since the unboxing
        /// cast throws on null or any other type. value1 is not read.
        /// </summary>
        public void UpdateUIElement(Helpers.eKeyBoardActions action, object value, object value1)
        {
            switch (action)
            {
                case Helpers.eKeyBoardActions.KeyNumericPressed:
                    {
                        // A numeric key changes nothing on this page; it only puts focus back on
                        // the last recorded button, so a button that has lost focus can be reached
                        // by keys again.
                        System.Windows.Input.Keyboard.Focus(_elementgotfocus);
                        break;
                    }
                case Helpers.eKeyBoardActions.KeyNextPressed:
                    {
                        // Advances the selection around the ring StandardMode → IMMResponseMode →
                        // CFDSNormalMode → CFDSMenuMode → StandardMode. Each case hides the
                        // current image, shows the next one, then focuses it. Because _focussource
                        // is Programmatically at this point, the GotKeyboardFocus handler does not
                        // repeat the image swap.
                        switch (_ctrlgotfocus)
                        {
                            case ViewModels.VT429.eVTModeSelectProperties.StandardMode:
                                {
                                    viewmodel.StandardModeImageVisible = System.Windows.Visibility.Hidden;
                                    viewmodel.IMMResponseModeImageVisible = System.Windows.Visibility.Visible;
                                    KeyboardFocus(ViewModels.VT429.eVTModeSelectProperties.IMMResponseMode);
                                    break;
                                }
                            case ViewModels.VT429.eVTModeSelectProperties.IMMResponseMode:
                                {
                                    viewmodel.IMMResponseModeImageVisible = System.Windows.Visibility.Hidden;
                                    viewmodel.CFDSNormalModeImageVisible = System.Windows.Visibility.Visible;
                                    KeyboardFocus(ViewModels.VT429.eVTModeSelectProperties.CFDSNormalMode);
                                    break;
                                }
                            case ViewModels.VT429.eVTModeSelectProperties.CFDSNormalMode:
                                {
                                    viewmodel.CFDSNormalModeImageVisible = System.Windows.Visibility.Hidden;
                                    viewmodel.CFDSMenuModeImageVisible = System.Windows.Visibility.Visible;
                                    KeyboardFocus(ViewModels.VT429.eVTModeSelectProperties.CFDSMenuMode);
                                    break;
                                }
                            case ViewModels.VT429.eVTModeSelectProperties.CFDSMenuMode:
                                {
                                    viewmodel.CFDSMenuModeImageVisible = System.Windows.Visibility.Hidden;
                                    viewmodel.StandardModeImageVisible = System.Windows.Visibility.Visible;
                                    KeyboardFocus(ViewModels.VT429.eVTModeSelectProperties.StandardMode);
                                    break;
                                }
                        }
                        break;
                    }
                case Helpers.eKeyBoardActions.KeyEnterPressed:
                    {
                        // Only IMMResponseMode opens another page; Enter on the other three modes
                        // just re-selects and refocuses the current button.
                        switch (_ctrlgotfocus)
                        {
                            case ViewModels.VT429.eVTModeSelectProperties.StandardMode:
                                {
                                    KeyboardFocus(ViewModels.VT429.eVTModeSelectProperties.StandardMode);
                                    break;
                                }
                            case ViewModels.VT429.eVTModeSelectProperties.IMMResponseMode:
                                {
                                    // The child page is created once and cached, so returning to
                                    // it later reuses the same instance. Coming back here with
                                    // Exit raises Page_Loaded again, which restores this page's
                                    // highlight.
                                    if (_immresponsemodeview == null)
                                    {
                                        _immresponsemodeview = new VTIMMResponseModeView();
                                    }
                                    this.NavigationService.Navigate(_immresponsemodeview);
                                    break;
                                }
                            case ViewModels.VT429.eVTModeSelectProperties.CFDSNormalMode:
                                {
                                    KeyboardFocus(ViewModels.VT429.eVTModeSelectProperties.CFDSNormalMode);
                                    break;
                                }
                            case ViewModels.VT429.eVTModeSelectProperties.CFDSMenuMode:
                                {
                                    KeyboardFocus(ViewModels.VT429.eVTModeSelectProperties.CFDSMenuMode);

                                    break;
                                }
                        }
                        break;
                    }
                case Helpers.eKeyBoardActions.KeyExitPressed:
                    {
                        // Goes back in the hosting navigation journal; this page's Page_Unloaded
                        // then hides all the highlight images.
                        this.NavigationService.GoBack();
                        break;
                    }
                case Helpers.eKeyBoardActions.KeyCLRPressed:
                    {
                        // CLR behaves like a numeric key here: focus goes back to the last
                        // recorded button and nothing else changes.
                        System.Windows.Input.Keyboard.Focus(_elementgotfocus);
                        break;
                    }
                case Helpers.eKeyBoardActions.MoveFocusToControl:
                    {
                        // Clears the image of the button recorded in _ctrlgotfocus. Callers rely
                        // on that field still holding the old selection, which is why the
                        // GotKeyboardFocus handlers update it only after this call.
                        switch (_ctrlgotfocus)
                        {
                            case ViewModels.VT429.eVTModeSelectProperties.StandardMode:
                                {
                                    viewmodel.StandardModeImageVisible = System.Windows.Visibility.Hidden;
                                    break;
                                }
                            case ViewModels.VT429.eVTModeSelectProperties.IMMResponseMode:
                                {
                                    viewmodel.IMMResponseModeImageVisible = System.Windows.Visibility.Hidden;
                                    break;
                                }
                            case ViewModels.VT429.eVTModeSelectProperties.CFDSNormalMode:
                                {
                                    viewmodel.CFDSNormalModeImageVisible = System.Windows.Visibility.Hidden;
                                    break;
                                }
                            case ViewModels.VT429.eVTModeSelectProperties.CFDSMenuMode:
                                {
                                    viewmodel.CFDSMenuModeImageVisible = System.Windows.Visibility.Hidden;
                                    break;
                                }
                        }
                        // Shows the image of the newly chosen button. _ctrlgotfocus is not changed
                        // in this branch, so the caller has to record the new selection itself.
                        switch (((ViewModels.VT429.eVTModeSelectProperties)value))
                        {
                            case ViewModels.VT429.eVTModeSelectProperties.StandardMode:
                                {
                                    viewmodel.StandardModeImageVisible = System.Windows.Visibility.Visible;

                                    break;
                                }
                            case ViewModels.VT429.eVTModeSelectProperties.IMMResponseMode:
                                {
                                    viewmodel.IMMResponseModeImageVisible = System.Windows.Visibility.Visible;
                                    break;
                                }
                            case ViewModels.VT429.eVTModeSelectProperties.CFDSNormalMode:
                                {
                                    viewmodel.CFDSNormalModeImageVisible = System.Windows.Visibility.Visible;
                                    break;
                                }
                            case ViewModels.VT429.eVTModeSelectProperties.CFDSMenuMode:
                                {
                                    viewmodel.CFDSMenuModeImageVisible = System.Windows.Visibility.Visible;

                                    break;
                                }
                        }
                        break;
                    }
            }
        }
    }
}
