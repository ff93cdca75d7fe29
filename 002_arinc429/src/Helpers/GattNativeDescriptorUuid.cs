/*
 * Lists Bluetooth GATT descriptor types by their 16-bit assigned numbers, 0x2900 through 0x2908,
 * stored as ushort so each fits the short UUID form.
 */
namespace arinc429.Helpers
{
    public enum GattNativeDescriptorUuid : ushort
    {
         CharacteristicExtendedProperties = 0x2900,
        CharacteristicUserDescription = 0x2901,
        ClientCharacteristicConfiguration = 0x2902,
        ServerCharacteristicConfiguration = 0x2903,
        CharacteristicPresentationFormat = 0x2904,
        CharacteristicAggregateFormat = 0x2905,
        ValidRange = 0x2906,
        ExternalReportReference = 0x2907,
        ReportReference = 0x2908,
    }
}
