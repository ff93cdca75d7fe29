/*
 * Five formats numbered 0 to 4; Hexadecimal19LBits is the default.
 */
namespace arinc429.Helpers
{
    public enum eDataFormat
    {
        Hexadecimal19LBits,
        Hexadecimal19MBits,
        Hexadecimal32Bits,
        Binary,
        Engineering
    }
}
