/*
 * Lets the user pick one of two instrument simulations and prepares the board for it. On load the
 * page sets the header, shows the active BLE or serial device's name, shows or hides each
 * instrument button from the settings and puts both receivers in Scope mode. Each button sets
 * Master with both receivers Listening, then navigates to that instrument's shell view. Every path
 * sends the 429 and Rx2 output modes only when a device is connected, after Models.Setting is
 * changed so the messages carry the new values.
 */
using arinc429.Helpers;
using arinc429.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using Page = System.Windows.Controls.Page;

namespace arinc429.Views
{
    public partial class SimulationPage : Page
    {
        /// <summary>
        /// Captured once when the page is constructed, so header changes go to whichever window was
        /// current then.
        /// </summary>
        private MainWindow rootPage = MainWindow.Current;
        private SimulationViewModel viewmodel = new SimulationViewModel();

        public SimulationPage()
        {
            this.InitializeComponent();
            // The instrument buttons' visibility bindings read from this view model.
            this.DataContext = viewmodel;
        }

        private async void Page_Loaded(object sender, RoutedEventArgs e)
        {
            rootPage.PageHeader.Text = "Instruments Simulation";
            App.DevAccess.PageHeader = rootPage.PageHeader.Text;
            // Any Connection value other than BLE shows the serial device's name.
            SelectedDeviceRun.Text = (App.DevAccess.Connection == eConnection.BLE) ? App.DevAccess.BLEDevice.Name : App.DevAccess.SerialDevice.Name;

            // Hidden rather than Collapsed keeps the button's layout space when the instrument is
            // not included.
            viewmodel.VT429Visible = Models.Setting.IsVT429Included ? Visibility.Visible : Visibility.Hidden;
            viewmodel.DT400HVisible = Models.Setting.IsDT400HIncluded ? Visibility.Visible : Visibility.Hidden;

            Models.Setting.RX1Mode = eReceiverMode.Scope;
            Models.Setting.RX2Mode = eReceiverMode.Scope;

            //try to connect to Main Board in case of disconnection happened from the last page.
            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                // Writes are awaited in turn, so the 429 mode goes out before the Rx2 mode.
                await App.DevAccess.WriteAsync(Message.Set429OutputMode(Models.Setting.Get429OutputMode()), false);
                await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Models.Setting.GetRx2OutputMode()), false);
            }
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }


        private async void VT429_Click(object sender, RoutedEventArgs e)
        {
            rootPage.PageHeader.Text = "Instrument Simulation - VT 429";

            //try to connect to Main Board in case of disconnection happened from the last page.
            Models.Setting.Master = true; //set to Master to enable 429
            Models.Setting.RX1Mode = eReceiverMode.Listening;
            Models.Setting.RX2Mode = eReceiverMode.Listening;

            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                await App.DevAccess.WriteAsync(Message.Set429OutputMode(Models.Setting.Get429OutputMode()), false);
                await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Models.Setting.GetRx2OutputMode()), false);
            }

            // The relative path resolves inside the application.
            var uri = new Uri("/Views/VT429/VTShellView.xaml", UriKind.Relative);
            this.NavigationService.Navigate(uri);
        }

        private async void DT400H_Click(object sender, RoutedEventArgs e)
        {
            rootPage.PageHeader.Text = "Instrument Simulation - DT 400H";

            //try to connect to Main Board in case of disconnection happened from the last page.
            Models.Setting.Master = true; //set to Master to enable 429
            Models.Setting.RX1Mode = eReceiverMode.Listening;
            Models.Setting.RX2Mode = eReceiverMode.Listening;

            if (App.DevAccess.BLEDevice.IsDeviceConnected || App.DevAccess.SerialDevice.IsDeviceConnected)
            {
                await App.DevAccess.WriteAsync(Message.Set429OutputMode(Models.Setting.Get429OutputMode()), false);
                await App.DevAccess.WriteAsync(Message.SetRx2OutputMode(Models.Setting.GetRx2OutputMode()), false);
            }

            var uri = new Uri("/Views/DT400H/DTShellView.xaml", UriKind.Relative);
            this.NavigationService.Navigate(uri);
        }

    }
}
