/*
 * Label selection modes; ALL is 0, so it is the default.
 */
namespace arinc429.Helpers
{
    public enum eDT400HReceiveSelectLabel
    {
        ALL,
        SEL,
        EDIT
    }
}
