/*
 * Five rule values numbered 0 to 4 implicitly, LowRiseFallTime first.
 */
namespace arinc429.Helpers
{
    public enum ePulseRuleValues
    {
        LowRiseFallTime,
        HighRiseFallTime,
        DutyCycle,
        HighSpeedFreq,
        LowSpeedFreq
    }
}
