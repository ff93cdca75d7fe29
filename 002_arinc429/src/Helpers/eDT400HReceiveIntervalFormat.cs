/*
 * Interval formats numbered 0 to 2; INST is the default value.
 */
namespace arinc429.Helpers
{
    public enum eDT400HReceiveIntervalFormat
    {
        INST,
        MIN,
        MAX
    }
}
