/*
 * Holds Windows device property-key strings as constants, so code can request or read instance id,
 * display name, manufacturer, presence and connection state by name.
 */
namespace arinc429.Helpers
{
    public class DeviceProperties
    {
        // DeviceProperties constants
        public const string DeviceInstanceId = "System.Devices.DeviceInstanceId";
        public const string ItemNameDisplay = "System.ItemNameDisplay";
        public const string DeviceManufacturer = "System.Devices.DeviceManufacturer";
        public const string IsDevicePresent = "System.Devices.Present";
        public const string IsDeviceConnected = "System.Devices.Connected";
    }
}
