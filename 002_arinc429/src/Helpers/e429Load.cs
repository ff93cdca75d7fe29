/*
 * Two load choices; OneLoad is 0 and therefore the default value.
 */
namespace arinc429.Helpers
{
    public enum e429Load
    {
        OneLoad,
        FullLoad
    }
}
