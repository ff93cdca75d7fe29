/*
 * None is last, value 3, so the default value is Filter.
 */
namespace arinc429.Helpers
{
    public enum eFilterMode
    {
        Filter,
        Trap,
        Trigger,
        None

    }
}
