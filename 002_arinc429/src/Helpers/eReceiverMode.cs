/*
 * Scope is 0, so a fresh eReceiverMode reads as Scope.
 */
namespace arinc429.Helpers
{
    public enum eReceiverMode
    {
        Scope,
        Listening
    }
}
