/*
 * Connection kinds; BLE is 0 and so the default value.
 */
namespace arinc429.Helpers
{
    public enum eConnection
    {
        BLE,
        SerialPort
    }
}
