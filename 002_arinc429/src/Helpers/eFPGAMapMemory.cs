/*
 * Names the memory map entries with implicit values counting up from 0, so the order sets each
 * number and inserting or moving a member shifts every later one; for example TXSpeed is 15,
 * Transmitter429 is 20 and Load429 is 23.
 */
namespace arinc429.Helpers
{
    public enum eFPGAMapMemory
    {
        Cal429DAADVoltsAtDA256,
        Cal429DAADVoltsAtDA512,
        Cal429DAADVoltsAtDA768,
        Cal429DAADCountsAD256,
        Cal429DAADCountsAD512,
        Cal429DAADCountsAD768,
        CalDAMinus5V,
        CalDA0V,
        CalDA5V,
        ModeSlaveMaster,
        LevelShifting,
        PulseHighLevel,
        PulseNullLevel,
        PulseLowLevel,
        DutyCycle,
        TXSpeed,
        HighSpeedFreq,
        LowSpeedFreq,
        HighRiseFallTime,
        LowRiseFallTime,
        Transmitter429,
        ReceiverOne429,
        ReceiverTwo429,
        Load429,
        ProductKey1,
        ProductKey2,
        ProductKey3,
        ProductKey4,
        ProductKey5,
        SerialNumber,
        NullToOne,
        OneToNull,
        NullToZero,
        ZeroToNull,
        /// <summary>
        /// Transmitter2429 (34) and TX2Speed (35) sit at the end, away from Transmitter429 (20) and
        /// TXSpeed (15).
        /// </summary>
        Transmitter2429,
        TX2Speed
    }
}
