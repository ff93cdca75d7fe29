/*
 * Names the eight VT429 main entries, from TransmitterSetup at 0 to ResetMenu at 7.
 */
namespace arinc429.Views.VT429
{
    public enum eVTMainProperties
    {
        TransmitterSetup,
        ReceiverSetup,
        ChannelASetup,
        ChannelBCDSetup,
        ModeSelect,
        StatsDisplay,
        FilterSetup,
        ResetMenu
    }
}
