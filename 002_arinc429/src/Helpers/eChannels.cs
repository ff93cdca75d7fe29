/*
 * Both is 3, which equals Channel1 | Channel2 (1 | 2).
 */
namespace arinc429.Helpers
{
    public enum eChannels
    {
        Channel1 = 1,
        Channel2 = 2,
        Both = 3
    }
}
