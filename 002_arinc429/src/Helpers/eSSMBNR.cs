/*
 * Four status values numbered 0 to 3; FW is the default.
 */
namespace arinc429.Helpers
{
    public enum eSSMBNR
    {
        FW,
        NCD,
        FT,
        NO
    }
}
