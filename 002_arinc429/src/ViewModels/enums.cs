/*
 * Shared view-model keys for pages and for receiver, setting and transmitter properties, plus two
 * delegate types whose parameters match the standard collection-changed and property-changed
 * handlers.
 */
using arinc429.ViewModels;

using System.Collections.Specialized;
using System.ComponentModel;

namespace arinc429.ViewModels
{
    public enum ePages
    {
        HomePage,
        TransmitterPage,
        ReceiverPage,

        /// <summary>
        /// The blank line has no effect on numbering; MeasurementPage is 3.
        /// </summary>
        MeasurementPage,
        SettingPage,
        HardwareVersion,
        FirmwareVersion,
        ApplicationVersion,
    }

    public enum eReceiverProperties
    {
        RCV429Enable,
        RX1Speed,
        RX2Speed,
        EquipmentId,
    };



    #region test setting


    public enum eSettingProperties
    {
        HISpeedFreqVisible,
        LOSpeedFreqVisible,
        HIRiseFallTimeVisible,
        LORiseFallTimeVisible,
        HighVoltage,
        LowVoltage,
        NULLLevel,
        DutyCycle,
        HighSpeedFreq,
        HighRiseFallTime,
        LowSpeedFreq,
        LowRiseFallTime,
        TxSpeed,
        Tx2Speed,
        XMT429Enable,
        XMT2429Enable,
        /// <summary>
        /// RCV429Enable is 16 here but 0 in eReceiverProperties, so same-named keys cannot be
        /// swapped by their numeric value.
        /// </summary>
        RCV429Enable,
        RCV2429Enable,
        Master,
        LevelShifting,
        OneFullLoad,
        NullToOne,
        OneToNull,
        NullToZero,
        ZeroToNull
    };

    #endregion
    /// <summary>
    /// Takes the same parameters as NotifyCollectionChangedEventHandler but is a separate delegate
    /// type.
    /// </summary>
    public delegate void Observable_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e);

    public enum eTransmitterProperties
    {
        XMT429Enable,
        TXSpeed,
        Label,
        SDI,
        Data,
        /// <summary>
        /// Five members come first, so Bit11 is 5 and Bit n is n minus 6; Bit20 is 14 here, not 12
        /// as in the DT400H enum.
        /// </summary>
        Bit11, Bit12, Bit13, Bit14, Bit15, Bit16, Bit17, Bit18, Bit19, Bit20, Bit21, Bit22, Bit23, Bit24, Bit25, Bit26, Bit27, Bit28, Bit29,
        SSM,
        Parity,
        Rate,
        Transmitting,
        XMT2429Enable,
        TX2Speed,
        Channel,
        EquipmentId,
        ReceiverVisibility,
        IsLoop,
    }

    /// <summary>
    /// Same parameter list as PropertyChangedEventHandler, declared as its own delegate type.
    /// </summary>
    public delegate void property_onchanged(object sender, PropertyChangedEventArgs e);
}
