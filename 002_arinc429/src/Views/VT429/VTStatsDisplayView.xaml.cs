/*
 * Shows live statistics for the selected channel and lets keypad-style actions change which
 * channel is shown. On load the page focuses the channel selector and starts a background thread.
 * Every 25 ms, until the shared _done flag is set, that thread marshals onto the dispatcher and
 * copies the label count, FIFO word counts and fault counts for viewmodel.Channel from
 * App.DevAccess.STATSChannel into view-model strings. UpdateUIElement is the entry point for key
 * actions. It swaps the channel between a selector view and a text view through view-model
 * visibility flags and an Editing flag, and records focus in _ctrlgotfocus and _elementgotfocus.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using arinc429.ViewModels.VT429;
using Windows.UI.Core;

namespace arinc429.Views.VT429
{
    public partial class VTStatsDisplayView : Page
    {
        #region Constructor
        public VTStatsDisplayView()
        {
            this.InitializeComponent();
            // The view model is created by a field initializer, so the bindings and the polling
            // loop share this one instance.
            this.DataContext = viewmodel;
        }
        #endregion

        #region Fields
        /// <summary>
        /// Written on the UI thread and read by the polling thread; true ends the loop at its next
        /// check.
        /// </summary>
        private bool _done;
        private VTStatsDisplayViewModel viewmodel = new VTStatsDisplayViewModel();
        /// <summary>
        /// Set to ClickingMouse by a press on the grid and reset after use, so only a focus change
        /// that follows a click runs MoveFocusToControl.
        /// </summary>
        private Helpers.eKeyboardFocusSource _focussource = Helpers.eKeyboardFocusSource.Programmatically;
        private UIElement _elementgotfocus;
        private eStatsDisplayProperties _ctrlgotfocus;
        #endregion

        #region Events
        /// <summary>
        /// Each load starts a new polling thread; the unload handler stops it.
        /// </summary>
        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            viewmodel.ChannelValueImageVisible = Visibility.Visible;
            Keyboard.Focus(ChannelValue);
            _elementgotfocus = ChannelValue;
            _ctrlgotfocus = eStatsDisplayProperties.Channel;
            StartParsing();
        }

        /// <summary>
        /// Resets focus tracking to the channel and sets _done; the polling loop finishes its
        /// current pass before it sees the flag.
        /// </summary>
        private void Page_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            _ctrlgotfocus = eStatsDisplayProperties.Channel;
            _elementgotfocus = Channel;
            viewmodel.ChannelValueImageVisible = Visibility.Hidden;
            StopParsing();
        }
        #endregion

        #region Threads
        /// <summary>
        /// Runs on the thread created in StartParsing. Each pass waits for the dispatcher to finish
        /// the update before sleeping, so there are at most about 40 refreshes a second.
        /// </summary>
        private async void AddNewItemToSource()
        {
            while (true)
            {
                if (_done)
                {
                    break;
                }
                await this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                                  new DispatchedHandler(() =>
                                                                        {
                                                                            // viewmodel.Channel is read again on every pass, so
                                                                            // a channel switched with CLR shows on the next
                                                                            // refresh.
                                                                            viewmodel.NumOfLabels = App.DevAccess.STATSChannel[viewmodel.Channel].Labels.Count.ToString();
                                                                            viewmodel.TransmitFIFOWords = App.DevAccess.STATSChannel[viewmodel.Channel].NumOfWordsInTxFIFO.ToString();
                                                                            viewmodel.HistoryFIFOWords = App.DevAccess.STATSChannel[viewmodel.Channel].NumOfWordsInHistoryFIFO.ToString();
                                                                            viewmodel.FilterFIFOWords = App.DevAccess.STATSChannel[viewmodel.Channel].NumOfWordsInFilterFIFO.ToString();
                                                                            viewmodel.ParityFaults = App.DevAccess.STATSChannel[viewmodel.Channel].NumOfWordsWithParityFaults.ToString();
                                                                            viewmodel.BitCountFaults = App.DevAccess.STATSChannel[viewmodel.Channel].NumOfWordsWithBitCountFaults.ToString();
                                                                        }));
                // Blocks the worker thread, not the UI thread, between refreshes.
                Thread.Sleep(25);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// _done is cleared before the thread starts, so a flag left set by an earlier StopParsing
        /// does not end the new loop at once.
        /// </summary>
        private void StartParsing()
        {
            _done = false;
            Thread thread = new Thread(() =>
                                       {
                                           AddNewItemToSource();
                                       })
                            {
                                Priority = ThreadPriority.Highest
                            };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        private void StopParsing()
        {
            _done = true;
        }

        private void Grid_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Tab is swallowed so that focus moves only through UpdateUIElement.
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }         
        #endregion



        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            _focussource = Helpers.eKeyboardFocusSource.ClickingMouse;
        }

        private void ChannelValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Only focus raised by a ComboBox counts. A click first moves focus to the channel and
            // then resets the source, so later programmatic focus does not repeat that step.
            if (e.Source is ComboBox)
            {
                if (_focussource == Helpers.eKeyboardFocusSource.ClickingMouse)
                {
                    UpdateUIElement(Helpers.eKeyBoardActions.MoveFocusToControl, eStatsDisplayProperties.Channel, null);
                    _focussource = Helpers.eKeyboardFocusSource.Programmatically;
                }
                _ctrlgotfocus = eStatsDisplayProperties.Channel;
                _elementgotfocus = ChannelValue;
            }
        }

        /// <summary>
        /// Records the logical control. If Channel is enabled, it focuses ChannelValue and returns
        /// without updating _elementgotfocus; otherwise it only records ChannelValue.
        /// </summary>
        private void KeyboardFocus(eStatsDisplayProperties element)
        {
            _ctrlgotfocus = element;
            if (_ctrlgotfocus == eStatsDisplayProperties.Channel)
            {
                if (Channel.IsEnabled)
                {
                    Keyboard.Focus(ChannelValue);
                    return;
                }
                _elementgotfocus = ChannelValue;
            }
        }

        /// <summary>
        /// value is read only by MoveFocusToControl, which casts it to eStatsDisplayProperties.
        /// </summary>
        public void UpdateUIElement(Helpers.eKeyBoardActions action, object value, object value1)
        {
            switch (action)
            {
                case Helpers.eKeyBoardActions.KeyNumericPressed:
                    // A numeric key on the channel switches it to the text view and enters edit
                    // mode.
                    if (_ctrlgotfocus == eStatsDisplayProperties.Channel)
                    {
                        viewmodel.ChannelValueTextVisible = Visibility.Visible;
                        viewmodel.ChannelValueVisible = Visibility.Hidden;
                        viewmodel.Editing = true;
                        KeyboardFocus(eStatsDisplayProperties.Channel);
                    }
                    break;
                case Helpers.eKeyBoardActions.KeyNextPressed:
                    if (_ctrlgotfocus == eStatsDisplayProperties.Channel)
                    {
                        KeyboardFocus(eStatsDisplayProperties.Channel);
                    }
                    break;
                case Helpers.eKeyBoardActions.KeyEnterPressed:
                    if (_ctrlgotfocus == eStatsDisplayProperties.Channel)
                    {
                        // Enter leaves edit mode and shows the selector again; outside edit mode
                        // it only refocuses.
                        if (viewmodel.Editing)
                        {
                            viewmodel.ChannelValueVisible = Visibility.Visible;
                            viewmodel.ChannelValueTextVisible = Visibility.Hidden;
                            viewmodel.Editing = false;
                        }
                        KeyboardFocus(eStatsDisplayProperties.Channel);
                    }
                    break;
                case Helpers.eKeyBoardActions.KeyExitPressed:
                    // Leaving the page raises Unloaded, which stops polling.
                    this.NavigationService.GoBack();
                    break;
                case Helpers.eKeyBoardActions.KeyCLRPressed:
                    if (_ctrlgotfocus == eStatsDisplayProperties.Channel)
                    {
                        // CLR enters edit mode first if it is not already editing, then moves to
                        // the next channel.
                        if (!viewmodel.Editing)
                        {
                            viewmodel.ChannelValueVisible = Visibility.Hidden;
                            viewmodel.ChannelValueTextVisible = Visibility.Visible;
                            viewmodel.Editing = true;
                        }
                        // Wraps around at the item count. With 4 items, Channel 3 gives 3+1=4 ≥ 4,
                        // so it becomes 0; Channel 1 becomes 2.
                        viewmodel.Channel = (viewmodel.Channel + 1 >= ChannelValue.Items.Count ? 0 : (viewmodel.Channel + 1));
                        // The text view shows the selected item's Content, so every item must be a
                        // ContentControl.
                        viewmodel.ChannelValueText = ((ContentControl)ChannelValue.Items[viewmodel.Channel]).Content.ToString();
                    }
                    break;
                case Helpers.eKeyBoardActions.MoveFocusToControl:
                    // Leaves the control that currently has focus: ends edit mode and hides its
                    // focus image.
                    if (_ctrlgotfocus == eStatsDisplayProperties.Channel)
                    {
                        if (viewmodel.Editing)
                        {
                            viewmodel.ChannelValueVisible = Visibility.Visible;
                            viewmodel.ChannelValueTextVisible = Visibility.Hidden;
                            viewmodel.Editing = false;
                        }
                        viewmodel.ChannelValueImageVisible = Visibility.Hidden;
                    }
                    // If the target is Channel, it shows its focus image and the selector view.
                    if ((eStatsDisplayProperties)value == eStatsDisplayProperties.Channel)
                    {
                        viewmodel.ChannelValueImageVisible = Visibility.Visible;
                        viewmodel.ChannelValueVisible = Visibility.Visible;
                        viewmodel.ChannelValueTextVisible = Visibility.Hidden;
                    }
                    break;
            }
        }
    }
}
