/*
 * Takes a product key from the user, checks it against the connected device's serial number and,
 * if it matches, writes the key and the FPGA memory map to the device. Update_Click drives this:
 * ValidateHD uses GetSNFromKey to derive a fragment from the key's first group and the serial,
 * then compares it with the key's second group. After that the five groups go into
 * Setting.FPGAMemory and each map entry is sent through WriteFPGAMemContent. PKey_TextChanged only
 * enables or disables the Update button.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using arinc429.Helpers;
using arinc429.Models;
using arinc429.ViewModels;

namespace arinc429.Views
{
    /// <summary>
    /// Interaction logic for PKeyWindow.xaml
    /// </summary>
    public partial class PKeyWindow : Window
    {
        readonly PKeyViewModel viewmodel = new PKeyViewModel();

        /// <summary>
        /// Read once, when this window is constructed, so MainWindow must already have set Current;
        /// used to post status messages and to push the new key back to the main view model.
        /// </summary>
        readonly MainWindow rootPage = MainWindow.Current;

        public PKeyWindow()
        {
            InitializeComponent();
            DataContext = viewmodel;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Builds the expected second key group. The serial, read as four hex bytes, is summed with
        /// 35 and written in lowercase hex, left-padded to five characters with the first decimal
        /// digit of the first group's value. Example: serial 0000000A and first group 1A give bytes
        /// 0,0,0,10, shda 26, sum 45 = 2d, padded with '2' to 2222d, returned as 2222D. If shda has
        /// one decimal digit, including 0 for an empty group, the result is empty.
        /// </summary>
        private string GetSNFromKey(string key, string shd)
        {
            var keysplit = key.Split('-');
            var shds = new int[4];
            var serial = string.Empty;
            int shda = 0, shdc = 0;

            // Each pair of characters is one hex byte, so shd needs at least eight characters; the
            // caller pads the serial to eight.
            shds[0] = Convert.ToInt32(shd.Substring(0, 1) + shd.Substring(1, 1), 16);
            shds[1] = Convert.ToInt32(shd.Substring(2, 1) + shd.Substring(3, 1), 16);
            shds[2] = Convert.ToInt32(shd.Substring(4, 1) + shd.Substring(5, 1), 16);
            shds[3] = Convert.ToInt32(shd.Substring(6, 1) + shd.Substring(7, 1), 16);

            if (keysplit[0] != null && keysplit[0].Length > 0)
                shda = Convert.ToInt32(keysplit[0], 16);
            if (shda.ToString().Length >= 2)
            {
                shdc = shds[3] + shds[2] + shds[1] + shds[0] + 35;
                serial += Convert.ToString(shdc, 16).PadLeft(5, shda.ToString()[0]);
            }

            return serial.ToUpper();
        }

        private bool ValidateHD(string key, string sn)
        {
            string snfromkey;
            try
            {
                // FormatException comes from non-hex characters in the first group or the serial,
                // and OverflowException from a value too large for an int.
                snfromkey = GetSNFromKey(key, sn);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                // A key that does not parse is an invalid key.
                return false;
            }
            var keysplit = key.Split('-');

            return snfromkey == keysplit[1];
        }

        /// <summary>
        /// Return True if Content was sent and acked otherwise return False
        /// </summary>
        private async Task<bool> WriteFPGAMemContent(int address, int content)
        {
            // Frame layout: 0x1F, then 0x70 with address bit 16 in its lowest bit, the low 16
            // address bits high byte first, then the 32-bit content high byte first. Example:
            // address 0x10005 gives 1F 71 00 05.
            var buff = new byte[8];

            // Both acknowledgement fields are cleared before sending, so the checks at the end
            // start from a cleared state and not from an earlier frame's reply.
            Setting.ACKFPGAMemory = false;
            Setting.ACKFPGACommand = 0;

            buff[0] = 0x1F;
            buff[1] = 0x70;
            buff[1] |= (byte) ((address >> 16) & 0x1);
            buff[2] = (byte) (address >> 8);
            buff[3] = (byte) address;
            buff[4] = (byte) (content >> 24);
            buff[5] = (byte) (content >> 16);
            buff[6] = (byte) (content >> 8);
            buff[7] = (byte) content;
            // The sum of all eight bytes, cut to its low eight bits by the cast, is stored before
            // the write.
            Setting.SendCheckSumFPGAMemory = (byte)buff.Sum(b => b);
            await App.DevAccess.WriteAsync(buff, false);
            return await Setting.WasFPGAMemoryAddressReceived(0x70) && await Setting.WasFPGSMemoryWritten();
        }

        private async void Update_Click(object sender, RoutedEventArgs e)
        {
            var invalidkey = true;

            if (viewmodel.ProductKey.Length >= 20 && viewmodel.ProductKey.ToCharArray().Count(c => c == '-') == 4)
            {
                // The serial comes from whichever transport is active and is padded with leading
                // zeros to the eight characters GetSNFromKey reads.
                if (ValidateHD(
                    viewmodel.ProductKey,
                    ((App.DevAccess.Connection == eConnection.BLE
                        ? App.DevAccess.BLEDevice.SerialNumber
                        : App.DevAccess.SerialDevice.SerialNumber).PadLeft(8, '0'))))
                {
                    var i = 0;
                    // RemoveEmptyEntries drops empty groups, so adjacent dashes leave fewer than
                    // five parts, nothing is written and the invalid-key box is shown.
                    var newkey = viewmodel.ProductKey.Split(new[] {'-'}, StringSplitOptions.RemoveEmptyEntries);

                    if (newkey.Length == 5)
                    {
                        // Each group is parsed as hex into its key slot; a group that does not
                        // parse is stored as 0xFFFFF and the update goes on.
                        Setting.FPGAMemory[(int) eFPGAMapMemory.ProductKey1].Content =
                            int.TryParse(newkey[0], System.Globalization.NumberStyles.HexNumber,
                                    System.Globalization.CultureInfo.InvariantCulture, out i)
                                ? i
                                : 0xFFFFF;
                        Setting.FPGAMemory[(int) eFPGAMapMemory.ProductKey2].Content =
                            int.TryParse(newkey[1], System.Globalization.NumberStyles.HexNumber,
                                    System.Globalization.CultureInfo.InvariantCulture, out i)
                                ? i
                                : 0xFFFFF;
                        Setting.FPGAMemory[(int) eFPGAMapMemory.ProductKey3].Content =
                            int.TryParse(newkey[2], System.Globalization.NumberStyles.HexNumber,
                                    System.Globalization.CultureInfo.InvariantCulture, out i)
                                ? i
                                : 0xFFFFF;
                        Setting.FPGAMemory[(int) eFPGAMapMemory.ProductKey4].Content =
                            int.TryParse(newkey[3], System.Globalization.NumberStyles.HexNumber,
                                    System.Globalization.CultureInfo.InvariantCulture, out i)
                                ? i
                                : 0xFFFFF;
                        Setting.FPGAMemory[(int) eFPGAMapMemory.ProductKey5].Content =
                            int.TryParse(newkey[4], System.Globalization.NumberStyles.HexNumber,
                                    System.Globalization.CultureInfo.InvariantCulture, out i)
                                ? i
                                : 0xFFFFF;

                        var okwriting = false;

                        using (new WaitCursor())
                        {
                            Setting.UpdateFPGAMemoryContent();
                            Setting.ACKMode = false;
                            // Reset and erase go out with six zero payload bytes, each followed by
                            // a 100 ms pause before the next frame.
                            await App.DevAccess.WriteAsync(
                                Message.SetFPGAMemory(eFPGAMemoryFunction.ResetUFMCFM, new byte[6]), false);
                            await Task.Delay(100);
                            await App.DevAccess.WriteAsync(
                                Message.SetFPGAMemory(eFPGAMemoryFunction.EraseUFM, new byte[6]), false);
                            await Task.Delay(100);

                            // Every member of eFPGAMapMemory is written; its integer value is both
                            // the index into Setting.FPGAMemory and the device address.
                            foreach (var address in Enum.GetValues(typeof(eFPGAMapMemory)))
                            {
                                var oktmp = okwriting;
                                var offok =
                                    await WriteFPGAMemContent((int) address,
                                        Setting.FPGAMemory[(int) address].Content);
                                // okwriting ends true if at least one write was acknowledged; a
                                // failed write does not stop the loop.
                                okwriting = oktmp || offok;
                            }
                        }

                        invalidkey = false;

                        if (!okwriting)
                        {
                            rootPage.NotifyUser("Product Key - EEPROM write error. Contact technical support.",
                                NotifyType.ErrorMessage);
                        }
                        else
                        {
                            rootPage.NotifyUser("", NotifyType.StatusMessage);
                            rootPage.ViewModel.ProductKey = Setting.ProductKey;
                            rootPage.ViewModel.SimulationVisible = Setting.IsSimulationIncluded
                                ? Visibility.Visible
                                : Visibility.Hidden;
                            Close();
                        }
                    }
                }
            }

            if (invalidkey)
                MessageBox.Show("Invalid Product Key. Contact technical support.", "DataX-100 Product Key",
                    MessageBoxButton.OK, MessageBoxImage.Stop);
        }

        private void PKey_TextChanged(object sender, TextChangedEventArgs e)
        {
            var tb = (TextBox) sender;

            // Enables Update once the text has 16 or more characters and exactly four dashes;
            // Update_Click checks again against a minimum of 20.
            viewmodel.UpdateEnable = tb.Text.Length >= 16 && tb.Text.ToCharArray().Count(c => c == '-') == 4;
        }
    }
}
