/*
 * Shows a scope page that asks the connected device for a captured waveform and plots it. On load,
 * both receivers are switched to scope mode and a first capture is requested. The Trigger button
 * repeats the capture. Each capture sends the scope request, then waits until the
 * collection-changed handler has built the line series and set TriggerCompleted, or until
 * ScopeTimeOut passes. A timeout shows an error and clears the buffer. The view model's
 * TriggerCompleted flag is the only link between the device event and the waiting code, so it is
 * reset before every request.
 */
using LiveCharts.Wpf;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Windows.UI.Core;
using arinc429.Helpers;
using arinc429.Models;
using arinc429.ViewModels;
using Thread = System.Threading.Thread;

namespace arinc429.Views
{
    public partial class ScopeView : Page
    {
        private readonly ScopeViewModel viewmodel = new ScopeViewModel();
        private readonly MainWindow rootPage = MainWindow.Current;
        /// <summary>
        /// Holds the last wait result: true when the trigger completed and false after a timeout.
        /// Page_Unloaded clears the status line only when it is true.
        /// </summary>
        private bool _timeout;
        public ScopeView()
        {
            InitializeComponent();
            DataContext = viewmodel;
            App.DevAccess.EventScopeCollectionOnChanged += HandleEventScopeCollectionOnChanged;
        }

        private async void Page_Loaded(object sender, RoutedEventArgs e)
        {
            App.DevAccess.PageHeader = rootPage.PageHeader.Text;
            SelectedDeviceRun.Text = App.DevAccess.Connection == eConnection.BLE
                ? App.DevAccess.BLEDevice.Name
                : App.DevAccess.SerialDevice.Name;
            Setting.RX1Mode = eReceiverMode.Scope;
            Setting.RX2Mode = eReceiverMode.Scope;
            App.DevAccess.ScopeCollection.Clear();
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                await App.DevAccess.WriteAsync(Message.Set429OutputMode(Setting.Get429OutputMode()));
                await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Setting.GetRx2OutputMode()));
                // Blocks the calling UI thread for 50 ms between the mode writes and the scope
                // request.
                Thread.Sleep(50);
                await GetScopePulse();
            }
            // GetScopePulse always enables the Trigger button, so this line sets it back to the
            // real connection state.
            viewmodel.TriggerEnable = App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected;
        }
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_timeout)
                rootPage.NotifyUser( "", NotifyType.StatusMessage);
        }
        private async void HandleEventScopeCollectionOnChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender carries the sample array. Setting TriggerCompleted only after the series
            // is built is what ends the polling loop in IsTriggerCompletedAsync.
            await viewmodel.InitializeLineSeries((double[])sender, ((double[])sender).Length);
            viewmodel.TriggerCompleted = true;
        }
        private void PrevOnClick(object sender, RoutedEventArgs e)
        {
            // Moves the visible window by 200 without changing its width, so 200..400 becomes
            // 0..200. There is no lower limit, so the window can go negative.
            viewmodel.XMinValue -= 200;
            viewmodel.XMaxValue -= 200;
        }
        private void NextOnClick(object sender, RoutedEventArgs e)
        {
            viewmodel.XMinValue += 200;
            viewmodel.XMaxValue += 200;
        }
        private void ManualZoom(object sender, RoutedEventArgs e)
        {
            viewmodel.XMinValue = 0;
            viewmodel.XMaxValue = 200;
        }
        private void Scope_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Pushes the view model's stored ranges onto X and Y, restoring the window set by the
            // Prev, Next and ManualZoom handlers.
            X.MinValue = viewmodel.XMinValue;
            X.MaxValue = viewmodel.XMaxValue;
            Y.MinValue = viewmodel.YMinValue;
            Y.MaxValue = viewmodel.YMaxValue;
        }
        private async Task GetScopePulse()
        {
            rootPage.NotifyUser("", NotifyType.StatusMessage);
            using (new WaitCursor())
            {
                if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
                {
                    // Cleared before the request so that a completion left over from an earlier
                    // capture cannot end this wait at once.
                    viewmodel.TriggerCompleted = false;
                    rootPage.DisablePages(ePages.MeasurementPage);
                    await App.DevAccess.WriteAsync(Message.GetScope());
                    _timeout = await IsTriggerCompletedAsync();
                    // A false result means the wait ran out before the data arrived.
                    if (_timeout == false)
                    {
                        App.DevAccess.LScope.Clear();
                        rootPage.NotifyUser("Trigger timeout", NotifyType.ErrorMessage);
                        App.DevAccess.ClearBuffer();
                    }
                    else
                    {
                        App.DevAccess.LScope.Clear();
                        rootPage.NotifyUser("", NotifyType.StatusMessage);
                    }
                    rootPage.EnablePages(ePages.MeasurementPage);
                }
            }
            // Runs whether or not a device is connected, so the controls that Trigger_Click
            // disabled are re-enabled.
            ScopeGrid.IsEnabled = true;
            viewmodel.TriggerEnable = true;
            viewmodel.ScopeEnabled = true;
            viewmodel.CurveColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb( 0,0,0)); // black
        }
        private async void Trigger_Click(object sender, RoutedEventArgs e)
        {
            // Ignores clicks while a capture is running, because TriggerEnable stays false from
            // the click until GetScopePulse finishes.
            if (viewmodel.TriggerEnable == false) return;
            await Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Windows.UI.Core.DispatchedHandler(async () =>
            {
                ScopeGrid.IsEnabled = false;
                viewmodel.CurveColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb(211,211,211)); // lightgray
                viewmodel.TriggerEnable = false;
                viewmodel.ScopeEnabled = false;
                App.DevAccess.ScopeCollection.Clear();
                await GetScopePulse();
            }));
        }
        public async Task<bool> IsTriggerCompletedAsync()
        {
            var token = new CancellationToken();
            var delayTask = App.DevAccess.ScopeTimeOut;

            // Polls the flag every 100 ms on a thread pool thread.
            var task = Task.Run(async () =>
            {
                while (viewmodel.TriggerCompleted == false)              
                {
                    if (token.IsCancellationRequested) break;
                    Thread.Sleep(100);
                }
                await Task.CompletedTask;
            }, token);
            // Whichever task finishes first ends the wait. If the data arrives before
            // ScopeTimeOut, the loop wins and true is returned. Otherwise the flag is read when
            // the delay ends and is false unless it changed at that moment.
            await Task.WhenAny(task, Task.Delay(delayTask,token));
            return viewmodel.TriggerCompleted;
        }
    }
}
