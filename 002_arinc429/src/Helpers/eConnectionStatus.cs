/*
 * Idle is 0, so a fresh eConnectionStatus starts as Idle.
 */
namespace arinc429.Helpers
{
    public enum eConnectionStatus
    {
        Idle,
        Connecting,
        Connected,
        NoConnected
    }
}
