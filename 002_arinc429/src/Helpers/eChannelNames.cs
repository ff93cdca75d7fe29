/*
 * Two channel names; ChannelA is 0, ChannelB is 1 implicitly.
 */
namespace arinc429.Helpers
{
    public enum eChannelNames
    {
        ChannelA,
        ChannelB
    }
}
