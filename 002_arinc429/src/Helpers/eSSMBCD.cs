/*
 * Four sign/status values numbered 0 to 3 implicitly, Plus first.
 */
namespace arinc429.Helpers
{
    public enum eSSMBCD
    {
        Plus,
        NCD,
        FT,
        Minus
    }
}
