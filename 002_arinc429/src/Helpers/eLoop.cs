/*
 * Loop modes; Continuous is 0 and therefore the default value.
 */
namespace arinc429.Helpers
{
    public enum eLoop
    {
        Continuous,
        NRounds
    }
}
