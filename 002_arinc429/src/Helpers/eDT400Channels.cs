/*
 * Three channels numbered implicitly: RCV1 0, RCV2 1, XMT 2.
 */
namespace arinc429.Helpers
{
    public enum eDT400Channels
    {
        RCV1,
        RCV2,
        XMT
    }
}
