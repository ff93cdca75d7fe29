using Windows.Devices.SerialCommunication;

namespace arinc429.Models
{
    // Model for the serial setting
    // Used for BLE or FTDI

    public class Serial
    {                
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = "No device selected";
        /// <summary>
        /// Both ends must use the same rate, 921600 by default.
        /// </summary>
        public uint BaudRate { get; set; } = 921600;
        public SerialParity Parity { get; set; }                    // Must be none
        public SerialStopBitCount StopBits { get; set; }            // Must be 1
        public SerialHandshake Handshake { get; set; } = SerialHandshake.RequestToSend;      // RTS/CTS by default
        public ushort DataBits { get; set; } = 8;                              // Must be 8
        /// <summary>
        /// Only the device identity is reset; baud rate, parity and handshake keep their values.
        /// </summary>
        public void Initialize()
        {
            Id = string.Empty;
            Name = "No device selected";            
        }
    }
}
