/*
 * OFF is 0; B2 through B64 take values 1 to 6.
 */
namespace arinc429.Helpers
{
    public enum eDT400HBusMonitor
    {
        OFF,
        B2,
        B4,
        B8,
        B16,
        B32,
        B64
    }
}
