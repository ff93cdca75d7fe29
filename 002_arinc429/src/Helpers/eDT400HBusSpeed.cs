/*
 * Two bus speeds; S12Dot5 is 0 and S100 is 1.
 */
namespace arinc429.Helpers
{
    public enum eDT400HBusSpeed
    {
        S12Dot5,
        S100
    }
}
