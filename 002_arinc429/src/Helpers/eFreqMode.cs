/*
 * Two frequency modes; HI is 0 and LO is 1.
 */
namespace arinc429.Helpers
{
    public enum eFreqMode
    {
        HI,
        LO
    }
}
