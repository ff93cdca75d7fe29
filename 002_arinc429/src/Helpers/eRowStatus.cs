/*
 * Unknown is explicitly 0, making it the default row status.
 */
namespace arinc429.Helpers
{
    public enum eRowStatus
    {
        Unknown = 0,
        Added = 1,
        Missed = 2,
        Removed = 3
    }
}
