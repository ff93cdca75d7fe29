/*
 * Two pulse levels; High is 0 and Low is 1.
 */
namespace arinc429.Helpers
{
    public enum ePulseLevel
    {
        High,
        Low
    }
}
