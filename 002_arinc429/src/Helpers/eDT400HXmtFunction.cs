/*
 * Transmit functions numbered implicitly: KEY 0, DYN 1, TBL 2.
 */
namespace arinc429.Helpers
{
    public enum eDT400HXmtFunction
    {
        KEY,
        DYN,
        TBL
    }
}
