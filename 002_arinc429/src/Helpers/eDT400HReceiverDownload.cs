/*
 * Download targets numbered 0 to 2, with NONE as default.
 */
namespace arinc429.Helpers
{
    public enum eDT400HReceiverDownload
    {
        NONE,
        DAC,
        RS232
    }
}
