/*
 * Property keys for the DT400H view models: receiver text fields, transmitter word fields, and
 * receiver and transmitter setup fields. Each enum counts from 0 on its own, so a member's value
 * is its position in its own list.
 */
namespace arinc429.ViewModels.DT400H
{
    public enum eDTReceiverProperties
    {
        RCV1Text,
        RCV2Text,
        XMTText
    }

    public enum eDTTransmitterProperties
    {
        Label,
        SDI,
        Data,
        /// <summary>
        /// One member for each word bit from 11 through 29, so Bit n has the value n minus 8 here;
        /// Bit20 is 12.
        /// </summary>
        Bit11, Bit12, Bit13, Bit14, Bit15, Bit16, Bit17, Bit18, Bit19, Bit20, Bit21, Bit22, Bit23, Bit24, Bit25, Bit26, Bit27, Bit28, Bit29,
        SSM,
        Parity,
        Rate,
        Transmitting,
    }

    public enum eDTReceiverSetupProperties
    {
        Channel,
        DataFormat,
        ReceiverOnOff,
        Interval,
        BusSpeed,
        RcvDownload,
        SelectLbls,
        DisplayLineDigit1,
        DisplayLineDigit2,
        DisplayLines,
        EquipmentIdDigit1,
        EquipmentIdDigit2,
        EquipmentIdDigit3,
        EquipementId,
        BusMonitor,
        PressEnter,
        PresCLR
    }

    public enum eDTTransmitterSetupProperties
    {
        /// <summary>
        /// Same-named members have different values than in the receiver setup enum; DataFormat is
        /// 0 here but 1 there.
        /// </summary>
        DataFormat,
        TransmitterOnOff,
        BusSpeed,
        DisplayLineDigit1,
        DisplayLineDigit2,
        DisplayLines,
        EquipmentIdDigit1,
        EquipmentIdDigit2,
        EquipmentIdDigit3,
        EquipementId,
        Function,
        PressEnter,
        PresCLR
    }
}
