/*
 * Maps the device's data-format choice onto the display format. The hexadecimal variants keep
 * their width, the three binary variants all become Binary, and anything unmatched stays
 * Engineering.
 */
namespace arinc429.Helpers
{
    /// <summary>
    ///  Enumeration mapping data formats
    /// </summary>
    public static class Enumeratives
    {
        public static eDataFormat GetDataFormat(eDT400HDataFormat v)
        {
            // This is the default, and it stays for any value no case matches.
            eDataFormat l = eDataFormat.Engineering;
            switch (v)
            {
                case eDT400HDataFormat.Engineering:
                    l = eDataFormat.Engineering;
                    break;
                case eDT400HDataFormat.Hex19L:
                    l = eDataFormat.Hexadecimal19LBits;
                    break;
                case eDT400HDataFormat.Hex19M:
                    l = eDataFormat.Hexadecimal19MBits;
                    break;
                case eDT400HDataFormat.Hex32:
                    l = eDataFormat.Hexadecimal32Bits;
                    break;
                // The 19L, 19M and 32-bit distinction is lost, because all three give the same
                // Binary result.
                case eDT400HDataFormat.Bin19L:
                case eDT400HDataFormat.Bin19M:
                case eDT400HDataFormat.Bin32:
                    l = eDataFormat.Binary;
                    break;
                default:
                    break;
            }
            return l;
        }
    }

}
