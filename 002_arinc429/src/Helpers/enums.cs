/*
 * Shared int-backed enums numbered from 0: an OFF/ON status, channel A or B, and four eSSMDISC
 * values (0 to 3).
 */
#pragma warning disable IDE1006 // Naming Styles
namespace arinc429.Helpers
{
    public enum eStatus
    {
        OFF,
        ON
    }

    public enum eStatChannels
    {
        ChannelA,
        ChannelB,
    }

    public enum eSSMDISC
    {
        NO,
        NCD,
        FT,
        FW,
    }
}
#pragma warning restore IDE1006 // Naming Styles
