/*
 * Code-behind for the DT400H main page. The constructor binds the page to its view model and
 * copies the saved receive and transmit channel settings into the first three shared
 * App.DT400Setup entries. Loading the page, or picking a new function, puts focus on the Function
 * control and then sends a Tab key, so focus moves on to the next control.
 */
using arinc429.Helpers;
using arinc429.Models;
using arinc429.ViewModels.DT400H;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace arinc429.Views.DT400H
{
    /// <summary>
    /// Interaction logic for DTMainView.xaml
    /// </summary>
    public partial class DTMainView : System.Windows.Controls.Page
    {
        /// <summary>
        /// The setter only replaces the field. DataContext keeps the instance that was assigned in
        /// the constructor.
        /// </summary>
        public DTMainViewModel ViewModel { get => _viewmodel; set => _viewmodel = value; }
        private DTMainViewModel _viewmodel = new();
        public DTMainView()
        {
            InitializeComponent();
            DataContext = _viewmodel;

            // Slots 0, 1 and 2 hold RX1, RX2 and TX. An empty slot gets a new DTSetting; an
            // existing one keeps its other values, and only ONOFF and BusSpeed are overwritten.
            if (App.DT400Setup[0] == null)
            {
                App.DT400Setup[0] = new DTSetting();
            }
            App.DT400Setup[0].ONOFF = Setting.RX1OnOff ? eChannelStatus.Enable : eChannelStatus.Disable;
            // Any saved speed other than HI maps to 12.5 kHz.
            App.DT400Setup[0].BusSpeed = Setting.RX1Speed == eFreqMode.HI ? eDT400HBusSpeed.S100 : eDT400HBusSpeed.S12Dot5;
            if (App.DT400Setup[1] == null)
            {
                App.DT400Setup[1] = new DTSetting();
            }
            App.DT400Setup[1].ONOFF = Setting.RX2OnOff ? eChannelStatus.Enable : eChannelStatus.Disable;
            App.DT400Setup[1].BusSpeed = Setting.RX2Speed == eFreqMode.HI ? eDT400HBusSpeed.S100 : eDT400HBusSpeed.S12Dot5;
            if (App.DT400Setup[2] == null)
            {
                App.DT400Setup[2] = new DTSetting();
            }
            App.DT400Setup[2].ONOFF = Setting.TXOnOff ? eChannelStatus.Enable : eChannelStatus.Disable;
            App.DT400Setup[2].BusSpeed = Setting.TXSpeed == eFreqMode.HI ? eDT400HBusSpeed.S100 : eDT400HBusSpeed.S12Dot5;

        }
        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The Tab key moves focus from Function to whichever control follows it in tab order.
            Keyboard.Focus(Function);
            SendKeys.Send(Key.Tab);
        }
        private void Page_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }
        private void Enter_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // FunctionSelected is an int, so each eDT400HFunction value is cast to int before it
            // is compared.
            switch (_viewmodel.FunctionSelected)
            {
                case (int)eDT400HFunction.CSAM:
                    break;
                case (int)eDT400HFunction.LBLTEST:
                    break;
                case (int)eDT400HFunction.REVB:
                    break;
                case (int)eDT400HFunction.REV5A:
                    break;
                case (int)eDT400HFunction.SAL330:
                    break;
                case (int)eDT400HFunction.SETUP:
                    break;
            }
        }
        private void Function_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This repeats the Page_Loaded focus step after every selection change.
            Keyboard.Focus(Function);
            SendKeys.Send(Key.Tab);
        }
    }
}
