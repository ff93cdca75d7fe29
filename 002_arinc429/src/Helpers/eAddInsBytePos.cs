/*
 * Explicit values 0 to 3, with NONE as 0 and thus default.
 */
namespace arinc429.Helpers
{
    public enum eAddInsBytePos
    {
        NONE = 0,
        VT429 = 1,
        DT400H = 2,
        EngUnits = 3
    }
}
