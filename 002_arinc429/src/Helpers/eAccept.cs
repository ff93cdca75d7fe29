/*
 * Yes/no choice where No is 0, so default(eAccept) is No.
 */
namespace arinc429.Helpers
{
    public enum eAccept
    {
        No,
        Yes
    }
}
