namespace arinc429.Helpers
{
    /// <summary>
    /// Short ids of the GATT services defined by the Bluetooth SIG, by which DisplayHelpers names
    /// a service.
    /// </summary>
    public enum GattNativeServiceUuid : ushort
    {
        None = 0,
        GenericAccess = 0x1800,
        GenericAttribute = 0x1801,
        ImmediateAlert = 0x1802,
        LinkLoss = 0x1803,
        TxPower = 0x1804,
        CurrentTime = 0x1805,
        DeviceInformation = 0x180A,
        HeartRate = 0x180D,
        Battery = 0x180F,
        HumanInterfaceDevice = 0x1812,
    }
}
