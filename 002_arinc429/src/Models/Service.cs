using System.Collections.Generic;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace arinc429.Models
{
    // Model for the BLE connection
    // Not really needed
    public class Service
    {
        /// <summary>
        /// Plain holder for one GATT service and its characteristics.
        /// </summary>
        public string Name { get; set; }
        public GattDeviceService DeviceService { get; set; }
        public List<Characteristic> Characteristics { get; set; }
    }
}
