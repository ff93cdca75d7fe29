/*
 * Three output types numbered 0 to 2; SlaveNoLevelShifting is default.
 */
namespace arinc429.Helpers
{
    public enum eOutputType
    {
        SlaveNoLevelShifting,
        SlaveLevelShifting,
        Master
    }
}
