/*
 * Holds one GATT characteristic together with a display name, read, write and notify flags, and
 * its presentation format, with no behaviour of its own.
 */
using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace arinc429.Models
{
    // Model for BLE connection
    // Not really needed
    public class Characteristic
    {
        public string Name { get; set; }
        public bool Read { get; set; }
        public bool Write { get; set; }
        public bool Notify { get; set; }
        public GattPresentationFormat PresentationFormat { get; set; }
        public GattCharacteristic ServiceCharacteristic { get; set; }
    }
}
