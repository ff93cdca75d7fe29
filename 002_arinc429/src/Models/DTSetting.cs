using arinc429.Helpers;
using System.Linq;

namespace arinc429.Models
{
    // DT400H FPGA DO NOT TOUCH!
    // ON/OFF has to stay byte at memory 0x15 and 0x35
    // No other use can be fixed in HW
    // EquipmentId also stuck HW at memory 0x16 & 0x35
    // DataFormat use 8bits at mem 0x15 & 0x35, 6 bits used so far from defaults
    // Interval has 5 formats available HW
    // Function HW

    public class DTSetting
    {
        /// <summary>
        /// Starts disabled, so a channel only runs once it is switched on.
        /// </summary>
        public eChannelStatus ONOFF { get; set; } = eChannelStatus.Disable;
        // Equipment Id make it lower-case hexa
        public string EquipmentId { get; set; } = "002";
        /// <summary>
        /// Defaults apply until values are read back from the device.
        /// </summary>
        public eDT400HDataFormat DataFormat { get; set; } = eDT400HDataFormat.Engineering;      
        public eDT400HBusMonitor BusMonitor { get; set; } = eDT400HBusMonitor.B4;   // No need to save in FPGA on/off, HAL level only
        public eDT400HBusSpeed BusSpeed { get; set; }   // No need to save in FPGA on/off, HAL level only
        
        public eDT400HReceiveSelectLabel SelectLbls { get; set; }   // No need to save in FPGA on/off, HAL level only

        // Different interval format for graphical interface
        public eDT400HReceiveIntervalFormat Interval { get; set; }
        public eDT400HReceiverDownload RCVDownload { get; set; } 
        // USB Reporting
        public byte DisplayLines { get; set; }
        public eDT400HXmtFunction Function { get; set; }    // No need to be remanent in memory, HAL level only

        /// <summary>One hex digit (0 to 2, left to right) of EquipmentId, as the setup screens edit it.</summary>
        public int GetEquipmentIdDigit(int position) => System.Convert.ToInt32(EquipmentId.PadLeft(3, '0').Substring(position, 1), 16);

        public void SetEquipmentIdDigit(int position, int value)
        {
            char[] id = EquipmentId.PadLeft(3, '0').ToCharArray();
            id[position] = value.ToString("X")[0];
            EquipmentId = new string(id);
        }
                
    }
}
