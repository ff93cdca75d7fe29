/*
 * Hosts a shell page that shows the selected device's name, loads one cached VTMainPage into the
 * inner frame VTPageContainer, and routes the on-screen keypad to whichever view that frame is
 * showing. When the page loads, it copies the root window's header text into App.DevAccess before
 * navigating the frame. Each key handler reads the type name of the frame's current content. For
 * every listed name that the type name contains, it calls UpdateUIElement with a keyboard action
 * on the matching view, reached through properties of the cached main page. The handlers rely on
 * Page_Loaded having run, or on MainView having been assigned, so that _mainview is not null. The
 * Power button waits for the root window to clear the transmission and then navigates back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using arinc429.Helpers;

namespace arinc429.Views.VT429
{

    public partial class VTShellPage : Page
    {

        /// <summary>
        /// Holds the single VTMainPage that the frame shows, and the object through which every key
        /// handler reaches the nested views. It is created in Page_Loaded only while it is still
        /// null, so the same instance, with whatever state its child views hold, is shown again
        /// each time this shell reloads.
        /// </summary>
        private VTMainPage _mainview = null;
            /// <summary>
            /// Кэшируем ссылку на страницу MainView
            /// </summary>
            public VTMainPage MainView
            {
                get { return _mainview; }
                // Assigning a page here before the shell loads makes Page_Loaded navigate to that
                // page instead of creating a new one.
                set { _mainview = value; }
            }        

        /// <summary>
        /// Read once, when this page is constructed, from MainWindow.Current. Page_Loaded uses it
        /// for the header text and Power_Click uses it for ClearTransmission, so it holds the
        /// window that was current at construction time.
        /// </summary>
        private MainWindow rootPage = MainWindow.Current;

        public VTShellPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs on every load, not just the first, so the header copy, the device name and the
        /// frame navigation are all refreshed each time the user returns to this page.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {

            // Copies the header text into the shared device-access object so that other code
            // reading App.DevAccess.PageHeader sees the current title.
            App.DevAccess.PageHeader = rootPage.PageHeader.Text;

            // Only an exact BLE connection value uses the BLE device's name. Any other value falls
            // through to SerialDevice, so that object must be set whenever the connection is not
            // BLE.
            SelectedDeviceRun.Text = (App.DevAccess.Connection == eConnection.BLE)
                ? App.DevAccess.BLEDevice.Name : App.DevAccess.SerialDevice.Name;

            // Lazy creation keeps one main page for the life of this shell, so nested setup views
            // and their state persist across reloads.
            if (_mainview == null)
            {
                _mainview = new VTMainPage();
            }
            
            // Navigates the inner frame rather than this page's own NavigationService. Its Content
            // is what the key handlers inspect, so until this navigation completes they find no
            // matching view.
            VTPageContainer.NavigationService.Navigate(_mainview);
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Declared async void because it is an event handler. GoBack runs only after
        /// ClearTransmission finishes, so the page is left after the transmission is cleared. If
        /// the awaited call throws, GoBack is skipped.
        /// </summary>
        private async void Power_Click(object sender, RoutedEventArgs e)
        {
            await rootPage.ClearTransmission();
            NavigationService.GoBack();
        }

        /// <summary>
        /// Extracts the upper label of a keypad button. Plain string content is returned whole.
        /// StackPanel content returns the trimmed text of its first child, so a TextBlock reading "
        /// 7 " yields "7". Any other content type yields an empty string. The content must not be
        /// null, because GetType is called on it.
        /// </summary>
        private string GetUpTextContent(object content)
        {
            string up = String.Empty;
            if (content.GetType() == typeof(string))
            {
                up = content.ToString();
            }
            if (content.GetType() == typeof(StackPanel))
            {
                // The first child must be a TextBlock; any other element type makes this cast
                // throw InvalidCastException.
                up = ((TextBlock)((StackPanel)content).Children[0]).Text.ToString().Trim();
            }
            return up;
        }

        /// <summary>
        /// Works like GetUpTextContent but reads the third child of a StackPanel and skips the
        /// second, so such content needs at least three children with a TextBlock at index 2. For
        /// plain string content, the up and down labels are the same string.
        /// </summary>
        private string GetDownTextContent(object content)
        {
            string down = string.Empty;
            if (content.GetType() == typeof(string))
            {
                down = content.ToString();
            }
            if (content.GetType() == typeof(StackPanel))
            {
                // Index 2 throws ArgumentOutOfRangeException if the panel has fewer than three
                // children.
                down = ((TextBlock)((StackPanel)content).Children[2]).Text.ToString().Trim();
            }
            return down;
        }

        #region Actions of Keyboards

        /// <summary>
        /// Each check is a separate if rather than else-if, and it matches by substring, so a
        /// content type whose name contains several listed strings would receive several calls.
        /// Numeric presses reach only the views listed here; on any other view, nothing happens.
        /// </summary>
        private void KeyNumericPressed_Click(object sender, RoutedEventArgs e)
        {
            // The frame must have content, or GetType throws. The main page takes no labels, so it
            // receives nulls.
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTMainPage"))
                _mainview.UpdateUIElement(eKeyBoardActions.KeyNumericPressed, null, null);
            // The sender is cast to ContentControl, so this handler must be attached to a button
            // or similar control. The pressed key's upper and lower labels are passed along so the
            // view can tell which key was pressed.
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTTransmitterSetupPage"))
                _mainview.TransmitterSetupView.UpdateUIElement(eKeyBoardActions.KeyNumericPressed,
                                   GetUpTextContent(((ContentControl)sender).Content), GetDownTextContent(((ContentControl)sender).Content));
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTReceiverSetupView"))
                _mainview.ReceiverSetupView.UpdateUIElement(eKeyBoardActions.KeyNumericPressed,
                                    GetUpTextContent(((ContentControl)sender).Content), GetDownTextContent(((ContentControl)sender).Content));
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTChannelASetupView"))
                _mainview.ChannelASetupView.UpdateUIElement(eKeyBoardActions.KeyNumericPressed,
                                    GetUpTextContent(((ContentControl)sender).Content), GetDownTextContent(((ContentControl)sender).Content));
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTChannelBCDSetupPageOneView"))
                _mainview.ChannelBCDSetupView.UpdateUIElement(eKeyBoardActions.KeyNumericPressed,
                                    GetUpTextContent(((ContentControl)sender).Content), GetDownTextContent(((ContentControl)sender).Content));
            // The second BCD setup page is reached through the first page's view object, so that
            // object must already exist when this page is shown.
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTChannelBCDSetupPageTwoView"))
                _mainview.ChannelBCDSetupView.ChannelBCDSetupPageTwoView.UpdateUIElement(eKeyBoardActions.KeyNumericPressed,
                                    GetUpTextContent(((ContentControl)sender).Content), GetDownTextContent(((ContentControl)sender).Content));
            // Like the main page, the mode-select view is told only that a numeric key was
            // pressed, with no labels.
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTModeSelectView"))
                _mainview.ModeSelectView.UpdateUIElement(eKeyBoardActions.KeyNumericPressed, null, null);
            // The IMM response view is nested under the mode-select view and, unlike its parent,
            // receives the key labels.
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTIMMResponseModeView"))
                _mainview.ModeSelectView.IMMResponseModeView.UpdateUIElement(eKeyBoardActions.KeyNumericPressed,
                                    GetUpTextContent(((ContentControl)sender).Content), GetDownTextContent(((ContentControl)sender).Content));
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTStatsDisplayView"))
                _mainview.StatsDisplayView.UpdateUIElement(eKeyBoardActions.KeyNumericPressed,
                                   GetUpTextContent(((ContentControl)sender).Content), GetDownTextContent(((ContentControl)sender).Content));
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTFilterSetupView"))
                _mainview.FilterSetupView.UpdateUIElement(eKeyBoardActions.KeyNumericPressed,
                                   GetUpTextContent(((ContentControl)sender).Content), GetDownTextContent(((ContentControl)sender).Content));
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTResetMenuView"))
                _mainview.ResetMenuView.UpdateUIElement(eKeyBoardActions.KeyNumericPressed,
                                   GetUpTextContent(((ContentControl)sender).Content), GetDownTextContent(((ContentControl)sender).Content));
        }

        /// <summary>
        /// Exit carries no labels. Unlike Clear and Enter, it also reaches the three views nested
        /// under the receiver setup view, so Exit can be handled on those screens.
        /// </summary>
        private void KeyExit_Click(object sender, RoutedEventArgs e)
        {
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTMainPage"))
                _mainview.UpdateUIElement(eKeyBoardActions.KeyExitPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTTransmitterSetupPage"))
                _mainview.TransmitterSetupView.UpdateUIElement(eKeyBoardActions.KeyExitPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTReceiverSetupView"))
                _mainview.ReceiverSetupView.UpdateUIElement(eKeyBoardActions.KeyExitPressed, null, null);
            // The history, filter and CFDS buffer views are reached through ReceiverSetupView, so
            // they are addressed only when the frame shows one of them and the receiver view's
            // properties return them.
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTHistoryFIFOView"))
                _mainview.ReceiverSetupView.HistoryFIFOView.UpdateUIElement(eKeyBoardActions.KeyExitPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTFilterFIFOView"))
                _mainview.ReceiverSetupView.FilterFIFOView.UpdateUIElement(eKeyBoardActions.KeyExitPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTCFDSBufferView"))
                _mainview.ReceiverSetupView.CFDSBufferView.UpdateUIElement(eKeyBoardActions.KeyExitPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTChannelASetupView"))
                _mainview.ChannelASetupView.UpdateUIElement(eKeyBoardActions.KeyExitPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTChannelBCDSetupPageOneView"))
                _mainview.ChannelBCDSetupView.UpdateUIElement(eKeyBoardActions.KeyExitPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTChannelBCDSetupPageTwoView"))
                _mainview.ChannelBCDSetupView.ChannelBCDSetupPageTwoView.UpdateUIElement(eKeyBoardActions.KeyExitPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTModeSelectView"))
                _mainview.ModeSelectView.UpdateUIElement(eKeyBoardActions.KeyExitPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTIMMResponseModeView"))
                _mainview.ModeSelectView.IMMResponseModeView.UpdateUIElement(eKeyBoardActions.KeyExitPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTStatsDisplayView"))
                _mainview.StatsDisplayView.UpdateUIElement(eKeyBoardActions.KeyExitPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTFilterSetupView"))
                _mainview.FilterSetupView.UpdateUIElement(eKeyBoardActions.KeyExitPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTResetMenuView"))
                _mainview.ResetMenuView.UpdateUIElement(eKeyBoardActions.KeyExitPressed, null, null);
        }

        /// <summary>
        /// Clear reaches the same set of views as Enter. It sends KeyCLRPressed with null labels
        /// and does not reach the views nested under the receiver setup view.
        /// </summary>
        private void KeyClear_Click(object sender, RoutedEventArgs e)
        {
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTMainPage"))
                _mainview.UpdateUIElement(eKeyBoardActions.KeyCLRPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTTransmitterSetupPage"))
                _mainview.TransmitterSetupView.UpdateUIElement(eKeyBoardActions.KeyCLRPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTReceiverSetupView"))
                _mainview.ReceiverSetupView.UpdateUIElement(eKeyBoardActions.KeyCLRPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTChannelASetupView"))
                _mainview.ChannelASetupView.UpdateUIElement(eKeyBoardActions.KeyCLRPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTChannelBCDSetupPageOneView"))
                _mainview.ChannelBCDSetupView.UpdateUIElement(eKeyBoardActions.KeyCLRPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTChannelBCDSetupPageTwoView"))
                _mainview.ChannelBCDSetupView.ChannelBCDSetupPageTwoView.UpdateUIElement(eKeyBoardActions.KeyCLRPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTModeSelectView"))
                _mainview.ModeSelectView.UpdateUIElement(eKeyBoardActions.KeyCLRPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTIMMResponseModeView"))
                _mainview.ModeSelectView.IMMResponseModeView.UpdateUIElement(eKeyBoardActions.KeyCLRPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTStatsDisplayView"))
                _mainview.StatsDisplayView.UpdateUIElement(eKeyBoardActions.KeyCLRPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTFilterSetupView"))
                _mainview.FilterSetupView.UpdateUIElement(eKeyBoardActions.KeyCLRPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTResetMenuView"))
                _mainview.ResetMenuView.UpdateUIElement(eKeyBoardActions.KeyCLRPressed, null, null);
        }

        /// <summary>
        /// Enter carries no labels. Each view's UpdateUIElement decides what Enter does on that
        /// view, so this handler only chooses the target.
        /// </summary>
        private void KeyEnter_Click(object sender, RoutedEventArgs e)
        {
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTMainPage"))
                _mainview.UpdateUIElement(eKeyBoardActions.KeyEnterPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTTransmitterSetupPage"))
                _mainview.TransmitterSetupView.UpdateUIElement(eKeyBoardActions.KeyEnterPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTReceiverSetupView"))
                _mainview.ReceiverSetupView.UpdateUIElement(eKeyBoardActions.KeyEnterPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTChannelASetupView"))
                _mainview.ChannelASetupView.UpdateUIElement(eKeyBoardActions.KeyEnterPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTChannelBCDSetupPageOneView"))
                _mainview.ChannelBCDSetupView.UpdateUIElement(eKeyBoardActions.KeyEnterPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTChannelBCDSetupPageTwoView"))
                _mainview.ChannelBCDSetupView.ChannelBCDSetupPageTwoView.UpdateUIElement(eKeyBoardActions.KeyEnterPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTModeSelectView"))
                _mainview.ModeSelectView.UpdateUIElement(eKeyBoardActions.KeyEnterPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTIMMResponseModeView"))
                _mainview.ModeSelectView.IMMResponseModeView.UpdateUIElement(eKeyBoardActions.KeyEnterPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTStatsDisplayView"))
                _mainview.StatsDisplayView.UpdateUIElement(eKeyBoardActions.KeyEnterPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTFilterSetupView"))
                _mainview.FilterSetupView.UpdateUIElement(eKeyBoardActions.KeyEnterPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTResetMenuView"))
                _mainview.ResetMenuView.UpdateUIElement(eKeyBoardActions.KeyEnterPressed, null, null);
        }

        /// <summary>
        /// Next also reaches the history and filter views under the receiver setup view, but not
        /// the CFDS buffer view. A Next press there therefore goes to no view.
        /// </summary>
        private void KeyNext_Click(object sender, RoutedEventArgs e)
        {
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTMainPage"))
                _mainview.UpdateUIElement(eKeyBoardActions.KeyNextPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTTransmitterSetupPage"))
                _mainview.TransmitterSetupView.UpdateUIElement(eKeyBoardActions.KeyNextPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTReceiverSetupView"))
                _mainview.ReceiverSetupView.UpdateUIElement(eKeyBoardActions.KeyNextPressed, null, null);
            // Routed through ReceiverSetupView, like the Exit case, so the nested view object must
            // be reachable from the cached main page.
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTHistoryFIFOView"))
                _mainview.ReceiverSetupView.HistoryFIFOView.UpdateUIElement(eKeyBoardActions.KeyNextPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTFilterFIFOView"))
                _mainview.ReceiverSetupView.FilterFIFOView.UpdateUIElement(eKeyBoardActions.KeyNextPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTChannelASetupView"))
                _mainview.ChannelASetupView.UpdateUIElement(eKeyBoardActions.KeyNextPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTChannelBCDSetupPageOneView"))
                _mainview.ChannelBCDSetupView.UpdateUIElement(eKeyBoardActions.KeyNextPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTChannelBCDSetupPageTwoView"))
                _mainview.ChannelBCDSetupView.ChannelBCDSetupPageTwoView.UpdateUIElement(eKeyBoardActions.KeyNextPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTModeSelectView"))
                _mainview.ModeSelectView.UpdateUIElement(eKeyBoardActions.KeyNextPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTIMMResponseModeView"))
                _mainview.ModeSelectView.IMMResponseModeView.UpdateUIElement(eKeyBoardActions.KeyNextPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTStatsDisplayView"))
                _mainview.StatsDisplayView.UpdateUIElement(eKeyBoardActions.KeyNextPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTFilterSetupView"))
                _mainview.FilterSetupView.UpdateUIElement(eKeyBoardActions.KeyNextPressed, null, null);
            if (VTPageContainer.NavigationService.Content.GetType().Name.Contains("VTResetMenuView"))
                _mainview.ResetMenuView.UpdateUIElement(eKeyBoardActions.KeyNextPressed, null, null);
        }
        #endregion
    }
}
