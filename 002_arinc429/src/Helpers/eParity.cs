/*
 * EVEN is 0, so an unset eParity reads as EVEN.
 */
namespace arinc429.Helpers
{
    public enum eParity
    {
        EVEN,
        ODD
    }
}
