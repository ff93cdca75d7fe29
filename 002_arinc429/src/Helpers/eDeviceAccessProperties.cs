/*
 * Nine implicitly numbered keys, from Scope as 0 to LastRate as 8.
 */
namespace arinc429.Helpers
{
    public enum eDeviceAccessProperties
    {
        Scope, PageHeader, SerialDevice, BLEDevice, SubscribedForNotifications,
        ScopeReceived, Connection, LastData, LastRate
    }
}
