using arinc429.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace arinc429.Models
{
    // Model for BLE interface device
    // Id: BLE interface device Id, hardware Id serial number
    // MaxPduSize = 20 since the firmware is .NET BLE 6.0 by BlueGiga

    public class BLE
    {
        // BlueGiga device name, by default "BLE112-A-V1"
        // Changed to BlueGiga-123456-SN123456
        private string _name = "No device selected";

        public string Name 
        { 
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        // Read the SN from the device name listed
        public string SerialNumber
        { 
            get
            {
                // Without "SN" in the name the serial number is empty rather than the whole name.
                if (!_name.Contains("SN")) return string.Empty;
                // Takes everything after the first "SN", e.g. "BlueGiga-123456-SN123456" gives
                // "123456"; an earlier "SN" in the name would shift the cut.
                return _name.Substring(_name.IndexOf("SN") + 2);
            }
        }

        public string Id { get; set; } = string.Empty;

        public List<Service> Services { get; set; } = new List<Service>();
        // BlueGiga BLE default serial port profile, not really needed until multiple serial channels
        public GattCharacteristic ReadCharacteristic { get; set; }
        public GattCharacteristic WriteCharacteristic { get; set; }
        public GattCharacteristic NotifyCharacteristic { get; set; }
        public eConnectionStatus ConnectionStatus { get; set; }
        public bool IsDeviceConnected { get; set; }
        /// <summary>
        /// Outgoing data must be split into chunks of at most this many bytes.
        /// </summary>
        public int MaxPduSize { get; } = 20;

        /// <summary>
        /// Resets to the unselected state; IsDeviceConnected and MaxPduSize are left unchanged.
        /// </summary>
        public void Initialize()
        {
            Id = string.Empty;
            Name = "No device selected";
            Services.Clear();
            ConnectionStatus = eConnectionStatus.Idle;
            ReadCharacteristic = null;
            WriteCharacteristic = null;
            NotifyCharacteristic = null;
        }
    }
}
