/*
 * Enable is 0, so an unset eChannelStatus reads as Enable.
 */
namespace arinc429.Helpers
{
    public enum eChannelStatus
    {
        Enable,
        Disable
    }
}
