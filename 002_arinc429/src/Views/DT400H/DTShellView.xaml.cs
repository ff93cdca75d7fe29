/*
 * Hosts a nested frame (DTPageContainer) that shows a main menu view, a receiver setup view or a
 * transmitter setup view, and turns clicks on an on-screen keypad into actions on whichever page
 * the frame currently shows. Each handler tests whether the type name of the frame's current
 * content contains a view's name, then either changes the main view's selected function or
 * forwards a key action to the matching cached view. The views are created lazily and kept in
 * fields, so returning to a page reuses the same instance and its state. The setup views are only
 * created when Enter is pressed on the main view with function 0 or 1, so handlers that reach them
 * rely on that having happened first.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using arinc429.Helpers;

namespace arinc429.Views.DT400H
{
  public partial class DTShellView : Page
  {
    /// <summary>
    /// Created on first load and reused on later loads, so its ViewModel.FunctionSelected survives
    /// navigation; every function key writes to it.
    /// </summary>
    private DTMainView _mainview;
    /// <summary>
    /// Stays null until Enter is pressed on the main view with function 0.
    /// </summary>
    private DTReceiverSetupView _rcdsetupview;
    /// <summary>
    /// Stays null until Enter is pressed on the main view with function 1.
    /// </summary>
    private DTTransmitterSetupView _xmtsetupview;
    /// <summary>
    /// Read once at construction, so MainWindow.Current must already be set when this page is
    /// created.
    /// </summary>
    private readonly MainWindow rootPage = MainWindow.Current;

    public DTShellView()
    {
      this.InitializeComponent();
    }

    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
      // Copies the main window's header text into the shared device-access object.
      App.DevAccess.PageHeader = rootPage.PageHeader.Text;
      // Shows the BLE device's name when the connection is BLE, and the serial device's name
      // otherwise.
      SelectedDeviceRun.Text = App.DevAccess.Connection == eConnection.BLE ? App.DevAccess.BLEDevice.Name : App.DevAccess.SerialDevice.Name;
      if (_mainview == null)
      {
        _mainview = new DTMainView();
      }
      // Each load shows the main view in the frame, whatever page it showed before the shell was
      // unloaded.
      DTPageContainer.NavigationService.Navigate(_mainview);
    }

    private void Page_Unloaded(object sender, RoutedEventArgs e)
    {
    }

    #region Shell Div Events

    #region Function Group
    /// <summary>
    /// On the main view this selects function 0. On a setup view with a pending reset, the key is
    /// turned into ESC to cancel it. Unlike the other function keys there is no fallback
    /// assignment, so on any other page, or a setup view without a pending reset, the key does
    /// nothing.
    /// </summary>
    private void KeyRcv_Click(object sender, RoutedEventArgs e)
    {
      if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTMainView)))
      {
        _mainview.ViewModel.FunctionSelected = 0;
        return;
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTReceiverSetupView)))
      {
        if (_rcdsetupview.PendingReset)
        {
          _rcdsetupview.UpdateUIElement(eKeyBoardActions.KeyESCPressed);
          return;
        }
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTTransmitterSetupView)))
      {
        if (_xmtsetupview.PendingReset)
        {
          _xmtsetupview.UpdateUIElement(eKeyBoardActions.KeyESCPressed);
          return;
        }
      }
    }

    /// <summary>
    /// Same pattern as the receive key, with function 1. When no branch returns, FunctionSelected
    /// is still set to 1 even though the main view is not shown, so the choice is already in place
    /// when the user goes back to it.
    /// </summary>
    private void KeyXmt_Click(object sender, RoutedEventArgs e)
    {
      if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTMainView)))
      {
        _mainview.ViewModel.FunctionSelected = 1;
        return;
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTReceiverSetupView)))
      {
        if (_rcdsetupview.PendingReset)
        {
          _rcdsetupview.UpdateUIElement(eKeyBoardActions.KeyESCPressed);
          return;
        }
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTTransmitterSetupView)))
      {
        if (_xmtsetupview.PendingReset)
        {
          _xmtsetupview.UpdateUIElement(eKeyBoardActions.KeyESCPressed);
          return;
        }
      }
      // Default
      _mainview.ViewModel.FunctionSelected = 1;
    }

    /// <summary>
    /// Selects function 2. Only the receiver setup view is checked for a pending reset; on the
    /// transmitter setup view the key skips the cancel and falls through to set function 2.
    /// </summary>
    private void KeyRcd_Click(object sender, RoutedEventArgs e)
    {
      if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTMainView)))
      {
        _mainview.ViewModel.FunctionSelected = 2;
        return;
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTReceiverSetupView)))
      {
        if (_rcdsetupview.PendingReset)
        {
          _rcdsetupview.UpdateUIElement(eKeyBoardActions.KeyESCPressed);
          return;
        }
      }
      // Default
      _mainview.ViewModel.FunctionSelected = 2;
    }

    /// <summary>
    /// Selects function 3, cancelling a pending reset on either setup view first, with the same
    /// fallback assignment as the transmit key.
    /// </summary>
    private void KeyBrk_Click(object sender, RoutedEventArgs e)
    {
      if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTMainView)))
      {
        _mainview.ViewModel.FunctionSelected = 3;
        return;
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTReceiverSetupView)))
      {
        if (_rcdsetupview.PendingReset)
        {
          _rcdsetupview.UpdateUIElement(eKeyBoardActions.KeyESCPressed);
          return;
        }
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTTransmitterSetupView)))
      {
        if (_xmtsetupview.PendingReset)
        {
          _xmtsetupview.UpdateUIElement(eKeyBoardActions.KeyESCPressed);
          return;
        }
      }
      // Default
      _mainview.ViewModel.FunctionSelected = 3;
    }

    /// <summary>
    /// Selects function 4, cancelling a pending reset on either setup view first, with the same
    /// fallback assignment as the transmit key.
    /// </summary>
    private void KeyBite_Click(object sender, RoutedEventArgs e)
    {
      if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTMainView)))
      {
        _mainview.ViewModel.FunctionSelected = 4;
        return;
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTReceiverSetupView)))
      {
        if (_rcdsetupview.PendingReset)
        {
          _rcdsetupview.UpdateUIElement(eKeyBoardActions.KeyESCPressed);
          return;
        }
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTTransmitterSetupView)))
      {
        if (_xmtsetupview.PendingReset)
        {
          _xmtsetupview.UpdateUIElement(eKeyBoardActions.KeyESCPressed);
          return;
        }
      }
      // Default
      _mainview.ViewModel.FunctionSelected = 4;
    }
    #endregion

    #region Keys Group
    private void KeyNumericPressed_Click(object sender, RoutedEventArgs e)
    {
      // The keypad button labelled "D" acts as a function key: on the main view it selects
      // function 5, and elsewhere it cancels a pending reset or falls back to selecting 5.
      if ((((ContentControl)sender).Content as string) == "D")
      {
        if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTMainView)))
        {
          _mainview.ViewModel.FunctionSelected = 5;
          return;
        }
        else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTReceiverSetupView)))
        {
          if (_rcdsetupview.PendingReset)
          {
            _rcdsetupview.UpdateUIElement(eKeyBoardActions.KeyESCPressed);
            return;
          }
        }
        else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTTransmitterSetupView)))
        {
          if (_xmtsetupview.PendingReset)
          {
            _xmtsetupview.UpdateUIElement(eKeyBoardActions.KeyESCPressed);
            return;
          }
        }
        // Default
        _mainview.ViewModel.FunctionSelected = 5;
        return;
      }

      // All other buttons send their label text (for example "7") as a numeric key press to the
      // setup view being shown.
      if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTReceiverSetupView)))
      {
        _rcdsetupview.UpdateUIElement(eKeyBoardActions.KeyNumericPressed, ((ContentControl)sender).Content);
        return;
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTTransmitterSetupView)))
      {
        _xmtsetupview.UpdateUIElement(eKeyBoardActions.KeyNumericPressed, ((ContentControl)sender).Content);
        return;
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTReceiverView)))
      {
        // The receiver view is owned by a setup view, so each setup view is checked in turn. The
        // null checks cover setup views that were never created, and ShowingReceiverView picks the
        // owner currently displaying it.
        if (_rcdsetupview != null && _rcdsetupview.ReceiverView != null && _rcdsetupview.ShowingReceiverView)
        {
          _rcdsetupview.ReceiverView.UpdateUIElement(eKeyBoardActions.KeyNumericPressed, ((ContentControl)sender).Content);
        }
        if (_xmtsetupview != null && _xmtsetupview.ReceiverView != null && _xmtsetupview.ShowingReceiverView)
        {
          _xmtsetupview.ReceiverView.UpdateUIElement(eKeyBoardActions.KeyNumericPressed, ((ContentControl)sender).Content);
        }
        return;
      }
    }

    /// <summary>
    /// On the main view ESC does nothing, since there is no page to go back to.
    /// </summary>
    private void KeyEsc_Click(object sender, RoutedEventArgs e)
    {
      if (!DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTMainView)))
      {
        if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTReceiverSetupView)))
        {
          // A pending reset or an open help tooltip is closed first, and the page stays where it
          // is.
          if (_rcdsetupview.PendingReset || _rcdsetupview.HelpToolTip.IsOpen)
          {
            _rcdsetupview.UpdateUIElement(eKeyBoardActions.KeyESCPressed);
            return;
          }
        }
        else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTTransmitterSetupView)))
        {
          if (_xmtsetupview.PendingReset || _xmtsetupview.HelpToolTip.IsOpen)
          {
            _xmtsetupview.UpdateUIElement(eKeyBoardActions.KeyESCPressed);
            return;
          }
        }
        // Default
        DTPageContainer.NavigationService.GoBack();
      }
    }

    /// <summary>
    /// CLR is only forwarded to the two setup views; on the main view and on the receiver view it
    /// does nothing.
    /// </summary>
    private void KeyClr_Click(object sender, RoutedEventArgs e)
    {
      if (!DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTMainView)))
      {
        if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTReceiverSetupView)))
        {
          _rcdsetupview.UpdateUIElement(eKeyBoardActions.KeyCLRPressed);
          return;
        }
        else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTTransmitterSetupView)))
        {
          _xmtsetupview.UpdateUIElement(eKeyBoardActions.KeyCLRPressed);
          return;
        }
      }
    }

    private void KeyEnter_Click(object sender, RoutedEventArgs e)
    {
      if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTMainView)))
      {
        // The function selected earlier by a function key decides the page: 0 opens receiver
        // setup, 1 opens transmitter setup, and any other value (2 to 5) leaves the main view in
        // place.
        switch (_mainview.ViewModel.FunctionSelected)
        {
          case 0:
            // The view is created only on first use, so its fields and ReceiverView persist across
            // later visits.
            if (_rcdsetupview == null)
            {
              _rcdsetupview = new DTReceiverSetupView();
            }
            DTPageContainer.NavigationService.Navigate(_rcdsetupview);
            break;
          case 1:
            if (_xmtsetupview == null)
            {
              _xmtsetupview = new DTTransmitterSetupView();
            }
            DTPageContainer.NavigationService.Navigate(_xmtsetupview);
            break;
          default:
            break;
        }
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTReceiverSetupView)))
      {
        // On a setup view, Enter is forwarded so that view can apply it to the focused control.
        _rcdsetupview.UpdateUIElement(eKeyBoardActions.KeyEnterPressed);
        return;
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTTransmitterSetupView)))
      {
        _xmtsetupview.UpdateUIElement(eKeyBoardActions.KeyEnterPressed);
        return;
      }
    }
    #endregion

    #region Arrows Group
    /// <summary>
    /// Arrow keys only act on the setup views, plus the receiver view for the right arrow; on the
    /// main view they do nothing.
    /// </summary>
    private void KeyUpArrow_Click(object sender, RoutedEventArgs e)
    {
      if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTReceiverSetupView)))
      {
        _rcdsetupview.UpdateUIElement(eKeyBoardActions.ChangeKeyboardFocusUpControl);
        return;
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTTransmitterSetupView)))
      {
        _xmtsetupview.UpdateUIElement(eKeyBoardActions.ChangeKeyboardFocusUpControl);
        return;
      }
    }

    /// <summary>
    /// The left arrow opens the help tooltip, which a later ESC closes before any back navigation.
    /// </summary>
    private void KeyLeftArrow_Click(object sender, RoutedEventArgs e)
    {
      if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTReceiverSetupView)))
      {
        _rcdsetupview.UpdateUIElement(eKeyBoardActions.ShowTooltip);
        return;
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTTransmitterSetupView)))
      {
        _xmtsetupview.UpdateUIElement(eKeyBoardActions.ShowTooltip);
        return;
      }
    }

    /// <summary>
    /// The right arrow advances to the next value on a setup view, or on the receiver view of
    /// whichever setup view is displaying it.
    /// </summary>
    private void KeyRightArrow_Click(object sender, RoutedEventArgs e)
    {
      if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTReceiverSetupView)))
      {
        _rcdsetupview.UpdateUIElement(eKeyBoardActions.MoveToNextValue);
        return;
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTTransmitterSetupView)))
      {
        _xmtsetupview.UpdateUIElement(eKeyBoardActions.MoveToNextValue);
        return;
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTReceiverView)))
      {
        // As with numeric keys, each owner is checked, and only one showing its receiver view
        // receives the action.
        if (_rcdsetupview != null && _rcdsetupview.ReceiverView != null && _rcdsetupview.ShowingReceiverView)
        {
          _rcdsetupview.ReceiverView.UpdateUIElement(eKeyBoardActions.MoveToNextValue);
        }
        if (_xmtsetupview != null && _xmtsetupview.ReceiverView != null && _xmtsetupview.ShowingReceiverView)
        {
          _xmtsetupview.ReceiverView.UpdateUIElement(eKeyBoardActions.MoveToNextValue);
        }
        return;
      }
    }

    /// <summary>
    /// Moves keyboard focus to the control below on whichever setup view is shown.
    /// </summary>
    private void KeyDownArrow_Click(object sender, RoutedEventArgs e)
    {
      if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTReceiverSetupView)))
      {
        _rcdsetupview.UpdateUIElement(eKeyBoardActions.ChangeKeyboardFocusDownControl);
        return;
      }
      else if (DTPageContainer.NavigationService.Content.GetType().Name.Contains(nameof(DTTransmitterSetupView)))
      {
        _xmtsetupview.UpdateUIElement(eKeyBoardActions.ChangeKeyboardFocusDownControl);
        return;
      }
    }
    #endregion

    #endregion
  }
}
