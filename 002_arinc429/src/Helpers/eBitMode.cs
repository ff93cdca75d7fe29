/*
 * Three pairings numbered 0 to 2; CaseBoardBLE is the default value.
 */
namespace arinc429.Helpers
{
    public enum eBitMode
    {
        CaseBoardBLE,
        CaseBoardUSB,
        CaseUSBBLE
    }
}
