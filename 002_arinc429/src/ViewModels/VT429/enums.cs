/*
 * Property keys for the VT429 view models, with one enum per setup page, menu or mode list. Every
 * enum is int-backed and counts from 0, so each member's value is its position in its own list and
 * matching names in different enums need not share a value.
 */
namespace arinc429.ViewModels.VT429
{
    public enum eTransmitterSetupProperties
    {
        Channel,
        MailBox,
        Data,
        Rate,
        Speed,
        Label,
        Parity,
        SDI,
        Accept
    };

    public enum eChannelBCDSetupPageTwo
    {
        /// <summary>
        /// Both channel B/C/D pages begin with Page at 0 and Channel at 1, so those two keys line
        /// up across the pages while the later members do not.
        /// </summary>
        Page,
        Channel,
        WrapMode,
        Receiver,
        TestMode,
        Transmitter,
        RxKillTime,
        HIBitPeriod,
        LOBitPeriod
    }

    public enum eChannelBCDSetupPageOne
    {
        Page,
        Channel,
        Default,
        TxSpeed,
        RxSpeed,
        Gap,
        DiffVLTG,
        Bits,
        TxClock
    }

    public enum eChannelASetupProperties
    {
        Receiver,
        HILevel,
        Transmitter,
        NULLLevel,
        HISpeedFrequency,
        LOLevel,
        LOSpeedFrequency,
        DutyCycle,
        FreqMode,
        RiseFallTime
    }

    public enum eFilterSetupProperties
    {
        FilterLabel,
        FilterSDI,
        TriggerLabel,
        TriggerSDI,
        FilterData,
        TriggerData,
        FilterMask,
        TriggerMask,
        /// <summary>
        /// Channel, Parity and Mode follow the eight filter and trigger members, taking the values
        /// 8, 9 and 10.
        /// </summary>
        Channel,
        Parity,
        Mode
    }

    public enum eReceiverSetupPropreties
    {
        Channel,
        BufferNumber,
        HistoryFIFO,
        FilterFIFO,
        CFDSBuffer
    }

    public enum eStatsDisplayProperties
    {
        /// <summary>
        /// Channel is the only member, so its value is 0.
        /// </summary>
        Channel
    }

    public enum eVTModeSelectProperties
    {
        StandardMode,
        IMMResponseMode,
        CFDSNormalMode,
        CFDSMenuMode
    }

    public enum eResetMenuProperties
    {
        Channel,
        HistoryPointer,
        SystemOption,
        FilteredFIFOPtr,
        MailboxRates,
        BitFaultCntr,
        ParityFaultCntr
    }

    public enum eIMMResponseModeProperties
    {
        ACKNAKLabel,
        LabelReqACKNAK,
        RemoveACKNAKLabel,
    }
}
