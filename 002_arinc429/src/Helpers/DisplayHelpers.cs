using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace arinc429.Helpers
{
    /// <summary>
    /// Helper functions for display the names or values of certain types.
    /// </summary>
    public static class DisplayHelpers
    {
        // Gets the name of a service base on its type and UUID. It may be a service defined by the Bluetooth SIG
        // or it may be a custom service defined by a device or a developper.
        public static string GetServiceName(GattDeviceService service)
        {
            // SIG UUIDs share the base UUID except for the short id, so only these are looked up
            // by name.
            if (IsSigDefinedUuid(service.Uuid))
            {
                GattNativeServiceUuid serviceName;
                // The name comes from the enum only when the 16-bit id matches a defined member;
                // otherwise it falls through to the custom label.
                if (System.Enum.TryParse<GattNativeServiceUuid>(Utilities.ConvertUuidToShortId(service.Uuid).ToString(), out serviceName))
                {
                    return serviceName.ToString();
                }
            }

            return "Custom Service: " + service.Uuid.ToString();
        }

        // Gets the compile-time known name of a characteristic, or if the characteristic does not
        // have a compile-time known name, gets its descriptor or the UUID. There are potentially
        // thousands of characteristics defined by the Bluetooth SIG. Any characteristic can be defined
        // at any time. Those defined by the SIG can be found here:
        // https://developer.bluetooth.org/gatt/characteristics/Pages/CharacteristicsHome.aspx
        public static string GetCharacteristicName(GattCharacteristic characteristic)
        {
            if (IsSigDefinedUuid(characteristic.Uuid))
            {
                GattNativeCharacteristicUuid charName;
                if (System.Enum.TryParse<GattNativeCharacteristicUuid>(Utilities.ConvertUuidToShortId(characteristic.Uuid).ToString(), out charName))
                {
                    return charName.ToString();
                }
            }

            // If there is a user description available, use it. This is purely a debugging aid
            if (!string.IsNullOrEmpty(characteristic.UserDescription))
            {
                return characteristic.UserDescription;
            }

            return "Custom Characteristic: " + characteristic.Uuid.ToString();
        }

        // Determines whether this is a Bluetooth SIG defined UUID by comparing to the template UUID.
        private static bool IsSigDefinedUuid(System.Guid uuid)
        {
            System.Guid noBluetoothUuid = new System.Guid("00000000-0000-1000-8000-00805F9B34FB");
            byte[] bytes = uuid.ToByteArray();
            // ToByteArray stores the first Guid field little-endian, so bytes 0 and 1 hold the
            // 16-bit short id that is cleared before comparing with the base.
            bytes[0] = 0;
            bytes[1] = 0;
            return new System.Guid(bytes) == noBluetoothUuid;
        }

        /// <summary>
        /// Returns a three-digit uppercase hex string, e.g. "255" gives "0FF"; text that does not
        /// parse gives "000".
        /// </summary>
        public static string GetHexValue(string value)
        {
            int n = 0;
            string s = "000";
            if (int.TryParse(value, out n))
            {
                s = n.ToString("X3");
            }
            return s;
        }
    }
}
