namespace arinc429.Helpers
{
    /// <summary>
    /// Short ids of the GATT characteristics defined by the Bluetooth SIG, by which DisplayHelpers
    /// names a characteristic.
    /// </summary>
    public enum GattNativeCharacteristicUuid : ushort
    {
        None = 0,
        DeviceName = 0x2A00,
        Appearance = 0x2A01,
        PeripheralPrivacyFlag = 0x2A02,
        ReconnectionAddress = 0x2A03,
        PeripheralPreferredConnectionParameters = 0x2A04,
        ServiceChanged = 0x2A05,
        AlertLevel = 0x2A06,
        TxPowerLevel = 0x2A07,
        BatteryLevel = 0x2A19,
        SystemId = 0x2A23,
        ModelNumberString = 0x2A24,
        SerialNumberString = 0x2A25,
        FirmwareRevisionString = 0x2A26,
        HardwareRevisionString = 0x2A27,
        SoftwareRevisionString = 0x2A28,
        ManufacturerNameString = 0x2A29,
        PnPId = 0x2A50,
    }
}
