/*
 * Six functions numbered implicitly from RCV as 0 to D as 5.
 */
namespace arinc429.Helpers
{
    public enum eFunctions
    {
        RCV, XMT, RCD, BRK, BITE, D
    }
}
